// Windows Forms under Mono wants one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
