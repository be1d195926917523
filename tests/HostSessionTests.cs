using UnityEngine;
using Xunit;

public class HostSessionTests : GameSession
{
    [Fact]
    public void ScriptedRunEndsWithItsDistanceSavedAsBestScore()
    {
        Program.Command("play");
        Program.Command("wait 5");
        for (int i = 0; i < 10 && !GameManager.IsDead; i++)
            Program.Command("hit 70");
        Assert.True(GameManager.IsDead);
        int distance = (int)CarInfo.metersTravelled;
        Assert.True(distance > 0);

        Program.Command("continue");
        Relaunch();

        Assert.Equal(distance, PlayerProgression.Episodes[0].BestScore);
    }
}
