/*
 * Checks ENCUtils ciphers and ZipUtil archives through round trips: AES encryption followed by
 * decryption, a TripleDES result decrypted on its own with the framework's TripleDES, and folders
 * zipped and unzipped with and without a password and then compared file by file. Each zip test
 * builds a new temporary folder holding one text file and one 5000-byte binary file.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace OBSAREL.Utils.Tests
{
    public class CryptoAndZipTests
    {
        [Fact]
        public void AesEncThenDecGivesTheDataBackZeroPadded()
        {
            byte[] data = Encoding.ASCII.GetBytes("embedded");

            byte[] cipher = ENCUtils.enc("0123456789abcdef", "fedcba9876543210", data);

            // The 8 data bytes are zero-padded to one 16-byte block, so decryption returns the
            // data followed by 8 zeros.
            Assert.Equal(16, cipher.Length);
            Assert.Equal(data.Concat(new byte[8]), ENCUtils.dec("0123456789abcdef", "fedcba9876543210", cipher));
            // A 5-character key still round-trips, so enc and dec must treat a short key the same
            // way.
            Assert.Equal(data.Concat(new byte[8]), ENCUtils.dec("short", "fedcba9876543210", ENCUtils.enc("short", "fedcba9876543210", data)));
        }

        [Fact]
        public void DESEncIsTripleDesEcbWithZeroPadding()
        {
            byte[] key = Encoding.ASCII.GetBytes("0123456789abcdef");
            byte[] input = { 1, 2, 3, 4, 5 };

            // Five bytes are zero-padded to the 8-byte TripleDES block, so three zeros come back.
            // Decrypting with ECB and no padding under the same 16-byte (two-key) key shows that
            // DESEnc uses that mode.
            byte[] cipher = ENCUtils.DESEnc(input, key);

            using (TripleDES des = TripleDES.Create())
            {
                des.Mode = CipherMode.ECB;
                des.Padding = PaddingMode.None;
                des.Key = key;
                Assert.Equal(input.Concat(new byte[3]), des.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        [Fact]
        public void ZipThenUnZipGivesTheSameFiles()
        {
            string dir = NewFolderOfTwoFiles();

            ZipUtil.Zip(dir, dir + ".zip", 6);
            using (FileStream zip = File.OpenRead(dir + ".zip"))
                ZipUtil.UnZip(zip, dir + ".out");

            AssertSameFiles(dir, dir + ".out");
        }

        [Fact]
        public void ZipWithAPasswordUnZipsOnlyWithThatPassword()
        {
            string dir = NewFolderOfTwoFiles();

            ZipUtil.Zip(dir, dir + ".zip", 6, "secret");
            using (FileStream zip = File.OpenRead(dir + ".zip"))
                ZipUtil.UnZip(zip, dir + ".out", "secret");

            AssertSameFiles(dir, dir + ".out");
            using (FileStream zip = File.OpenRead(dir + ".zip"))
                Assert.ThrowsAny<ZipException>(() => ZipUtil.UnZip(zip, dir + ".wrong", "wrong"));
        }

        [Fact]
        public void ZipOfAMissingFolderThrows()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            // A missing source folder is expected to raise FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => ZipUtil.Zip(dir, dir + ".zip", 6));
        }

        private static string NewFolderOfTwoFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "a.txt"), "first file");
            // The byte cast keeps the low 8 bits, so the values cycle from 0 to 255 across the
            // 5000 bytes.
            File.WriteAllBytes(Path.Combine(dir, "b.bin"), Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray());
            return dir;
        }

        private static void AssertSameFiles(string expected, string actual)
        {
            // Names are sorted because Directory.GetFiles gives no order; only top-level files are
            // compared.
            string[] names = Directory.GetFiles(expected).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(names, Directory.GetFiles(actual).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            foreach (string name in names)
                Assert.Equal(File.ReadAllBytes(Path.Combine(expected, name)), File.ReadAllBytes(Path.Combine(actual, name)));
        }
    }
}
