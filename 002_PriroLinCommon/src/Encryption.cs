using System.Security.Cryptography;
using System.Text;

namespace PriroLin.Common
{
    public static class Encryption
    {
        /// <summary>
        /// The salt is prepended to the input, so the same salt and input always yield the same
        /// string. Each digest byte becomes the one character of that code (Latin1), so no byte is lost.
        /// </summary>
        public static string GenerateHash(string input, string salt)
        {
            using (HashAlgorithm algorithm = SHA256.Create())
            {
                string saltAndInput = salt + input;
                return Encoding.Latin1.GetString(algorithm.ComputeHash(Encoding.ASCII.GetBytes(saltAndInput)));
            }
        }
    }
}
