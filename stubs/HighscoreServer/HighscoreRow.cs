// Stand-in for the game's highscore web service: one player's row in an episode's list.
namespace HighscoreServer
{
    public class HighscoreRow
    {
        public string UserId;
        public string Name;
        public int Score;
        public int Level;
    }
}
