using Xunit;

// The engine stand-in, the log and the clocks are process-wide, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
