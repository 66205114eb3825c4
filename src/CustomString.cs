/*
 * String extensions: capitalising the first letter, and a matching pair that encrypts to Base64
 * and decrypts back using the same Rijndael settings and the fixed key and IV from static fields,
 * so output is only readable by DecryptString with identical settings.
 */
using System.Security.Cryptography;
using System.Text;

public static class CustomString
{
    /// <summary>
    /// With KeySize and BlockSize of 256, the UTF-8 bytes of the key and of the IV must each be 32
    /// bytes long.
    /// </summary>
    private static string prm_key = "KEY_PLACEHOLDER_0000000000000000";
    private static string prm_iv = "IV_PLACEHOLDER_00000000000000000";

    /// <summary>
    /// Upper-cases the first character and lower-cases the rest, e.g. "hELLO" becomes "Hello"; an
    /// empty string throws in Substring.
    /// </summary>
    public static string GetFirstUpper(this string self)
    {
        return self.ToUpper().Substring(0, 1) + self.ToLower().Substring(1);
    }
    public static string EncryptString(this string sourceString)
    {
        string EncryptString = sourceString;

        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        // Zero padding fills the last 256-bit block with 0 bytes, so 3 bytes of text become one
        // 32-byte block and 44 Base64 characters.
        RijndaelCipher.Padding = PaddingMode.Zeros;
        RijndaelCipher.Mode = CipherMode.CBC;
        RijndaelCipher.KeySize = 256;
        RijndaelCipher.BlockSize = 256;
        byte[] CipherBytes, PlainText;

        byte[] Key = new byte[0];
        byte[] IV = new byte[0];
        Key = System.Text.Encoding.UTF8.GetBytes(prm_key);
        IV = System.Text.Encoding.UTF8.GetBytes(prm_iv);

        ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(Key, IV);
        System.IO.MemoryStream MemStream = new System.IO.MemoryStream();
        CryptoStream CryptStream = new CryptoStream(MemStream, Encryptor, CryptoStreamMode.Write);

        PlainText = System.Text.Encoding.UTF8.GetBytes(EncryptString);
        CryptStream.Write(PlainText, 0, PlainText.Length);
        CryptStream.FlushFinalBlock();

        CipherBytes = MemStream.ToArray();

        return System.Convert.ToBase64String(CipherBytes);
    }

    public static string DecryptString(this string sourceString)
    {
        string DecryptString = sourceString;

        RijndaelManaged RijndaelCipher = new RijndaelManaged();
        RijndaelCipher.Padding = PaddingMode.Zeros;
        RijndaelCipher.Mode = CipherMode.CBC;
        RijndaelCipher.KeySize = 256;
        RijndaelCipher.BlockSize = 256;

        byte[] Key = new byte[0];
        byte[] IV = new byte[0];
        Key = System.Text.Encoding.UTF8.GetBytes(prm_key);
        IV = System.Text.Encoding.UTF8.GetBytes(prm_iv);

        ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(Key, IV);

        byte[] encryptedData = System.Convert.FromBase64String(DecryptString);
        byte[] plainText = new byte[encryptedData.Length];

        System.IO.MemoryStream ms = new System.IO.MemoryStream(encryptedData);
        CryptoStream cs = new CryptoStream(ms, Decryptor, CryptoStreamMode.Read);
        cs.Read(plainText, 0, plainText.Length);
        // Zero padding is not removed on decryption, so trailing NUL characters are trimmed here;
        // text that itself ended in NULs loses them.
        return System.Text.Encoding.UTF8.GetString(plainText).TrimEnd('\0');
    }
}
