using System.Linq;
using Xunit;

// What no job test reaches: the texts' {0} places and unknown keys, and an event's way to devtodev.
public class AnalyticsAndTextsTests
{
    [Fact]
    public void ATextGetsItsArgumentsAndAnUnknownKeyComesBackAsItIs()
    {
        Assert.Equal("Score 1200 points in 60 seconds", Localization.t("level_start_task_scoreInTime", 1200, 60));
        Assert.Equal("no_such_text", Localization.t("no_such_text"));
    }

    [Fact]
    public void AnEventReachesDevtodevWithItsValues()
    {
        EventAnalysis.Events("Play_Level", "level", "12", "balance", "300", "play_count", "2", "scenario", "A");

        var sent = DevToDev.Analytics.Sent.Last();
        Assert.Equal("Play_Level", sent.Name);
        Assert.Equal(12, sent.Params["level"]);
        Assert.Equal(300, sent.Params["balance"]);
        Assert.Equal("A", sent.Params["scenario"]);
    }
}
