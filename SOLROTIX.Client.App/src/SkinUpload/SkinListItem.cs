namespace SOLROTIX.Client.App.SkinUpload
{
    /// <summary>
    /// One livery in the upload list: what is shown, and the skin that gets packed.
    /// </summary>
    public class SkinListItem
    {
        public string Title { get; set; }

        public string ErrorMessage { get; set; }

        public object Skin { get; set; }

        public override string ToString()
        {
            return ErrorMessage == null ? Title : $"{Title} - {ErrorMessage}";
        }
    }
}
