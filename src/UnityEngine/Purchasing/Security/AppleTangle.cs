/*
 * Supplies a second encoded byte blob through the same pattern: private static data, order and key
 * fields that only Data reads, passed together to a shared restore routine whose output Data
 * returns unchanged. Static initialisation decodes the Base64 literal on first use of the class.
 * An invalid literal would throw FormatException from the type initializer, which appears as a
 * TypeInitializationException at that first use.
 */
using System;
using UnityEngine.Purchasing.Security;
namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        private static byte[] data = System.Convert.FromBase64String("gUdOdBLVeqrgRIJvVMjdSEIQsrKDlYGjpvChrra45NXVycCF5sDX0aOm8LirobOhsY51zOIx06xbUc4owZCGsO6w/LgWMVJTOTtq9R9k/fUwO9+pAeIu/nGzkpZuYaroa7HMdNrkDT1cdG/DOYHOtHUGHkG+j2a6DgbUN+L28GQKiuQWXV5G1WhDBunCKq0RhVJuCYmFytUTmqSVKRLmapW0o6bwoa+2r+TV1cnAhezLxouU4Nu66c71M+QsYdHHrrUm5CKWLySoo6yPI+0jUqikpKCgpaYnpKSl+ffAyczEy8bAhcrLhdHNzNaFxsDXLrwse1zuyVCiDoeVp029m131rHaYg8KFL5bPUqgnantOBopc9s/+wdLSi8TV1cnAi8bKyIrE1dXJwMbEkzzpiN0SSCk+eVbSPlfTd9KV6mSKlSRmo62Oo6SgoKKnp5UkE78kFq2Oo6SgoKKnpLO7zdHR1dafiorSo5Wqo6bwuLakpFqhoJWmpKRalbiL5QNS4ujarfuVuqOm8LiGob2Vs7ogJiC+PJjiklcMPuUriXEUNbd97H3TOpaxwATSMWyIp6akpaQGJ6TRzcrXzNHclLOVsaOm8KGmtqjk1XyT2mQi8HwCPByX5159cNQ72wT31cnAhebA19HMw8zGxNHMysuF5NCWk/+Vx5SulayjpvCho7an8PaUttHMw8zGxNHAhcfchcTL3IXVxNfR3IXE1tbQyMDWhcTGxsDV0cTLxsCFxMvBhcbA19HMw8zGxNHMysuF1Q1524eQb4BwfKpzznEHgYa0UgQJoKWmJ6SqpZUnpK+nJ6SkpUE0DKwSvhg254G3j2KquBPoOfvGbe4lssnAhezLxouUg5WBo6bwoa62uOTVrfuVJ6S0o6bwuIWhJ6StlSekoZVlxpbSUp+iifNOf6qEq38f1rzqENXJwIX3ysrRhebklbuyqJWTlZGXbLzXUPircNr6PleAph/wKuj4qFSPI+0jUqikpKCgpZXHlK6VrKOm8MvBhcbKy8HM0czKy9aFysOF0NbAqjiYVo7sjb9tW2sQHKt8+7lzbpiVJ6EelSemBgWmp6Snp6SnlaijrLo0frvi9U6gSPvcIYhOkwfy6fBJkJeUkZWWk/+yqJaQlZeVnJeUkZXXxMbRzMbAhdbRxNHAyMDL0daLlfwCoKzZsuXztLvRdhIuhp7iBnDKoknYnCYu9oV2nWEUGj/qr85ajlkbUdY+S3fBqm7c6pF9B5tc3VrObRCfCFGqq6U3rhSEs4vRcJmofsez35UnpNOVq6Om8LiqpKRaoaGmp6SFysOF0c3AhdHNwMuFxNXVyczGxMzDzMbE0czKy4Xk0NHNytfM0dyUhebklSekh5Woo6yPI+0jUqikpKQUlf1J/6GXKc0WKrh7wNZawvvAGYmFxsDX0czDzMbE0cCF1crJzMbcoaO2p/D2lLaVtKOm8KGvtq/k1dWzlbGjpvChprao5NXVycCF98rK0cfJwIXW0cTLwcTXwYXRwNfI1oXEKtYkxWO+/qyKNxdd4e1VxZ07sFAnpKWjrI8j7SNSxsGgpJUkV5WPoyWxjnXM4jHTrFtRziiL5QNS4uja9Q8vcH9BWXWsopIV0NCE");
        /// <summary>
        /// Handed to the restore routine alongside data and key on every Data call; nothing else in
        /// this class reads its entries.
        /// </summary>
        private static int[] order = new int[] { 53,10,30,20,18,17,24,21,9,25,47,38,16,56,36,48,37,35,29,31,49,27,35,58,29,25,39,40,45,54,36,59,49,33,57,54,59,47,43,54,53,48,53,46,52,51,50,58,51,51,50,56,54,54,59,58,59,58,58,59,60 };
        private static int key = 165;

        /// <summary>
        /// Fixed at true, so the guard below never returns null here; callers can still test it
        /// before calling Data.
        /// </summary>
        public static readonly bool IsPopulated = true;

        public static byte[] Data() {
        	if (!IsPopulated) return null;
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
