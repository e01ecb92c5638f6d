namespace HotNewsUpdates.Tests
{
    // The device and the news service use process-wide MAUI statics and settings, so the tests
    // that start them run one at a time.
    [CollectionDefinition("Device", DisableParallelization = true)]
    public class DeviceCollection
    {
    }
}
