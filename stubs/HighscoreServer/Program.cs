// Stand-in for the game's highscore web service (GET /bob/data.php): the players' best scores by episode, kept in memory while it runs.
using System;
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace HighscoreServer
{
    public class Program
    {
        /// <summary>
        /// The error code the game knows, for a request the service can't read.
        /// </summary>
        private const string ErrorAnswer = "-1";

        /// <summary>
        /// HighscoreServer PORT: answers on http://127.0.0.1:PORT only, also to proxy-form requests
        /// (GET http://scores.example/bob/data.php?... sent to it as the game's http_proxy).
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("usage: HighscoreServer PORT");
                return 2;
            }

            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            WebApplication app = builder.Build();

            ScoreBoard scoreBoard = new ScoreBoard();
            app.MapGet("/bob/data.php", (HttpRequest request) => Results.Text(Answer(scoreBoard, request.Query)));
            app.Run("http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture));
            return 0;
        }

        /// <summary>
        /// Update keeps the player's row and answers the episode's list, as GetScores does; "-1" for an
        /// unknown function or a parameter missing or, for a number, not numeric.
        /// </summary>
        private static string Answer(ScoreBoard scoreBoard, IQueryCollection query)
        {
            string function = query["function"];
            string userId = query["userid"];
            int episodeId;
            int level;
            if (userId == null || !TryGetNumber(query, "episodeid", out episodeId) || !TryGetNumber(query, "level", out level))
            {
                return ErrorAnswer;
            }

            if (function == "Update")
            {
                string name = query["name"];
                int score;
                if (name == null || !TryGetNumber(query, "score", out score))
                {
                    return ErrorAnswer;
                }
                scoreBoard.Update(episodeId, userId, score, level, name);
                return scoreBoard.RankedJson(episodeId);
            }
            if (function == "GetScores")
            {
                return scoreBoard.RankedJson(episodeId);
            }
            return ErrorAnswer;
        }

        private static bool TryGetNumber(IQueryCollection query, string name, out int number)
        {
            string value = query[name];
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
        }
    }
}
