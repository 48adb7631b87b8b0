/*
 * Copies a directory tree. Every overload ends in the three-argument Copy, which creates the
 * destination if needed, copies the files at its level, then calls itself for each subfolder with
 * a same-named folder under the destination.
 */
using System.IO;

public static class DirectoryEX
{
    public static void CopyTo(this DirectoryInfo di, string destFolderName)
    {
        Copy(di.FullName, destFolderName, false);
    }

    public static void CopyTo(this DirectoryInfo di, string destFolderName, bool overwrite)
    {
        Copy(di.FullName, destFolderName, overwrite);
    }

    public static void Copy(string sourceFolderName, string destFolderName)
    {
        Copy(sourceFolderName, destFolderName, false);
    }

    /// <summary>
    /// 复制目录下的所有内容到新的目录
    /// </summary>
    /// <param name="sourceDirPath">源目录</param>
    /// <param name="saveDirPath">复制后的目录</param>
    public static void Copy(string sourceDirPath, string saveDirPath, bool overwrite)
    {
        if (!Directory.Exists(saveDirPath))
        {
            Directory.CreateDirectory(saveDirPath);
        }

        string[] files = Directory.GetFiles(sourceDirPath);
        foreach (string file in files)
        {
            string pFilePath = saveDirPath + "/" + Path.GetFileName(file);
            // Without overwrite, files already at the destination are kept.
            if (!overwrite && File.Exists(pFilePath))
            {
                continue;
            }

            // Reached only when overwrite is true or no file is at the target yet, so the copy
            // with overwrite false never meets an existing file.
            File.Copy(file, pFilePath, overwrite);
        }

        //获取所有文件夹
        string[] folders = Directory.GetDirectories(sourceDirPath);
        foreach (string folder in folders)
        {
            // Each level's files are copied before its subfolders are visited, so the recursion
            // depth matches the depth of the source tree.
            Copy(folder, saveDirPath + "/" + Path.GetFileName(folder), overwrite);
        }
    }
}
