using Xunit;

// The tests share static state of the program (the log, the application's event queue, the open
// data source), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
