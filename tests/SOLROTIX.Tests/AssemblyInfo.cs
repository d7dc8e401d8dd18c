using Xunit;

// The tests share the app data folder, environment variables and the API's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
