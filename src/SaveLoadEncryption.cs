/*
 * Encrypts and decrypts strings with Triple DES. Encrypt turns text into UTF-8 bytes, encrypts
 * them and returns Base64. Decrypt reverses each step using a provider built the same way from the
 * key.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class SaveLoadEncryption
{
    private static TripleDESCryptoServiceProvider CreateCryptoProvider(string key, bool useHashing)
    {
        TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
        byte[] keyBytes = UTF8Encoding.UTF8.GetBytes(key);
        if (useHashing)
        {
            // MD5 turns a key of any length into 16 bytes, a length Triple DES accepts as a key.
            keyBytes = new MD5CryptoServiceProvider().ComputeHash(keyBytes);
        }

        tdes.IV = new byte[]
        {
            38,
            50,
            252,
            117,
            158,
            189,
            186,
            140
        };
        tdes.KeySize = 192;
        tdes.Key = keyBytes;
        tdes.Mode = CipherMode.ECB;
        tdes.Padding = PaddingMode.PKCS7;
        return tdes;
    }

    public static string Encrypt(string source, string key, bool useHashing)
    {
        ICryptoTransform encryptTransfrom = CreateCryptoProvider(key, true).CreateEncryptor();
        byte[] sourceBytes = Encoding.UTF8.GetBytes(source);
        byte[] resultBytes = encryptTransfrom.TransformFinalBlock(
                sourceBytes, 0, sourceBytes.Length
            );
        return Convert.ToBase64String(resultBytes, 0, resultBytes.Length);
    }

    public static string Decrypt(string source, string key, bool useHashing)
    {
        // Text is recovered only with the same key string, because the cipher key is derived from
        // that string the same way on both sides.
        ICryptoTransform decryptTransform = CreateCryptoProvider(key, true).CreateDecryptor();
        // Input that is not valid Base64 throws here; with a wrong key, the PKCS7 padding check in
        // the next step typically throws.
        byte[] sourceBytes = Convert.FromBase64String(source);
        byte[] resultBytes = decryptTransform.TransformFinalBlock(sourceBytes, 0, sourceBytes.Length);
        return Encoding.UTF8.GetString(resultBytes, 0, resultBytes.Length);
    }
}
