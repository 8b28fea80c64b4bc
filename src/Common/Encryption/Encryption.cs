/*
 * Keeps a 2048-bit RSA key pair as XML files under App_Data in the application base directory and
 * decrypts base64 text with the private key. initKey creates the folder and the files only when
 * they are absent. RSADecryptString reads PrivateKey.xml again on every call, so the file must
 * exist first.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MedicalManage.Common.Encryption
{
    /// <summary>
    /// 授权用的 RSA 密钥对：首次在应用目录 App_Data 下生成，之后读取
    /// </summary>
    public static class KeyCreate
    {
        public static string KeyFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data"); }
        }

        public static string PrivateKeyFile
        {
            get { return Path.Combine(KeyFolder, "PrivateKey.xml"); }
        }

        public static string PublicKeyFile
        {
            get { return Path.Combine(KeyFolder, "PublicKey.xml"); }
        }

        public static void initKey()
        {
            // If only one of the two files exists, both are regenerated and the other is
            // overwritten, so the pair always matches.
            if (System.IO.File.Exists(PrivateKeyFile) && System.IO.File.Exists(PublicKeyFile))
            {
                return;
            }
            Directory.CreateDirectory(KeyFolder);
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                // ToXmlString(true) includes the private parameters; false writes only the modulus
                // and exponent.
                System.IO.File.WriteAllText(PrivateKeyFile, rsa.ToXmlString(true));
                System.IO.File.WriteAllText(PublicKeyFile, rsa.ToXmlString(false));
            }
        }
    }

    public static class Encryption
    {
        /// <summary>
        /// 用 App_Data 下的私钥解密 base64 密文
        /// </summary>
        public static string RSADecryptString(string base64)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(System.IO.File.ReadAllText(KeyCreate.PrivateKeyFile));
                // Passing false selects PKCS#1 v1.5 padding rather than OAEP, and the decrypted
                // bytes are read as UTF-8. Bad base64 or a missing key file throws to the caller.
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(base64), false));
            }
        }
    }
}
