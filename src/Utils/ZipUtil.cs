/*
 * Wraps SharpZipLib to pack the top-level files of one directory into a zip file and to extract a
 * zip stream into a single directory, each with an optional password. Zip reads each file wholly
 * into memory before writing its entry. UnZip keeps only the file name of each entry, so nested
 * paths are flattened into dirPath.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace OBSAREL.Utils
{
    public class ZipUtil
    {
        /// <summary>
        /// 压缩文件
        /// </summary>
        public static void Zip(String path, String ZipedFile, int CompressionLevel)
        {
            Zip(path, ZipedFile, CompressionLevel,null);
        }
        public static void Zip(String path, String ZipedFile, int CompressionLevel,string password)
        {
            DirectoryInfo directory = new DirectoryInfo(path);

            if (path == null || !directory.Exists)
            {
                throw new FileNotFoundException("找不到指定的路径" + path);
            }

            // Only files directly inside the directory are packed; subdirectories are not.
            FileInfo[] filenames = directory.GetFiles();

            // File.Create overwrites any existing file at ZipedFile.
            ZipOutputStream stream = new ZipOutputStream(File.Create(ZipedFile));
            stream.SetLevel(CompressionLevel);
            
            // A null or empty password leaves the archive unencrypted.
            if (!string.IsNullOrEmpty(password))
            {
                stream.Password = password;
            }
            foreach (FileInfo file in filenames)
            {
                FileStream fs = file.OpenRead();
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);

                ZipEntry zipEntry = new ZipEntry(file.Name);

                // Entries are stamped with the time of zipping, not the source file's time.
                zipEntry.DateTime = DateTime.Now;
                zipEntry.Size = fs.Length;

                fs.Close();

                stream.PutNextEntry(zipEntry);
                stream.Write(buffer, 0, buffer.Length);
            }
            stream.Finish();
            stream.Close();
        }

        /// <summary>
        /// // 解压缩一个 zip 文件。
        /// </summary>
        public static void UnZip(Stream input,string dirPath)
        {
            UnZip(input, dirPath, null);
        }

        /// <summary>
        /// // 解压缩一个 zip 文件。
        /// </summary>
        public static void UnZip(Stream input,string dirPath,string password)
        {
            DirectoryInfo dir = new DirectoryInfo(dirPath);
            if (!dir.Exists)
            {
                dir.Create();
            }
            // A null or empty password reads the archive without decryption.
            ZipInputStream zipStream = new ZipInputStream(input);
            if (!string.IsNullOrEmpty(password))
            {
                zipStream.Password = password;
            }

            ZipEntry ent;
            // 输出文件。
            while ((ent = zipStream.GetNextEntry()) != null)
            {
                // Directory entries are skipped. For example, "a/b/c.txt" becomes "c.txt" and is
                // written to dirPath\c.txt, overwriting any earlier entry with the same name.
                if (!ent.IsDirectory)
                {
                    // 取文件名。
                    string name = Path.GetFileName(ent.Name);
                    // 创建文件流，写入数据。
                    if (name != String.Empty)
                    {
                        FileStream streamWriter = File.Create(dirPath + "\\" + name);
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // Copies in 2048-byte chunks until Read returns 0 at the end of the
                            // current entry.
                            size = zipStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        streamWriter.Close();
                    }
                }
            }
            zipStream.Close();
        }
    }
}
