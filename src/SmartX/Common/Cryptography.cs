/*
 * Turns strings into AES ciphertext written as dash-separated hex pairs, and turns that text back
 * into the string. Encrypt and Decrypt forward to private workers that build the key from the key
 * string through GetKey and take the IV from GetIv, so decryption gives back the text only when it
 * uses the same key string. Any exception in either direction is caught, and the call returns an
 * empty string instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

using SmartAssembly.Attributes;

namespace SmartX.Common
{
    [ObfuscateControlFlow]
    [EncodeStrings]
    internal class Cryptography
    {
       
        [ObfuscateControlFlow]
        public static string Encrypt(string input, string key)
        {
            return SafeEncryptStringToBytes_Aes(input, key);
        }
        
        [ObfuscateControlFlow]
        public static string Decrypt(string encryptedInput, string key)
        {
            return SafeDecryptStringFromBytes_Aes(encryptedInput, key);
        }
        
        /// <summary>
        /// Writes plainText through a StreamWriter, which uses UTF-8 by default, into a
        /// CryptoStream over a memory buffer. Example: a 5-character ASCII string is padded to one
        /// 16-byte block and comes back as 47 characters of hex and dashes.
        /// </summary>
        [ObfuscateControlFlow]
        private static string SafeEncryptStringToBytes_Aes(string plainText, string keyStr)
        {
            byte[] key = GetKey(keyStr);
            byte[] iv = GetIv();
            
            byte[] encrypted = null;

            try
            {
                using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
                {
                    aesAlg.Key = key;
                    aesAlg.IV = iv;


                    // Create an encryptor to perform the stream transform.
                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                    // Create the streams used for encryption.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                swEncrypt.Write(plainText);
                            }
                            // Read only after the writer's disposal has closed the CryptoStream,
                            // which writes the final padded block; ToArray still works on the
                            // closed MemoryStream.
                            encrypted = msEncrypt.ToArray();
                        }
                    }
                }
            }
            catch
            {
                return "";
            }
            return GetString(encrypted);
        }
        
        [ObfuscateControlFlow]
        private static string SafeDecryptStringFromBytes_Aes(string input, string keyStr)
        {
            // Malformed or null input comes back from GetBytes as an empty array rather than
            // throwing here.
            byte[] bytes = GetBytes(input);
            byte[] key = GetKey(keyStr);
            byte[] iv = GetIv();

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = "";
            try
            {
                // Create an Aes object
                // with the specified key and IV.
                using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
                {
                    aesAlg.Key = key;
                    aesAlg.IV = iv;

                    // Create a decrytor to perform the stream transform.
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    using (MemoryStream msDecrypt = new MemoryStream(bytes))
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srEncrypt = new StreamReader(csEncrypt))
                            {
                                // A wrong key or damaged ciphertext makes the decryptor throw
                                // while reading, and the catch below turns that into an empty
                                // string.
                                plaintext = srEncrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch
            {
                return "";
            }
            return plaintext;
        }

        [ObfuscateControlFlow]
        private static string GetString(byte[] bytes)
        {
            // Produces uppercase hex pairs joined by dashes, such as "0F-A3", which GetBytes
            // parses back.
            return BitConverter.ToString(bytes);
        }
        
        [ObfuscateControlFlow]
        private static byte[] GetBytes(string encripted)
        {
            try
            {
                // Splits "A1-FF" into {0xA1, 0xFF}; empty pieces are skipped, and a non-hex piece
                // or null input throws, caught below to give an empty array.
                string[] arrByteString = encripted.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                byte[] bytesFromString = new byte[arrByteString.Length];
                for (int i = 0; i < arrByteString.Length; i++)
                {
                    bytesFromString[i] = Convert.ToByte(arrByteString[i], 16);
                }
                return bytesFromString;
            }
            catch
            {
                return new byte[]{};
            }
        }
        
        [ObfuscateControlFlow]
        private static byte[] GetIv()
        {
            // Returns a new 16-byte array on each call, matching the AES block size; encryption
            // and decryption must use the same bytes.
            return new byte[]{15, 47, 65, 247, 89, 4, 15, 64, 3, 48, 112, 249, 14, 78, 34, 198};
        }
        
        [ObfuscateControlFlow]
        private static byte[] GetKey(string key)
        {
            // ASCII-encodes the key string and copies at most 32 bytes into a 32-byte array,
            // giving a 256-bit AES key. Longer keys are truncated, and shorter ones are followed
            // by zero bytes; a 10-character key, for example, fills bytes 0 to 9.
            byte[] encrypKey = Encoding.ASCII.GetBytes(key);
            byte[] arreglo = new byte[32];
            Array.Copy(encrypKey,0,arreglo,0,Math.Min(32,encrypKey.Length));
            return arreglo;

        }
    }
}
