namespace HotNewsUpdates.Tests
{
    public class BuildTests
    {
        [Fact]
        public void AppAssemblyLoads()
        {
            Assert.NotNull(typeof(HotNewsUpdates.MauiProgram));
        }
    }
}
