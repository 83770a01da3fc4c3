using System;

namespace Gameplay
{
    /// <summary>
    /// A process-wide random source built once on first use and shared by every caller.
    /// </summary>
    public sealed class Rand
    {
        private static volatile Rand instance = null;
  
        private static object syncRoot = new Object();

        private Rand() { }

        private System.Random prng;

        public static Rand Instance
        {
            get
            {
                // Every read of Instance takes the lock, so creating the instance and assigning
                // prng finish together before any caller can see the instance.
                lock (syncRoot) 
                {
                    if (instance == null) 
                    {   
                        instance = new Rand();
                        // Seeded from the default time-based seed, so sequences differ between
                        // runs and cannot be replayed.
                        instance.prng = new Random();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns a non-negative random integer between 0 and int32.MaxValue (exclusive)
        /// </summary>
        /// <returns>int32</returns>
        public static int Next()
        {
            lock (syncRoot) return Instance.prng.Next();
        }
        /// <summary>
        /// Returns a non-negative random integer between 0 and n (exclusive) with (n - 1) being the largest possible random value.
        /// </summary>
        /// <param name="n">The maximum value of a random number (exclusive).</param>
        /// <returns>A non-negative random int. (int32)</returns>
        public static int Next(int n)
        {
            lock (syncRoot) return Instance.prng.Next(n);
        }
        /// <summary>
        /// Returns a random integer between minValue and maxValue (exclusive if upper)
        /// </summary>
        /// <param name="m">The lower bound of the random number (inclusive).</param>
        /// <param name="n">The upper bound of the random number (exclusive).</param>
        /// <returns>A random int.</returns>
        public static int Next(int m, int n)
        {
            // m must not exceed n, and n itself is never returned. For example, Next(1, 7) gives 1
            // to 6.
            lock (syncRoot) return Instance.prng.Next(m, n);
        }


        /// <summary>
        /// Fills the elements of a specified array of bytes with random numbers.
        /// </summary>
        /// <param name="buffer">The array to fill.</param>
        public static void NextBytes(byte[] buffer)
        {
            lock (syncRoot) Instance.prng.NextBytes(buffer);
        }

        /// <summary>
        /// Returns a random number between 0.0 and 1.0. (not inclusive)
        /// </summary>
        /// <returns>A random double.</returns>
        public static double NextDouble()
        {
            lock (syncRoot) return Instance.prng.NextDouble();
        }
    }
}
