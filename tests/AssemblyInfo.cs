using Xunit;

// The engine stand-in and the game's singletons are process-wide, as in the game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
