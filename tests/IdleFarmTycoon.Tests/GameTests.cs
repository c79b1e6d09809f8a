using Xunit;

// The game is full of statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
