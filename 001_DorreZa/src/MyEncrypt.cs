using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts text written by IOTools.WriteEncryptStringToFile and the remembered password: AES with a key made from the
/// device id, the random IV in front of the cipher bytes, all as Base64.
/// </summary>
public static class MyEncrypt
{
    public static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Key();
            aes.GenerateIV();
            byte[] plain = Encoding.UTF8.GetBytes(text);
            byte[] cipher = aes.EncryptCbc(plain, aes.IV);
            byte[] all = new byte[aes.IV.Length + cipher.Length];
            Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
            Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
            return Convert.ToBase64String(all);
        }
    }

    /// <summary>
    /// The text that Encrypt gave on this device; empty for anything else (nothing saved, or saved in another form).
    /// </summary>
    public static string Decrypt(string text)
    {
        try
        {
            byte[] all = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key();
                return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is CryptographicException)
        {
            return string.Empty;
        }
    }

    static byte[] Key()
    {
        return SHA256.HashData(Encoding.UTF8.GetBytes(IOTools.GetDeviceID()));
    }
}
