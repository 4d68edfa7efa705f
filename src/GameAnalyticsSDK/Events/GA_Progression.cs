using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// This class is used to send player 'Progression' events to the GameAnalytics Servers.
    /// The progression event are meant to understand special player achievements, player failures, and progression through the game.
    /// These are all unrelated to monetary purchases. 
    /// 
    /// This also applies to when a player starts and stops a level or when the player completes or fails a level.
    /// 
    /// The three progression events represent the 3 different states -> start (session), fail, complete.
    /// A progression event can optionally contain a score. 
    /// </summary>
    public static class GA_Progression
    {
        /// <summary>
        /// Creates a new GameAnalytics Progression event. 
        /// </summary>
        /// <param name="progressionStatus">Use "Start" to indicate a new progression has started (like starting the world or starting the level/session).</param>
        /// <param name="progression01">Fx World Number. Used for lvl states like World Number(01) -> Level number (02).</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            // Levels that aren't given are passed as null. The depth of the progression is set by
            // how many strings the caller supplies, always filling 01, then 02, then 03.
            CreateEvent(progressionStatus, progression01, null, null, null );
        }

        /// <summary>
        /// Creates a new GameAnalytics Progression event. 
        /// </summary>
        /// <param name="progressionStatus">Use "Start" to indicate a new progression has started (like starting the world or starting the level/session).</param>
        /// <param name="progression01">Fx World Number. Used for lvl states like World Number(01) -> Level number (02).</param>
        /// <param name="progression02">Fx Level Number. Used for lvl states like World Number(01) -> Level number (02).</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            // Two levels are used here and the third is left null.
            CreateEvent(progressionStatus, progression01, progression02, null, null );
        }

        /// <summary>
        /// Creates a new GameAnalytics Progression event. 
        /// </summary>
        /// <param name="progressionStatus">Use "Start" to indicate a new progression has started (like starting the world or starting the level/session).</param>
        /// <param name="progression01">Fx World Number. Used for lvl states like World Number(01) -> Level number (02) -> Challenge.</param>
        /// <param name="progression02">Fx Level Number. Used for lvl states like World Number(01) -> Level number (02) -> Challenge.</param>
        /// <param name="progression03">Fx Challenge. Used for lvl states like World Number(01) -> Level number (02) -> Challenge</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            // All three levels are used and no score is sent.
            CreateEvent(progressionStatus, progression01, progression02, progression03, null );
        }

        /// <summary>
        /// Creates a new GameAnalytics Progression event.
        /// </summary>
        /// <param name="progressionStatus">Use "Start" to indicate a new progression has started (like starting the world or starting the level/session).</param>
        /// <param name="progression01">Fx World Number. Used for lvl states like World Number(01) -> Level number (02).</param>
        /// <param name="score">Score (Integer) associated with the Progression event. Used if the completion of a level is accompanied by a performance score.</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            // Overload resolution depends on the argument type. NewEvent(status, "World1", 3)
            // sends a score of 3, while NewEvent(status, "World1", "3") sends "3" as the second
            // level.
            CreateEvent(progressionStatus, progression01, null, null, score);
        }

        /// <summary>
        /// Creates a new GameAnalytics Progression event.
        /// </summary>
        /// <param name="progressionStatus">Use "Start" to indicate a new progression has started (like starting the world or starting the level/session).</param>
        /// <param name="progression01">Fx World Number. Used for lvl states like World Number(01) -> Level number (02).</param>
        /// <param name="progression02">Fx Level Number. Used for lvl states like World Number(01) -> Level number (02).</param>
        /// <param name="score">Score (Integer) associated with the Progression event. Used if the completion of a level is accompanied by a performance score.</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
        {
            // The score is wrapped as a nullable int, so a score of 0 is still sent as a score.
            CreateEvent(progressionStatus, progression01, progression02, null, score);
        }

        /// <summary>
        /// Creates a new GameAnalytics Progression event.
        /// </summary>
        /// <param name="progressionStatus">Use "Start" to indicate a new progression has started (like starting the world or starting the level/session).</param>
        /// <param name="progression01">Fx World Number. Used for lvl states like World Number(01) -> Level number (02) -> Challenge.</param>
        /// <param name="progression02">Fx Level Number. Used for lvl states like World Number(01) -> Level number (02) -> Challenge.</param>
        /// <param name="progression03">Fx Challenge. Used for lvl states like World Number(01) -> Level number (02) -> Challenge</param>
        /// <param name="score">Score (Integer) associated with the Progression event. Used if the completion of a level is accompanied by a performance score.</param>
        public static void NewEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            // All three levels are set along with a score.
            CreateEvent(progressionStatus, progression01, progression02, progression03, score);
        }

        /// <summary>
        /// Every overload funnels into this method. The nullable score chooses between the two
        /// wrapper calls, and the level strings are forwarded as given, including nulls.
        /// </summary>
        private static void CreateEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int? score)
        {
            // A score of 0 has a value, so it takes this branch and is reported. Only a missing
            // score uses the call without a score.
            if (score.HasValue)
            {
                GA_Wrapper.AddProgressionEventWithScore(progressionStatus, progression01, progression02, progression03, score.Value);
            }
            else
            {
                GA_Wrapper.AddProgressionEvent(progressionStatus, progression01, progression02, progression03);
            }
        }
    }
}
