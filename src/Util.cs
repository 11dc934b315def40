/*
 * Resolves asset paths under the app's persistent data folder and packs or unpacks zip archives
 * with SharpZipLib. UnpackFiles reads the archive entry by entry and drops any entry whose
 * resolved path falls outside the target folder. It then creates the needed subfolders and copies
 * each file's bytes. PackFiles zips a whole folder tree into one file.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

public class Util
{

    public static string AssetPath
    {
        get
        {
            string root = string.Empty;
            // The OS X editor shares the Iphone folder. Every other platform, the Windows editor
            // included, gets the Android folder.
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                root = "Iphone";
            }
            else
            {
                root = "Android";
            }
            return Application.persistentDataPath + "/asset/" + root + "/";
        }
    }

    public static string AssetRoot
    {
        get
        {
            return Application.persistentDataPath + "/";
        }
    }

    /// <summary>  
    /// 解压功能(解压压缩文件到指定目录)  
    /// </summary>  
    /// <param name="file">待解压的文件</param>  
    /// <param name="dir">指定解压目标目录</param>  
    public static bool UnpackFiles(string file, string dir)
    {
        try
        {
            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }
            // The trailing separator stops a sibling folder such as /data/outside from passing the
            // prefix check against /data/out.
            string root = Path.GetFullPath(dir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            //打开压缩文件  
            ZipInputStream s = new ZipInputStream(File.OpenRead(file));
            ZipEntry entry;
            while ((entry = s.GetNextEntry()) != null)
            {
                // Entry names are joined to dir by plain concatenation, so dir must end with a
                // separator. Otherwise "out" plus a.txt gives outa.txt, which fails the root check
                // and is skipped. An entry such as ../x also resolves outside the root and is
                // skipped.
                if (!IsUnderRoot(root, dir + entry.Name))
                    continue;
                string directoryName = Path.GetDirectoryName(entry.Name);
                string fileName = Path.GetFileName(entry.Name);
                if (directoryName != string.Empty)
                    Directory.CreateDirectory(dir + directoryName);
                if (fileName != string.Empty)
                {
                    FileStream fs = File.Create(dir + entry.Name);
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        // Read returns 0 at the end of the current entry, which ends the copy for
                        // that file.
                        size = s.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            fs.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }
                    fs.Close();
                }
            }
            s.Close();
            return true;
        }
        catch (System.Exception)
        {
            // Any failure is rethrown to the caller. True is returned only after every entry has
            // been processed.
            throw;
        }
    }
    private static bool IsUnderRoot(string root, string path)
    {
        return Path.GetFullPath(path).StartsWith(root, System.StringComparison.Ordinal);
    }

    public static void PackFiles(string filename, string directory)
    {
        try
        {
            FastZip fz = new FastZip();
            fz.CreateEmptyDirectories = true;
            // The zip recurses into subfolders, and because CreateEmptyDirectories is set, empty
            // folders are kept in the archive.
            fz.CreateZip(filename, directory, true, string.Empty);
            fz = null;
        }
        catch (System.Exception)
        {
            throw;
        }
    }

}
