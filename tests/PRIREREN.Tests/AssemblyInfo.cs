// The engine stand-in and the game's singletons are static: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
