/*
 * Static helpers for symmetric encryption. enc and dec use Rijndael in CBC mode with zero padding,
 * and DESEnc uses TripleDES in ECB mode. The string overloads turn key and IV into bytes with
 * Encoding.Default, so the same strings can give different bytes on machines with different code
 * pages. With zero padding, decrypted output keeps trailing zero bytes up to the block boundary.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace OBSAREL.Utils
{
    public class ENCUtils
    {
        /// <summary>
        /// 加密
        /// </summary>
        public static byte[] enc(byte[] KEYBytes, byte[] IVBytes, byte[] datas)
        {
            List<byte> keyList = new List<byte>();
            keyList.AddRange(KEYBytes);
            // Pads the key with zeros up to the next multiple of 16. A 5-byte key gives count 11
            // and becomes 16 bytes. A 16-byte key gives count 16, which is skipped. A 20-byte key
            // gives 12 and becomes 32 bytes, so a 24-byte key size is never produced.
            int count = 16 - KEYBytes.Length % 16;
            if (count < 16)
            {
                for (int i = 0; i < count; i++)
                {
                    keyList.Add(0);
                }
            }
            MemoryStream ms = new MemoryStream();
            Rijndael rd = System.Security.Cryptography.Rijndael.Create();
            rd.Key = keyList.ToArray();
            // The IV must match the 16-byte block size that Rijndael.Create uses by default.
            rd.IV = IVBytes;
            rd.Mode = CipherMode.CBC;
            rd.Padding = PaddingMode.Zeros;
            CryptoStream cs = new CryptoStream(ms, rd.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(datas, 0, datas.Length);
            cs.FlushFinalBlock();
            cs.Close();
            return ms.ToArray(); 
        }

        public static byte[] enc(string key, string iv, byte[] datas)
        {
            byte[] keyBytes = System.Text.Encoding.Default.GetBytes(key);
            byte[] ivBytes = System.Text.Encoding.Default.GetBytes(iv);
           return  enc(keyBytes,ivBytes, datas);
        }

        public static byte[] dec(byte[] KEYBytes, byte[] IVBytes, byte[] datas)
        {
            // Rounds the key up to a multiple of 16 with zero bytes, matching enc's padding. For
            // example, 5 bytes gives (5+15)/16*16 = 16.
            System.Array.Resize(ref KEYBytes, (KEYBytes.Length + 15) / 16 * 16);
            MemoryStream ms = new MemoryStream();
            Rijndael rd = System.Security.Cryptography.Rijndael.Create();
            rd.Key = KEYBytes;
            rd.IV = IVBytes;
            rd.Mode = CipherMode.CBC;
            rd.Padding = PaddingMode.Zeros;
            CryptoStream cs = new CryptoStream(ms, rd.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(datas, 0, datas.Length);
            cs.FlushFinalBlock();
            cs.Close();
            return ms.ToArray();
        }
        public static byte[] dec(string key, string  iv, byte[] datas)
        {
            byte[] keyBytes = System.Text.Encoding.Default.GetBytes(key);
            byte[] ivBytes = System.Text.Encoding.Default.GetBytes(iv);
           return  dec(keyBytes, ivBytes, datas);
        }
        /// <summary>
        /// DES加密
        /// </summary>
        public static byte[] DESEnc(byte[] inputByteArray, byte[] keyBytes)
        {
            // TripleDES needs a 16- or 24-byte key, and ECB mode uses no IV.
            TripleDESCryptoServiceProvider DES = new TripleDESCryptoServiceProvider();
            DES.Mode = CipherMode.ECB;
            DES.Key = keyBytes;
            DES.Padding = PaddingMode.Zeros;
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DES.CreateEncryptor(), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            cStream.Close();
            byte[] result = mStream.ToArray();
            mStream.Close();
            return result;
        }
    }
}
