// Stand-in for the GameAnalytics SDK's wrapper (GameAnalyticsSDK.Wrapper.GA_Wrapper) and its event
// enums: there is no analytics service here, so each event given is recorded with its values in
// Calls and nothing is sent.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Start = 1, Complete = 2, Fail = 3 }

    public enum GAResourceFlowType { Source = 1, Sink = 2 }
}

namespace GameAnalyticsSDK.Wrapper
{
    public static class GA_Wrapper
    {
        /// <summary>
        /// One recorded event: the wrapper method called and its arguments in order.
        /// </summary>
        public sealed class Call
        {
            public readonly string Method;
            public readonly object[] Values;

            internal Call(string method, object[] values)
            {
                Method = method;
                Values = values;
            }
        }

        /// <summary>
        /// Every event given so far, oldest first. Tests read and clear it.
        /// </summary>
        public static readonly List<Call> Calls = new List<Call>();

        public static void AddDesignEvent(string eventName, float value)
        {
            Calls.Add(new Call("AddDesignEvent", new object[] { eventName, value }));
        }

        public static void AddDesignEvent(string eventName)
        {
            Calls.Add(new Call("AddDesignEvent", new object[] { eventName }));
        }

        public static void AddProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Calls.Add(new Call("AddProgressionEvent", new object[] { progressionStatus, progression01, progression02, progression03 }));
        }

        public static void AddProgressionEventWithScore(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Calls.Add(new Call("AddProgressionEventWithScore", new object[] { progressionStatus, progression01, progression02, progression03, score }));
        }

        public static void AddResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Calls.Add(new Call("AddResourceEvent", new object[] { flowType, currency, amount, itemType, itemId }));
        }
    }
}
