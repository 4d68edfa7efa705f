using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// This class is used to send 'Design Events' to the GameAnalytics Servers.
    /// The design event are meant to represent non-monetary virtual resource sinks or sources. 
    /// 
    /// This includes every type of level advancement, player rank or pickups, collectibles and abilities connected to the in-game progression.
    /// A design event could for example be to pick up silver coins in a specific world.
    /// </summary>
    public static class GA_Design
    {
        /// <summary>
        /// Design event that carries a numeric value.
        /// </summary>
        public static void NewEvent(string eventName, float eventValue)
        {
            CreateNewEvent(eventName, eventValue);
        }

        /// <summary>
        /// Design event without a value.
        /// </summary>
        public static void NewEvent(string eventName)
        {
            CreateNewEvent(eventName, null);
        }

        /// <summary>
        /// The nullable value separates "no value" from a value of 0. Null uses the wrapper call
        /// without a value, and 0 is still sent as a value.
        /// </summary>
        private static void CreateNewEvent(string eventName, float? eventValue)
        {
            if (eventValue.HasValue)
            {
                GA_Wrapper.AddDesignEvent(eventName, eventValue.Value);
            }
            else
            {
                GA_Wrapper.AddDesignEvent(eventName);
            }
        }
    }
}
