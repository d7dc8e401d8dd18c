/*
 * Draws a button with an optional progress bar along its bottom edge, which can be animated toward
 * a target with an ease-in, ease-out curve. The text is drawn again when the button is disabled,
 * in a dimmed color, or while progress is shown.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SOLROTIX.Client.App.UIComponents
{
    public class XButton : Button
    {
        private int? _progress;

        public Color ProgressColor { get; set; }

        /// <summary>
        /// Setting a value forces a repaint; null hides the bar.
        /// </summary>
        public int? Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                this.Invalidate();
            }
        }

        public async Task AnimateProgress(int progress, int milliseconds, int frameMs = 20)
        {
            var initialProgress = this.Progress ?? 0;
            var progressDelta = progress - initialProgress;

            // For 100 ms with 20 ms frames, t runs 0, 20, 40, 60, 80, so there are five frames and
            // the last one uses a fraction of 0.8.
            for (var t = 0; t < milliseconds; t += frameMs)
            {
                await Task.Delay(frameMs);
                // From 0 to 100 at t = 80 of 100, the blend of 0.8 is 0.896, which gives a
                // progress of 89.
                this.Progress = (int)(BezierBlend((t / (float)milliseconds)) * progressDelta + initialProgress);
            }

            // The frames stop short of the full time, so the last step lands on the target.
            this.Progress = progress;
        }

        /// <summary>
        /// A smoothstep curve: 0 maps to 0, 0.5 to 0.5 and 1 to 1, with the slope flat at both
        /// ends.
        /// </summary>
        private static float BezierBlend(float t)
        {
            return t * t * (3 - 2 * t);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            if (this.Progress != null)
            {
                using (var brush = new SolidBrush(ProgressColor))
                {
                    // A bar two pixels high; its width is a share of the button's width, so a
                    // button 200 wide at progress 40 gets a bar 80 wide. Multiplying before
                    // dividing keeps integer precision.
                    pevent.Graphics.FillRectangle(brush, new Rectangle(new Point(0, Size.Height - 2), new Size(Size.Width * Progress.Value / 100, 2)));
                }
            }

            if (!Enabled || this.Progress != null)
            {
                var color = Enabled ? ForeColor : DimColor(ForeColor);
                var flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
                TextRenderer.DrawText(pevent.Graphics, Text, Font, ClientRectangle, color, flags);
            }
        }

        private Color DimColor(Color color)
        {
            // Halves red, green and blue but keeps alpha, so (200, 100, 50) becomes (100, 50, 25).
            return Color.FromArgb(color.A, color.R / 2, color.G / 2, color.B / 2);
        }
    }
}
