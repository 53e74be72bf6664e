using Xunit;

// The engine stand-in's world is global, as the engine's is: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
