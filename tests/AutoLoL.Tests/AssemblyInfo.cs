using Xunit;

// UserSettings, RafManager and FontConfigParser are process-wide singletons that the tests set up.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
