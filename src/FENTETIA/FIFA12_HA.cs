/*
 * Static helpers for a launcher-style tool. They check that a folder holds fifa.exe, switch a
 * control's disabled window style through user32, start external processes, and write, copy, move
 * and delete files and folders. Most file helpers report failure by printing the exception message
 * to the console and returning false instead of throwing. Writes to new paths go through
 * CreateFile, which calls CreateDir to build each missing parent level first, so callers can
 * target folders that don't exist yet. Existing destinations have their attributes cleared to
 * Normal before writing, and the writers restore those attributes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace FENTETIA
{
    class FIFA12_HA
    {
        /// <summary>
        /// These imports let the enabled state be changed on the native handle; GetWindowLong reads
        /// the current style so the other style bits survive each update.
        /// </summary>
        [DllImport("user32.dll ", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int wndproc);

        [DllImport("user32.dll ", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// GWL_STYLE is the Win32 index of the window style, and WS_DISABLED is the style bit that
        /// marks a window disabled.
        /// </summary>
        public const int GWL_STYLE = -16;
        public const int WS_DISABLED = 0x08000000;

        //检测fifa是否存在
        public static bool IsPathFilenameValid(string Fifapath)
        {
            // The folder counts as valid only when fifa.exe sits directly inside it; subfolders
            // are not searched.
            if (File.Exists(Fifapath + "\\fifa.exe"))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 设置控件是否可用==修正控件无法关闭的bug
        /// </summary>
        /// <param name="c">控件</param>
        /// <param name="enabled">开启</param>
        public static void SetControlEnabled(Control c, bool enabled)
        {
            if (enabled)
            {
                // ANDing with the complement clears just the disabled bit, for example 0x18000000
                // becomes 0x10000000, and leaves every other bit unchanged.
                SetWindowLong(c.Handle, GWL_STYLE, ~WS_DISABLED & GetWindowLong(c.Handle, GWL_STYLE));
                // TabStop follows the enabled state, so a disabled control is skipped by the Tab
                // key.
                c.TabStop = enabled;
            }
            else
            {
                // Setting the flag with | leaves it set when it already is, and the other style bits
                // as they were.
                SetWindowLong(c.Handle, GWL_STYLE, WS_DISABLED | GetWindowLong(c.Handle, GWL_STYLE));
                c.TabStop = enabled;
                // Tag is cleared only when disabling; enabling does not restore it.
                c.Tag = null;
            }
        }

        /// <summary>
        /// 运行Wincmd进程
        /// </summary>
        /// <param name="procpath">wincmd路径</param>
        /// <returns></returns>
        public static bool runprocess(string procpath)
        {
            // The process is started without waiting, so true means only that Start did not throw;
            // any exception from Start reaches the caller.
            Process proc = new Process();
            proc.StartInfo.UseShellExecute = false;             //将windows外壳禁用
            proc.StartInfo.FileName = procpath;
            proc.StartInfo.CreateNoWindow = true;               //不强制创建窗口
            proc.Start();
            return true;
        }
        //run fifafs
        public static bool runfifafs(string fifafspath, string par1,string par2,string par3)
        {
            Process proc = new Process();
            proc.StartInfo.UseShellExecute = false;             //将windows外壳禁用
            proc.StartInfo.FileName = fifafspath;
            // Only par2 is quoted, so a value with spaces survives only there: par1 "-x", par2
            // "C:\my dir", par3 "out" gives ' -x "C:\my dir" out'.
            proc.StartInfo.Arguments = " " + par1 + " \"" + par2 + "\" " + par3;
            proc.StartInfo.CreateNoWindow = true;               //不强制创建窗口
            proc.Start();
            //if proxess run over 250 secs , kill the process and return false. 
            if (proc.WaitForExit(250000) == false)
            {
                // The wait is 250000 milliseconds, so after about four minutes the child is killed
                // and the call reports failure.
                proc.Kill();
                return false;
            }
            // ExitCode is read only after the process has exited; any nonzero code counts as
            // failure.
            if (proc.ExitCode != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// byte转换到文件
        /// </summary>
        /// <param name="Filebyte">传入文件byte[]</param>
        /// <param name="Dest">文件目的地</param>
        /// <returns></returns>
        public static bool bytetoFile(byte[] Filebyte, string Dest)
        {
            if (File.Exists(Dest))
            {
                try
                {
                    FileAttributes testAttributes = File.GetAttributes(Dest);
                    // Clearing the attributes first lets a read-only or hidden file be opened for
                    // writing.
                    File.SetAttributes(Dest, FileAttributes.Normal);
                    using (FileStream myFileStream = new FileStream(Dest, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        // Without truncation, a shorter write would leave old bytes behind:
                        // writing 4 bytes over a 10-byte file would keep bytes 5 to 10.
                        myFileStream.SetLength(0); //清除原有的数据 
                        myFileStream.Write(Filebyte, 0, Filebyte.Length);
                        myFileStream.Close();
                    }
                    // The original attributes are restored only on success; if the write throws,
                    // the file is left with Normal attributes.
                    File.SetAttributes(Dest, testAttributes);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            else //如果原文件不存在，就重新创建
            {
                try
                {
                    // CreateFile builds the parent folders and an empty file, which
                    // FileMode.Create then opens and fills.
                    if (CreateFile(Dest))
                    {
                        using (FileStream NewFile = new FileStream(Dest, FileMode.Create, FileAccess.Write))//创建目标文件
                        {
                            NewFile.Write(Filebyte, 0, Filebyte.Length);
                            NewFile.Close();
                        }
                    }
                    else
                    {
                        return false;
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 清空文件夹删除
        /// </summary>
        /// <param name="Dest">文件夹目的地</param>
        /// <param name="recursive">是否清空文件夹内内容</param>
        /// <returns></returns>
        public static bool DeleteDir(string Dest, bool recursive)
        {
            // A folder that is already missing counts as success; with recursive false, deleting a
            // non-empty folder throws, which is caught and reported as false.
            if (Directory.Exists(Dest))//如果存在这个文件夹删除之 
            {
                try
                {
                    Directory.Delete(Dest, recursive);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            return true;
        }

        //删除单个文件
        public static bool DeleteFile(string Dest)
        {
            // A missing file counts as success, so false means only that an existing file could
            // not be removed.
            if (File.Exists(Dest))
            {
                try
                {
                    FileAttributes testAttributes = File.GetAttributes(Dest); //取得文件属性.
                    // File.Delete refuses read-only files, so the attributes are reset to Normal
                    // before deleting.
                    File.SetAttributes(Dest, FileAttributes.Normal); //将所有属性清除.
                    File.Delete(Dest);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            return true;
        }

        //新建文件
        public static bool CreateFile(string Dest)
        {
            string PathRoot = Path.GetPathRoot(Dest);
            // Searching from the end of the root tells whether the file sits directly under it:
            // for "C:\a.txt" the root "C:\" has length 3 and no backslash follows, giving -1; for
            // "C:\a\b.txt" the result is 4.
            int index = Dest.IndexOf('\\', PathRoot.Length);
            if (index == -1)//这里看是否是根目录下的文件，如果是，直接创建
            {
                try
                {
                    // File.Create truncates an existing file, so callers use CreateFile only when
                    // the destination is absent.
                    File.Create(Dest).Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            else
            {
                index = Dest.LastIndexOf('\\');
                // The parent folder is everything before the last backslash, so "C:\a\b.txt" gives
                // "C:\a".
                string newDir = Dest.Substring(0, index);
                if (CreateDir(newDir))//创建目录
                {
                    try
                    {
                        FileStream NewF = new FileStream(Dest, FileMode.Create, FileAccess.Write);//创建目标文件
                        NewF.Close();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        //创建单个文件夹
        public static bool CreateDir(string Dest)
        {
            string PathRoot;
            try
            {
                PathRoot = Path.GetPathRoot(Dest);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
            int index = Dest.IndexOf('\\', PathRoot.Length);
            // A path with no backslash after the root, such as "D:\a", is created whole in a
            // single pass.
            string destdir = index == -1 ? Dest : Dest.Substring(0, index);
            while (true)
            {
                try//这里如果一级一级创建目录需要同一个函数，看是否存在，并创建，处理循环
                {
                    // CreateDirectory succeeds on folders that already exist, so levels already
                    // present pass through the loop unchanged.
                    Directory.CreateDirectory(destdir);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message); return false;
                }
                //原本的目录是1.0.0.0/cc/dd
                //第一步-》    1.0.0.0
                //第二步-》    1.0.0.0/cc
                //第三步-》    1.0.0.0/cc/dd
                if (destdir.Length < Dest.Length)
                {
                    // Searching from destdir.Length + 1 skips the separator that ends destdir, so
                    // the next level is found, here "D:\a\b".
                    index = Dest.IndexOf('\\', destdir.Length + 1);
                    //因为index是第一个斜杠+1，如果是最后一个文件夹了，就不会找到斜杠，返回-1。这里判定如果当前文件夹和源目录一模一样了，就返回真
                    if (index == -1)
                    {
                        if (destdir.Length == Dest.Length)
                        {
                            return true;
                        }
                        else
                        {
                            // The last level has no separator after it, so the full path becomes
                            // the final level to create.
                            destdir = Dest;
                        }
                    }
                    else
                    {
                        // Each pass extends destdir up to the next separator, for example "D:\a",
                        // then the full "D:\a\b" on the following pass.
                        destdir = Dest.Substring(0, index);
                    }
                }
                else
                {
                    // The loop ends once destdir has reached the full length of Dest after
                    // creating it; a trailing backslash, as in "D:\a\", ends the same way.
                    return true;
                }
            }
        }

        //复制当前文件
        public static bool CopySelf(string Dest)
        {
            //复制当前文件file.exe
            if (File.Exists(Dest) == false)//如果原文件不存在，先创建目录
            {
                // CreateFile makes the folders and an empty placeholder, which the overwriting
                // copy then replaces with the running executable.
                if (CreateFile(Dest))
                {
                    //如果文件不存在
                    string path = Application.ExecutablePath;
                    try
                    {
                        File.Copy(path, Dest, true);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return false;
                    }
                }
                else
                { return false; }
            }
            else
            {
                //如果文件已经存在
                string path = Application.ExecutablePath;
                // When the target is the running executable itself the copy is skipped; the check
                // is an exact, case-sensitive string match, so another spelling of the same path
                // is not caught.
                if (path == Dest)
                {
                    return true;
                }
                try
                {
                    File.Copy(path, Dest, true);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// 文件复制
        /// </summary>
        /// <param name="Source">源文件</param>
        /// <param name="Dest">目的地</param>
        /// <returns></returns>
        public static bool CopyFile(string Source, string Dest)
        {
            //没找到源文件就返回true，结束函数。
            if (File.Exists(Source) == false) { return true; }


            //已有目的地文件，清空后复制
            if (File.Exists(Dest) == true)//如果存在
            {
                // A missing source returns true above, so false here means an actual copy error.
                try
                {
                    FileAttributes testAttributes = File.GetAttributes(Dest); //取得文件属性.
                    File.SetAttributes(Dest, FileAttributes.Normal); //将所有属性清除.
                    // The existing destination is truncated to zero length before being
                    // overwritten by the copy.
                    FileStream OldFile = new FileStream(Dest, FileMode.OpenOrCreate, FileAccess.Write);//对目标文件状态初始化
                    OldFile.SetLength(0);
                    OldFile.Close();
                    File.Copy(Source, Dest, true);
                    // An existing destination keeps its own earlier attributes, not the source's.
                    File.SetAttributes(Dest, testAttributes);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
                return true;
            }
            else //如果不存在，需要创建
            {

                if (CreateFile(Dest))
                {
                    try
                    {
                        // A newly created destination instead takes on the source's attributes.
                        FileAttributes testAttributes = File.GetAttributes(Source);
                        File.Copy(Source, Dest, true);
                        File.SetAttributes(Dest, testAttributes);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return false;
                    }
                    return true;
                }
                else
                { return false; }

            }
        }

        /// <summary>
        /// Acts as a move: it copies like CopyFile, then deletes the source only after the copy has
        /// succeeded, so a failed copy leaves the source in place.
        /// </summary>
        public static bool CopyCloseFile(string Source, string Dest)
        {
            if (File.Exists(Source) == false) { return true; }

            if (File.Exists(Dest) == true)
            {
                try
                {
                    FileAttributes testAttributes = File.GetAttributes(Dest);
                    File.SetAttributes(Dest, FileAttributes.Normal);
                    FileStream OldFile = new FileStream(Dest, FileMode.OpenOrCreate, FileAccess.Write);
                    OldFile.SetLength(0);
                    OldFile.Close();
                    File.Copy(Source, Dest, true);
                    File.SetAttributes(Dest, testAttributes);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }

                // The result comes from DeleteFile, so false can mean that the copy succeeded but
                // the source could not be removed.
                return DeleteFile(Source);
            }
            else
            {

                if (CreateFile(Dest))
                {
                    try
                    {
                        FileAttributes testAttributes = File.GetAttributes(Source);
                        File.Copy(Source, Dest, true);
                        File.SetAttributes(Dest, testAttributes);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return false;
                    }

                    return DeleteFile(Source);
                }
                else
                { return false; }

            }
        }

        /// <summary>
        /// 获取到所有path下的所有文件信息！
        /// </summary>
        /// <param name="path">目标文件夹</param>
        /// <param name="files">文件内容</param>
        /// <param name="directory">文件夹目录</param>
        public static void getAllFiles(string path, List<string> files, List<string> directory)
        {
            // Walks the tree depth first; unlike the other helpers it catches nothing, so a
            // missing or unreadable folder throws to the caller.
            DirectoryInfo dir = new DirectoryInfo(path);
            // GetFiles lists only this folder's own files; subfolders are reached through the
            // recursion below.
            FileInfo[] listFile = dir.GetFiles("*"); //返回目录中所有文件
            foreach (FileInfo file in listFile)
            {
                // Either list may be null to skip collecting that kind of entry; the walk itself
                // still runs.
                if (files != null)
                {
                    files.Add(file.FullName);
                }
            }
            DirectoryInfo[] listDirectory = dir.GetDirectories("*");
            foreach (DirectoryInfo directoryInfo in listDirectory)
            {
                if (directory != null)
                {
                    directory.Add(directoryInfo.FullName);
                }
                // Each subfolder is recorded and then walked before the next one. If the root
                // holds f1 and folder A holding f2, files becomes root\f1, root\A\f2 and directory
                // becomes root\A.
                getAllFiles(directoryInfo.FullName, files, directory);
            }
        }

    }
}
