// The app keeps process-wide state (the IoC container, the service host, the database), so the
// tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
