using Xunit;

public class StartTests : World
{
    [Fact]
    public void FirstStartMakesTheProfileAndLoadsTheTutorialThenSecondStartReachesTheMenu()
    {
        string first = RunPlayer();
        Assert.Contains("Create User : ", first);
        Assert.Contains("Stage data _StgDatas_0 loaded for MainLine Town_00_00", first);
        Assert.DoesNotContain("Exception", first);

        string second = RunPlayer();
        Assert.DoesNotContain("Create User", second);
        Assert.Contains("Loaded level Menu", second);
        Assert.Contains("Splash gone after", second);
        Assert.DoesNotContain("Exception", second);
    }
}
