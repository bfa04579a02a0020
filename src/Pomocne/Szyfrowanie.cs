using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Pomocne
{
    /// <summary>
    /// Encrypts the strings the program keeps or hands between dialogs (user, connection,
    /// licence): AES-256 in CBC mode, a random IV before the cipher text, all in Base64.
    /// </summary>
    public static class Szyfrowanie
    {
        private static readonly byte[] Sol = Encoding.UTF8.GetBytes("i-ZamDD.Szyfrowanie.v2");
        private const string Haslo = "Pomocne.Szyfrowanie.Klucz.v2";

        private static Aes DajAes()
        {
            var aes = Aes.Create();
            using (var klucz = new Rfc2898DeriveBytes(Haslo, Sol, 1000))
            {
                aes.Key = klucz.GetBytes(32);
            }
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        public static string Szyfrujv2(string sTekst)
        {
            if (string.IsNullOrEmpty(sTekst))
                return string.Empty;

            using (var aes = DajAes())
            {
                aes.GenerateIV();
                using (var ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (var cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] dane = Encoding.UTF8.GetBytes(sTekst);
                        cs.Write(dane, 0, dane.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Callers decrypt both stored and already decrypted values, so a text that is not a
        /// cipher text of Szyfrujv2 comes back as it is.
        /// </summary>
        public static string Deszyfrujv2(string sSzyfr)
        {
            if (string.IsNullOrEmpty(sSzyfr))
                return string.Empty;

            try
            {
                byte[] dane = Convert.FromBase64String(sSzyfr);
                using (var aes = DajAes())
                {
                    int dlIV = aes.BlockSize / 8;
                    if (dane.Length <= dlIV)
                        return sSzyfr;

                    byte[] iv = new byte[dlIV];
                    Array.Copy(dane, iv, dlIV);
                    aes.IV = iv;
                    using (var dec = aes.CreateDecryptor())
                    {
                        byte[] jawne = dec.TransformFinalBlock(dane, dlIV, dane.Length - dlIV);
                        return Encoding.UTF8.GetString(jawne);
                    }
                }
            }
            catch (FormatException)
            {
                return sSzyfr;
            }
            catch (CryptographicException)
            {
                return sSzyfr;
            }
        }
    }
}
