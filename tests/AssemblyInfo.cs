using Xunit;

// The stand-in device and the isolated store are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
