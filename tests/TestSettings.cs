using Xunit;

// The stand-in host keeps one process-wide current application, as the real host does; tests that
// create applications must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
