/*
 * Keeps an encoded byte blob, an index table and an integer key in private static fields and
 * exposes them only through Data, which hands all three to a shared restore routine and returns
 * its result. The static initializer sets the fields the first time the class is touched, so the
 * Base64 decode runs once per load.
 */
using System;
using UnityEngine.Purchasing.Security;
namespace UnityEngine.Purchasing.Security {
    public class AppleStoreKitTestTangle
    {
        private static byte[] data = System.Convert.FromBase64String("4VfUfIfqKBDhCXm8IX0kVskYtCXd9n1sVVMJ4CfQV+KojsoW6MVapdxu75jcbu6wTO/u7e7u7e3c4erl3Obq5Mfq7enp6+/v3OHq5cZqpGrAmQqgXf4/EQ/zsuGRVLQ7TJAIk61JkuVhVtHRIZy7NAEDOTabJH/opGob4e3l7frkv5iDnomnhZjcbu0sq8SnB7Ytx+W6wElG5e+X3t0wBOzcbu3m7m7t7ew3k3zQwJ/jN3vKP5r8HhyFACGOdZ0VjGZopNQoUWfwA+VklIkibR5hngvr9oLK/hveXYvJVUeA34lBNC52lKTjBSAty+EqC4MM9wrhhCHJgi+a5Bmm50KWmNBplKQiLCn+/Ybj4ELD6SaDloiTzObg5L+Yg56Jp4WY3f3c4+rvuejn4OS/mIOeiaeFmN3n3OXq77no6v+nf1fmFE3N0iSNNcgksvOZ0jZ/N8ZqpGob4e3t5+ns3LPd/dzj6u+56O/g5L+Yg56Jp4WY3f3c4+rvuejn1aAno4IsX7NbeVZVRLGmmEcDg7+Yg56Jp4WY3PL74d7c3Njc3d3bKEXnXyOO4xdYUBs3aLLEB6vhHQHcs9393OPq77no7+Dkv5iDnomnhSOUQLFW0rO8x7DFYDEuO8b7M85YI4jQgWy132Am2urG/fdhpSLkE4rO3OHq5cZqpGob4e3t7ens727t43UXX2a5cwPxxFSzxj2fc9mr21eqjJrbvgATQPWx4PnDZuMZZSQ7x/GPR3t2xy/GNDxeDTm24dX3g4vERdne39m2++HY3Nzf3tvd29ne39m2USw68axyu1XUfJuavj5Ep5yCVIsb4e3t5+ns727t7exe7AzQHQQFjv5vOmuUgXVRsl/mDHQiGgYvYoGFZ0AZc1zl1E+ClyfKvOb2DWU9nprn3OXq77no6v/uub/d+9z56uXGamANnTemqR/B9Xrvum1KqAKZm7e/3f3c4+rvuejn4OS/mIOeiaeFmN3tE+jo7+7uaNz66u+58cnt7RPo4PH/7e0T6Onc7+3tE9zi6u+58ePtB1usbdFr0Zy9PSixYUkwk4a09jI7CJREQ0SBSy02hMGKICPF57zADy4XCrP+Le7v7eztT9fc1dzj6u+5mN393OPq77no5uDkv5iDnomnhZjuub/d+9z56uXGaqRqG+Ht5e365PIAx33pS9Gj");
        private static int[] order = new int[] { 23,16,23,30,39,21,12,37,14,34,22,35,17,38,30,39,39,39,23,20,39,23,30,25,36,38,33,43,40,37,32,31,41,39,35,36,41,37,40,42,42,43,43,43,44 };
        private static int key = 236;

        /// <summary>
        /// Readonly and set to true, so the null branch in Data is never taken for this class.
        /// </summary>
        public static readonly bool IsPopulated = true;

        public static byte[] Data() {
            if (!IsPopulated) return null;
            // Nothing is cached: every call runs the restore again on the same stored inputs.
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
