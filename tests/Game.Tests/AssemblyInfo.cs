using Xunit;

// The engine stand-in's loop and scene are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
