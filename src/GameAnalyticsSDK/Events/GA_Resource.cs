using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// This class is used to send virtual 'currency' design events to the GameAnalytics Servers.
    /// The currency event are meant to track how virtual in-game currencies are earned and used.
    /// 
    /// When using the GA_Resource event you to work with a special currency name you will need to active the currencies you want to track 
    /// from within your game settings on the GA website. Currencies you can use freely and are not defined on the GA website in your game
    /// settings you will be able to use normally.
    /// </summary>
    public static class GA_Resource
    {
        /// <summary>
        /// All five arguments are forwarded unchanged. Nothing is checked or adjusted here, so the
        /// flow type, currency, amount and item names reach the wrapper exactly as passed.
        /// </summary>
        public static void NewEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            GA_Wrapper.AddResourceEvent(flowType, currency, amount, itemType, itemId);
        }
    }
}
