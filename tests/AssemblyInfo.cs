using Xunit;

// The engine writes its logs into the working folder, so the tests that move it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
