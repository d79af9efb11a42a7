// Replaces the App42 cloud SDK (com.shephertz.app42.paas.sdk.csharp) and its server, which can't be
// reached here: a small working leaderboard kept in this program's memory. Only what the game's
// scripts call.
using System;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    /// <summary>The answer while the network is away; the in-memory server is always reachable, so none is given.</summary>
    public class App42OfflineResponse { }

    public static class App42API
    {
        public static void Initialize(string apiKey, string secretKey) { }
        public static void SetOfflineStorage(bool isEnabled, int cacheSize) { }
        public static ScoreBoardService BuildScoreBoardService() => new ScoreBoardService();
    }

    public static class App42Log
    {
        public static void SetDebug(bool isDebug) { }
    }
}
