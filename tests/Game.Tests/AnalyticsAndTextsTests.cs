using Xunit;

// What no other test reaches: the texts' {0} places and unknown keys.
public class AnalyticsAndTextsTests
{
    [Fact]
    public void ATextGetsItsArgumentsAndAnUnknownKeyComesBackAsItIs()
    {
        Assert.Equal("Score 1200 points in 60 seconds", Localization.t("level_start_task_scoreInTime", 1200, 60));
        Assert.Equal("no_such_text", Localization.t("no_such_text"));
    }
}
