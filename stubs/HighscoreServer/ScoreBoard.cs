// Stand-in for the game's highscore web service: each episode's rows, kept in memory, and the ranked list it answers.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace HighscoreServer
{
    public class ScoreBoard
    {
        /// <summary>
        /// The most rows an answer lists.
        /// </summary>
        private const int ListedRows = 10;

        private object rowsLock = new object();
        private Dictionary<int, List<HighscoreRow>> rowsByEpisode = new Dictionary<int, List<HighscoreRow>>();

        private JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Keeps the player's row for the episode: the best score, the latest name and level.
        /// </summary>
        public void Update(int episodeId, string userId, int score, int level, string name)
        {
            lock (rowsLock)
            {
                List<HighscoreRow> rows;
                if (!rowsByEpisode.TryGetValue(episodeId, out rows))
                {
                    rows = new List<HighscoreRow>();
                    rowsByEpisode[episodeId] = rows;
                }

                HighscoreRow row = rows.FirstOrDefault(x => x.UserId == userId);
                if (row == null)
                {
                    row = new HighscoreRow();
                    row.UserId = userId;
                    row.Score = score;
                    rows.Add(row);
                }
                else if (score > row.Score)
                {
                    row.Score = score;
                }
                row.Name = name;
                row.Level = level;
            }
        }

        /// <summary>
        /// The episode's rows ranked by score, at most ten, as the game reads them:
        /// {"Highscores":[{"UserId":"…","Rank":"1","Name":"…","Score":"…"}]}, every value a string.
        /// Equal scores keep the order in which their players first sent one.
        /// </summary>
        public string RankedJson(int episodeId)
        {
            lock (rowsLock)
            {
                List<HighscoreRow> rows;
                if (!rowsByEpisode.TryGetValue(episodeId, out rows))
                {
                    rows = new List<HighscoreRow>();
                }

                var ranked = rows.OrderByDescending(x => x.Score).Take(ListedRows).Select((x, i) => new
                {
                    UserId = x.UserId,
                    Rank = (i + 1).ToString(CultureInfo.InvariantCulture),
                    Name = x.Name,
                    Score = x.Score.ToString(CultureInfo.InvariantCulture)
                }).ToList();

                return JsonSerializer.Serialize(new { Highscores = ranked }, jsonOptions);
            }
        }
    }
}
