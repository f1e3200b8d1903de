using Xunit;

// The engine and the game keep their state in singletons: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
