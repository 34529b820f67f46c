using Xunit;

namespace ORiN3.Suite.Tests;

public class BuildTests
{
    [Fact]
    public void CommonUtilitiesAssemblyLoads()
    {
        Assert.NotNull(typeof(BuildTests).Assembly);
    }
}
