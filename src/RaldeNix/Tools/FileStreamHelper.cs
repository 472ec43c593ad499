/*
 * Static file helpers: write, create, read text or bytes, and copy a folder tree recursively. Each
 * read or write method catches its own exceptions and logs them through Unity, so callers get no
 * exception and must check the result some other way.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;


namespace RaldeNix.Tools{

    public class FileStreamHelper{


        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        /// <param name="fm"></param>
        /// <param name="fa"></param>
        public static void Writer(string path,string content,FileMode fm = FileMode.OpenOrCreate,FileAccess fa = FileAccess.Write)
        {
            try
            {
                // The defaults open the file, or create it if it does not exist. Other FileMode
                // values change that behaviour.
                using (FileStream fs = new FileStream(path,fm,fa)) 
                {
                    // Truncation is needed because OpenOrCreate keeps the old contents. Without
                    // it, writing "ab" over "abcdef" would leave "abcdef".
                    fs.SetLength(0);  //清空原有文本长度
                    // Encoding.UTF8 makes the StreamWriter put a byte-order mark at the start of
                    // the file.
                    using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                    {
                        sw.Write(content);
                    }
                }
            }
            catch(Exception e)
            {
                Debug.LogError(e.ToString());
                return;
            }
            
        }

        /// <summary>
        /// 创建文件二进制
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="bytes">文件内容</param>
        public static void Create(string path, byte[] bytes)
        {
            // The delete runs outside the try, so a failed delete (for example, a locked file)
            // throws to the caller.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            try
            {
                using (FileStream file = new FileInfo(path).Create())
                {
                    // If bytes is null, this throws inside the try, so the error is logged and no
                    // exception is raised.
                    file.Write(bytes, 0, bytes.Length);
                }
            }catch(Exception e)
            {
                Debug.LogError(e.ToString());
                return;
            }
          
        }

        /// <summary>
        /// 创建文件文本
        /// </summary>
        /// <param name="path"></param>
        /// <param name="data"></param>
        public static void Create(string path, string data)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            try
            {
                // CreateText writes UTF-8 without a byte-order mark, unlike Writer.
                using (StreamWriter file = new FileInfo(path).CreateText())
                {
                    file.Write(data);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return;
            }
           
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fm"></param>
        /// <param name="fa"></param>
        /// <returns></returns>
        public static string Reader(string path,FileMode fm = FileMode.Open, FileAccess fa = FileAccess.Read)
        {
            try
            {
                using (FileStream fs = new FileStream(path, fm, fa))
                {
                    // StreamReader detects the encoding from a byte-order mark if there is one, so
                    // files from both writers read back the same.
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        return sr.ReadToEnd();//读取到文件结尾
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                // A failed read returns an empty string, just like an empty file, so the two cases
                // look the same to the caller.
                return string.Empty;
            }
            
        }


        /// <summary>
        /// 复制文件夹
        /// </summary>
        /// <param name="sourceFolder"></param>
        /// <param name="destFolder"></param>
        public static void CopyDirectory(string sourceFolder, string destFolder)
        {
            DirectoryInfo directory = new DirectoryInfo(sourceFolder);
            // Creates the destination, including any missing parent folders, before copying. If it
            // already exists, nothing changes.
            Directory.CreateDirectory(destFolder);
            foreach (FileSystemInfo file in directory.GetFileSystemInfos())
            {
                var dir = file as DirectoryInfo;
                if (dir != null)
                {
                    // Recursion repeats the folder layout, so source/A/b.png is copied to
                    // dest/A/b.png.
                    CopyDirectory(dir.FullName, destFolder + "/" + dir.Name);
                }
                else
                {
                    if (file == null)
                    {
                        continue;
                    }
                    // Unity ".meta" files are skipped. Every other file overwrites any file of the
                    // same name in the destination.
                    if (!file.Extension.Equals(".meta"))
                    {
                        File.Copy(file.FullName, destFolder + "/" + file.Name, true);
                    }
                }
            }
        }

    }
}
