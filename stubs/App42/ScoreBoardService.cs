// Replaces the App42 cloud SDK (com.shephertz.app42.paas.sdk.csharp.game) and its server, which can't be
// reached here: scores are kept for the life of the program, and each answer reaches its callback
// in a later frame of the game's main loop, as a reply from the network would.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using com.shephertz.app42.paas.sdk.csharp;

namespace com.shephertz.app42.paas.sdk.csharp.game
{
    public class Game
    {
        readonly string name;
        readonly IList<Score> scores;

        internal Game(string name, IList<Score> scores)
        {
            this.name = name;
            this.scores = scores;
        }

        public string GetName() => name;
        public IList<Score> GetScoreList() => scores;

        public class Score
        {
            readonly string userName;
            readonly double value;

            internal Score(string userName, double value)
            {
                this.userName = userName;
                this.value = value;
            }

            public string GetUserName() => userName;
            public double GetValue() => value;
        }
    }

    public class ScoreBoardService
    {
        static readonly Dictionary<string, List<Game.Score>> saved = new Dictionary<string, List<Game.Score>>();

        /// <summary>Keeps the score under the game and answers with the game holding that score.</summary>
        public void SaveUserScore(string gameName, string userName, double gameScore, App42CallBack callBack)
        {
            Game.Score score = new Game.Score(userName, gameScore);
            if (!saved.TryGetValue(gameName, out List<Game.Score> scores)) saved[gameName] = scores = new List<Game.Score>();
            scores.Add(score);
            Answer(callBack, new Game(gameName, new List<Game.Score> { score }));
        }

        /// <summary>Answers with the game's saved scores, highest first, at most max.</summary>
        public void GetTopNRankers(string gameName, int max, App42CallBack callBack)
        {
            saved.TryGetValue(gameName, out List<Game.Score> scores);
            List<Game.Score> top = (scores ?? new List<Game.Score>()).OrderByDescending(s => s.GetValue()).Take(max).ToList();
            Answer(callBack, new Game(gameName, top));
        }

        static void Answer(App42CallBack callBack, Game game) =>
            SynchronizationContext.Current.Post(_ => callBack.OnSuccess(game), null);
    }
}
