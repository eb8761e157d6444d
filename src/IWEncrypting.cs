/*
 * Converts strings to AES cipher bytes and back with one fixed key and IV shared by every call,
 * and derives short numeric file names from strings.
 */
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public class IWEncrypting
{
    /// <summary>
    /// AES needs a key of 16, 24 or 32 bytes and a 16-byte IV, or assigning them throws.
    /// </summary>
    private static byte[] key = System.Text.Encoding.UTF8.GetBytes("PLACEHOLDER_KEY_32_BYTES_LONG_00");
    private static byte[] vector = System.Text.Encoding.UTF8.GetBytes("PLACEHOLDER_IV16");

    public static byte[] EncryptString(string inputString)
    {
        return EncryptStringToBytes_Aes(inputString, key, vector);
    }
    public static string DecryptString(byte[] inputString)
    {
        return DecryptStringFromBytes_Aes(inputString, key, vector);
    }

    /// <summary>
    /// Text goes through a UTF-8 StreamWriter into a CryptoStream using the Aes defaults, CBC with
    /// PKCS7 padding. The array is taken only after the writer is disposed, because disposing
    /// flushes the final padded block; MemoryStream.ToArray still works once the stream is closed.
    /// </summary>
    static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
    {

        byte[] encrypted;

        using (Aes aesAlg = Aes.Create())
        {
            aesAlg.Key = Key;
            aesAlg.IV = IV;

            ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(plainText);
                    }

                    encrypted = msEncrypt.ToArray();
                }
            }
        }
        return encrypted;

    }

    /// <summary>
    /// Ciphertext made with another key or IV, or cut short, usually throws CryptographicException
    /// when the padding is checked.
    /// </summary>
    static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
    {
        string plaintext = null;

        using (Aes aesAlg = Aes.Create())
        {
            aesAlg.Key = Key;
            aesAlg.IV = IV;

            ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {
                        plaintext = srDecrypt.ReadToEnd();
                    }
                }
            }
        }
        return plaintext;
    }
	
	
	/// <summary>
	/// A name whose hash is -12345 yields the file name 12345.
	/// </summary>
	public static string EncodeString(string fileName)
	{
		return Mathf.Abs(fileName.GetHashCode()).ToString();	
	}
}
