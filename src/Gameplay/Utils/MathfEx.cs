/*
 * Rounds to the nearest int with ties going to even, so 2.5 gives 2 and 3.5 gives 4.
 */
using System;

namespace GamePlay.Utils
{
    public static class MathfEx
    {
        #region Methods

        public static int RoundToInt(double value)
        {
            return (int)Math.Round(value);
        }


        #endregion
    }
}
