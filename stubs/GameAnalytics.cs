// Stand-in for the GameAnalytics SDK, an analytics service: it logs each event it is sent.
using System;

namespace GameAnalyticsSDK {
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02) =>
            Console.WriteLine($"[analytics] {progressionStatus} {progression01} {progression02}");
    }
}
