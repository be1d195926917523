using Xunit;

public class SavedGameTests : GameSession
{
    [Fact]
    public void SavedProgressionLoadsBackWithItsBestScore()
    {
        PlayerProgression.Episodes[0].BestScore = 1234;
        BellariaUtils.SaveBOBPlayerData();
        string userId = PlayerProgression.UserId;

        Launch();

        Assert.Equal(1234, PlayerProgression.Episodes[0].BestScore);
        Assert.Equal(userId, PlayerProgression.UserId);
    }
}
