/*
 * Turns text into a Base64 string laid out as salt, IV, AES ciphertext and an HMAC-SHA256 tag, and
 * turns such a string back into text. Both directions get the AES key and the tag key from the
 * password and the stored salt through Schluessel. A wrong password therefore fails the tag check
 * before any decryption is tried.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace QuavaRo
{
    /// <summary>
    /// Verschlüsselt die Personenliste für die Listendatei: AES mit einem aus dem Passwort
    /// abgeleiteten Schlüssel, dazu eine Prüfsumme (HMAC), damit ein falsches Passwort sicher
    /// erkannt wird. Ergebnis als Base64-Text.
    /// </summary>
    class Crypt
    {
        private const int SaltLaenge = 16;
        private const int MacLaenge = 32;

        public String EncryptString(String text, String passwort)
        {
            byte[] salt = new byte[SaltLaenge];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);

            using (Aes aes = Aes.Create())
            {
                // Must run before GenerateIV and CreateEncryptor, because it sets aes.Key. The
                // fresh random salt gives a new key pair on every call.
                byte[] macKey = Schluessel(passwort, salt, aes);
                aes.GenerateIV();
                byte[] daten;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] klartext = Encoding.UTF8.GetBytes(text);
                    // Example: "Hallo" is 5 UTF-8 bytes, padded to one 16-byte block. 16 salt, 16
                    // IV, 16 cipher and 32 tag bytes make 80 bytes, which is 108 Base64
                    // characters.
                    daten = salt.Concat(aes.IV).Concat(encryptor.TransformFinalBlock(klartext, 0, klartext.Length)).ToArray();
                }
                using (HMACSHA256 hmac = new HMACSHA256(macKey))
                    return Convert.ToBase64String(daten.Concat(hmac.ComputeHash(daten)).ToArray());
            }
        }

        /// <summary>
        /// Wirft eine CryptographicException, wenn der Text nicht mit diesem Passwort verschlüsselt wurde.
        /// </summary>
        public String DecryptString(String text, String passwort)
        {
            byte[] alles;
            try
            {
                alles = Convert.FromBase64String(text.Trim());
            }
            catch (FormatException ex)
            {
                throw new CryptographicException("Keine verschlüsselten Daten", ex);
            }

            using (Aes aes = Aes.Create())
            {
                int ivLaenge = aes.BlockSize / 8;
                // Rejects anything shorter than salt, IV and tag together, which is 64 bytes with
                // AES's 128-bit block. This also keeps the Take and Skip slicing below in range.
                if (alles.Length < SaltLaenge + ivLaenge + MacLaenge)
                    throw new CryptographicException("Daten zu kurz");

                byte[] salt = alles.Take(SaltLaenge).ToArray();
                byte[] daten = alles.Take(alles.Length - MacLaenge).ToArray();
                byte[] macKey = Schluessel(passwort, salt, aes);
                using (HMACSHA256 hmac = new HMACSHA256(macKey))
                {
                    // The tag covers salt, IV and ciphertext, so changed data and a wrong password
                    // both fail here.
                    if (!hmac.ComputeHash(daten).SequenceEqual(alles.Skip(daten.Length)))
                        throw new CryptographicException("Das Passwort passt nicht zu den Daten.");
                }

                aes.IV = daten.Skip(SaltLaenge).Take(ivLaenge).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    int start = SaltLaenge + ivLaenge;
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(daten, start, daten.Length - start));
                }
            }
        }

        /// <summary>
        /// Setzt den AES-Schlüssel und gibt den Schlüssel für die Prüfsumme zurück.
        /// </summary>
        private static byte[] Schluessel(String passwort, byte[] salt, Aes aes)
        {
            using (Rfc2898DeriveBytes ableitung = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(passwort ?? ""), salt, 10000))
            {
                // The first 32 bytes become the AES key and the next 32 the tag key, so encrypting
                // and decrypting depend on calling GetBytes in this order. A null password counts
                // as empty.
                aes.Key = ableitung.GetBytes(32);
                return ableitung.GetBytes(32);
            }
        }
    }
}
