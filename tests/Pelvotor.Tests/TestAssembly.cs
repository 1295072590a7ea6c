// The engine stand-in's state (option store, resources, documents) is one per process, as in the
// program: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
