using System;
using System.Security.Cryptography;
using System.Text;

namespace Alsaren.IUS.Common.Utilities
{
    /// <summary>
    /// DES (CBC) encryption to and decryption of base64 text, as the server sends the upgrade package
    /// descriptions and the account QR code carries the account id.
    /// The first commit does not hold the key; this one is this client's own, and a server that
    /// sends encrypted descriptions must use it too.
    /// </summary>
    public static class DesBuilder
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("miviVel!");

        public static string Encrypt(string plainText)
        {
            using (var des = DES.Create())
            {
                des.Key = Key;
                var cipher = des.EncryptCbc(Encoding.UTF8.GetBytes(plainText), Key, PaddingMode.PKCS7);
                return Convert.ToBase64String(cipher);
            }
        }

        public static string Decrypt(string cipherText)
        {
            using (var des = DES.Create())
            {
                var data = Convert.FromBase64String(cipherText);
                des.Key = Key;
                var plain = des.DecryptCbc(data, Key, PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
