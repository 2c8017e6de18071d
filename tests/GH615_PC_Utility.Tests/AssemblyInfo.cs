using Xunit;

// The tests share static state of the program (clsDB, clsTrackFile, the serial port), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
