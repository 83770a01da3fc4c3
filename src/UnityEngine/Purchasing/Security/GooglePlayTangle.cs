/*
 * Mirrors the other tangle classes but leaves IsPopulated false, so Data returns null and never
 * reaches the restore routine.
 */
using System;
using UnityEngine.Purchasing.Security;
namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        private static byte[] data = System.Convert.FromBase64String("");
        private static int[] order = new int[1];
        private static int key = 180;

        public static readonly bool IsPopulated = false;

        public static byte[] Data() {
        	// Callers must handle this null result.
        	if (!IsPopulated) return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
