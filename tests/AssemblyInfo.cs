using Xunit;

// The stand-in engine is one process-wide player, as Unity's is: tests take turns with it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
