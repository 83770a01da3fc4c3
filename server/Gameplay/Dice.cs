// We are reusing the CoreUtil logging mechanism.  The Debug Log is more descriptive than Trace!
using System.Diagnostics;
using CoreUtil;

namespace Gameplay
{
    /*
     *  Gameplay.Dice
     *  =====================
     * 
     *  Provides a simple dice rolling API.
     * 
     *  The dice number and dice sides are bounded, implement it as new constants
     *  if needed.
     */
    public static class Dice
    {
        // Constraining our test to rolls of dice
        private const int DICE_MIN = 1;
        private const int DICE_MAX = 100;

        // Constraining our test to sides on a singular dice
        private const int SIDES_MIN = 1;
        private const int SIDES_MAX = 1000;

        private const int SIDES_DEFAULT_MIN = 1;
        private const int SIDES_DEFAULT_MAX = 6;

        private const int ERROR_RESULT = 0;

        /// <summary>
        /// Rolls a single six-sided die.
        /// </summary>
        public static int Roll()
        {
            return Roll(SIDES_DEFAULT_MIN, SIDES_DEFAULT_MAX);
        }

        /// <summary>
        /// Sums n independent rolls of a k-sided die, each from 1 to k, so the result is between n
        /// and n*k. For example, n = 3 and k = 6 gives 3 to 18.
        /// </summary>
        public static int Roll(int n, int k)
        {
            // A dice count outside [1, 100] logs a warning and returns 0, which no valid roll can
            // produce.
            if (n < DICE_MIN || n > DICE_MAX)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning, "[Gameplay.Dice] Dice number out of range: " + n + " not in [" + DICE_MIN + ", " + DICE_MAX + "]");
                return ERROR_RESULT;
            }
            // The side count is checked the same way against [1, 1000].
            if (k < SIDES_MIN || k > SIDES_MAX)
            {
                ShardEngineDebug.DebugLog(TraceEventType.Warning, "[Gameplay.Dice] Dice sides out of range: " + k + " not in [" + SIDES_MIN + ", " + SIDES_MAX + "]");
                return ERROR_RESULT;
            }
            

            int result = 0;
            for (int i = 0; i < n; ++i)
            {
                // The upper bound is exclusive, so k + 1 makes k itself a possible face.
                result += Rand.Next(1, k + 1);
            }

            return result;
        }
    }
}
