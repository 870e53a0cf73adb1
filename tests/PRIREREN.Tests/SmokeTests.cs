using Xunit;

public class SmokeTests
{
    [Fact]
    public void EnumsKeepTheirNumbers()
    {
        Assert.Equal(0, (int)PRIREREN.Enums.CivilizationType.Rome);
    }
}
