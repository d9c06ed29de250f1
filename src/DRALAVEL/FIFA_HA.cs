/*
 * Static helpers for a Windows Forms tool. They check a game folder, toggle a control's disabled
 * window style through Win32 calls, find or run external processes, and write, copy, move and
 * delete files while keeping file attributes. File writers go through CreateFile, which calls
 * CreateDir to build missing folders, so callers may pass destinations in folders that don't exist
 * yet. Most methods print the exception message to the console and return false instead of
 * throwing. The last two methods turn full paths under a game folder into lower-case,
 * forward-slash relative paths and hide each one in a BhFile before saving it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace DRALAVEL
{
    class FIFA_HA
    {
        /// <summary>
        /// These are the Win32 style index and the disabled style bit that GetWindowLong and
        /// SetWindowLong read and write.
        /// </summary>
        public const int GWL_STYLE = -16;                                  
        public const int WS_DISABLED = 0x8000000; 

        /// <summary>
        /// SetWindowLong returns the previous style value, which callers here ignore.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll ")]
        public extern static int SetWindowLong(IntPtr hWnd,
               int nIndex, int wndproc);

        [System.Runtime.InteropServices.DllImport("user32.dll ")]
        public extern static int GetWindowLong(IntPtr hWnd,
               int nIndex);

        /// <summary>
        /// The folder is accepted if either executable name sits directly inside it; the name is
        /// joined with a backslash, not with Path.Combine.
        /// </summary>
        public static bool IsPathFilenameValid(String Fifapath)
        {
            if (File.Exists(Fifapath + "\\fifa.exe"))
                return true;
                else if (File.Exists(Fifapath + "\\fifa13.exe"))
                    return true;
            else
                return false;

        }

        /// <summary>
        /// Only the native WS_DISABLED bit is flipped, so the managed Enabled property keeps its
        /// value. Reading the style first keeps every other bit: style 0x5000000B becomes
        /// 0x5800000B when disabled, and ANDing with the complement clears just that bit again.
        /// Reading c.Handle creates the handle if it doesn't exist yet. Disabling also clears Tag,
        /// and enabling does not restore it.
        /// </summary>
        public static void SetControlEnabled(Control c, bool enabled)
        {
            if (enabled)
            {
                SetWindowLong(c.Handle, GWL_STYLE, ~WS_DISABLED &
                  GetWindowLong(c.Handle, GWL_STYLE));
                c.TabStop = enabled;
            }
            else
            {
                SetWindowLong(c.Handle, GWL_STYLE, WS_DISABLED |
                  GetWindowLong(c.Handle, GWL_STYLE));
                c.TabStop = enabled;
                c.Tag = null;
            }
        }

        /// <summary>
        /// Compares full main-module paths without regard to case and returns the first match, or
        /// null if none matches. Processes whose MainModule can't be read (access denied, already
        /// exited, other bitness) throw and are skipped silently. A null ProcessPath also throws
        /// inside the try, so the scan ends with null.
        /// </summary>
        public static Process IsProcessRunning(String ProcessPath)
        {
            Process[] proc = Process.GetProcesses();
            foreach(Process p in proc) 
                {
                    try
                    {
                        if (p.MainModule.FileName.ToLower().Equals(ProcessPath.ToLower()))
                            return p;

                    }
                    catch (Exception ex) { }
                }
            return null;
        }

        /// <summary>
        /// Blocks the caller with no timeout, and success means exit code 0. Start failures such as
        /// a missing file are not caught and reach the caller.
        /// </summary>
        public static Boolean runprocess(String procpath)
        {
            Process proc = new Process();
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.FileName = procpath;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            proc.WaitForExit();

            if (proc.ExitCode != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The argument string is a leading space, par1, par2 in double quotes, then par3. For
        /// example "-x", "C:\a b" and "y" give ` -x "C:\a b" y`, so only par2 may contain spaces.
        /// </summary>
        public static Boolean runfifafs(String fifafspath,String par1, String par2 ,String par3)
        {
            Process proc = new Process ();
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.FileName = fifafspath;
            proc.StartInfo.Arguments = " "+par1+" \""+par2+"\" "+par3;
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();

            // The wait is 250000 ms (250 seconds). On timeout the process is killed and the call
            // returns false.
            if (!proc.WaitForExit(250000))
            {
                proc.Kill();
                return false;
            }

            if (proc.ExitCode != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// For an existing file, the attributes are saved and reset to Normal so read-only or
        /// hidden files can be opened for writing. The bytes are written, then the original
        /// attributes are put back. A missing file is created, together with its folders, by
        /// CreateFile.
        /// </summary>
        public static Boolean bytetoFile(byte[] Filebyte, String Dest)
        {
            
            if (File.Exists(Dest))
            {

                try
                {
                    FileAttributes attr = File.GetAttributes(Dest);
                    File.SetAttributes(Dest, FileAttributes.Normal);
                    using (FileStream fs = new FileStream(Dest, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        // OpenOrCreate does not truncate, so without SetLength(0) a shorter array
                        // would leave the old file's trailing bytes in place.
                        fs.SetLength(0);
                        fs.Write(Filebyte, 0, Filebyte.Length);
                        fs.Close();
                    }
                    File.SetAttributes(Dest, attr);
                }

                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
               
            }

            else
            {

                try
                {
                    // CreateFile builds the folder chain and an empty file, and FileMode.Create
                    // then opens it truncated.
                    if (CreateFile(Dest))
                    {
                        using (FileStream fs = new FileStream(Dest, FileMode.Create, FileAccess.Write))
                        {
                            fs.Write(Filebyte, 0, Filebyte.Length);
                            fs.Close();
                        }
                    }
                    else
                        return false;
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
        /// A missing directory counts as success. A non-recursive delete of a non-empty directory
        /// throws, so it returns false.
        /// </summary>
        public static Boolean DeleteDir( string Dest,bool recursive)
        {
            if (Directory.Exists(Dest))
            {
                try
                {
                    Directory.Delete(Dest ,recursive);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }

            return true;
        }

        public static Boolean DeleteFile(String Dest)
        {
            if (File.Exists(Dest))
            {
                try
                {
                    FileAttributes  attr = File.GetAttributes(Dest);
                    // File.Delete fails on read-only files, so the attributes are reset first.
                    File.SetAttributes(Dest, FileAttributes.Normal);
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

        /// <summary>
        /// When no backslash follows the root, the file is created directly. For example "C:\a.txt"
        /// has root "C:\" of length 3 and no later backslash, and a relative "a.txt" has an empty
        /// root. Otherwise "C:\x\y\a.txt" cuts at the last backslash to "C:\x\y", which goes to
        /// CreateDir. An existing file is truncated to zero length.
        /// </summary>
        public static Boolean CreateFile(String Dest)
        {
            string destroot = Path.GetPathRoot(Dest);

            String newDir;
            int index = Dest.IndexOf('\\', destroot.Length);
            if (index == -1)
            {
                try
                {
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
                newDir = Dest.Substring(0, index);

                if (CreateDir(newDir))
                {

                    try
                    {
                        FileStream Dfile = new FileStream(Dest, FileMode.Create, FileAccess.Write);
                        Dfile.Close();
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

        /// <summary>
        /// Creates the path one level at a time. Trace "C:\x\y": root "C:\" has length 3, the first
        /// backslash at or after 3 is at 4, so "C:\x" is created first. The next search from 5
        /// finds none, so destdir becomes the whole "C:\x\y", which is created before the loop
        /// breaks.
        /// </summary>
        public static Boolean CreateDir(String Dest)
        {
            string destroot;
            String destdir;
            int index;

            try
            {
                destroot = Path.GetPathRoot(Dest);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }

            index = Dest.IndexOf('\\', destroot.Length);
            if (index == -1)
                destdir = Dest;
            else
                destdir = Dest.Substring(0, index);

            while (true)
            {
                try
                {
                    Directory.CreateDirectory(destdir);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }

                // The loop stops once destdir has grown to the whole of Dest.
                if (destdir.Length < Dest.Length)
                {
                    // The search starts one past the end of destdir to skip the separator that
                    // ended the previous level.
                    index = Dest.IndexOf('\\', (destdir.Length + 1));
                    if (index == -1)
                        if (destdir.Length == Dest.Length)
                        {
                            break;
                        }
                        else
                        {
                            destdir = Dest;
                        }
                    else
                    {
                        destdir = Dest.Substring(0, index);
                    }

                }
                else
                {
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the running executable to Dest. If Dest is absent, its folders and an empty file
        /// are made first and then overwritten. If Dest exists, the copy is skipped when Dest
        /// equals the executable path as an exact string, because File.Copy cannot copy a file onto
        /// itself.
        /// </summary>
        public static Boolean CopySelf(String Dest)
        {
            string sourcepath;

            if (!File.Exists(Dest))
            {
                if (CreateFile(Dest))
                {
                    sourcepath = Application.ExecutablePath;
                    try
                    {
                        File.Copy(sourcepath, Dest, true);

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return false;
                    }
                }
                else
                    return false;
            }
            else
            {
                sourcepath = Application.ExecutablePath;
                if (sourcepath != Dest)
                {
                    try
                    {
                        File.Copy(sourcepath, Dest, true);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);

                        return false;
                    }
                }

            }
            return true;
        }

        /// <summary>
        /// A missing source returns true, so nothing to copy counts as success. An overwritten
        /// destination gets its own earlier attributes back. A new destination receives the
        /// source's attributes.
        /// </summary>
        public static Boolean CopyFile(String Source, String Dest)
        {
            if (!File.Exists(Source))
                return true;

            if (File.Exists(Dest))
            {

                try
                {
                    FileAttributes attr = File.GetAttributes(Dest);
                    // File.Copy with overwrite fails on a read-only destination, so its attributes
                    // are reset before the copy.
                    File.SetAttributes(Dest, FileAttributes.Normal);
                    FileStream fs = new FileStream(Dest, FileMode.OpenOrCreate, FileAccess.Write);
                    fs.SetLength(0);
                    fs.Close();
                    File.Copy(Source, Dest, true);
                    File.SetAttributes(Dest, attr);
                }

                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }

                return true;
            }

            else
            {

                if (CreateFile(Dest))
                {
                    try
                    {
                        FileAttributes attr = File.GetAttributes(Source);
                        File.Copy(Source, Dest, true);
                        File.SetAttributes(Dest, attr);
                    }

                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return false;
                    }

                    return true;

                }

                else
                    return false;
            }

        }

        /// <summary>
        /// Works like CopyFile but then deletes the source, making it a move. It returns
        /// DeleteFile's result, so a failed delete yields false even though Dest already holds the
        /// copy.
        /// </summary>
        public static Boolean CopyCloseFile(String Source, String Dest)
        {
            if (!File.Exists(Source))
                return true;

            if (File.Exists(Dest))
            {

                try
                {
                    FileAttributes attr = File.GetAttributes(Dest);
                    File.SetAttributes(Dest, FileAttributes.Normal);
                    FileStream fs = new FileStream(Dest, FileMode.OpenOrCreate, FileAccess.Write);
                    fs.SetLength(0);
                    fs.Close();
                    File.Copy(Source, Dest, true);
                    File.SetAttributes(Dest, attr);
                }

                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }

                return DeleteFile(Source);
            }

            else
            {

                if (CreateFile(Dest))
                {
                    try
                    {
                        FileAttributes attr = File.GetAttributes(Source);
                        File.Copy(Source, Dest, true);
                        File.SetAttributes(Dest, attr);
                    }

                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return false;
                    }

                    return DeleteFile(Source);

                }

                else
                    return false;
            }

        }

        /// <summary>
        /// Walks the tree depth-first. A folder's files are listed before its subfolders, and each
        /// subfolder is added just before its own contents. Either list may be null to skip
        /// collecting that kind, and recursion continues either way. Errors from unreadable folders
        /// are not caught.
        /// </summary>
        public static void getAllFiles(string path, List<string> files, List<string> directory)
        {
            DirectoryInfo folder = new DirectoryInfo(path);

            foreach (FileInfo file in folder.GetFiles("*"))
            {
                if (files != null)
                    files.Add(file.FullName);
            }

            foreach (DirectoryInfo folders in folder.GetDirectories("*"))
            {
                if (directory != null)
                    directory.Add(folders.FullName);

                getAllFiles(folders.FullName, files, directory);
            }
        }

        /// <summary>
        /// BhFile.Regenerate is called statically with the big file path, so the hides below go
        /// into a freshly rebuilt file.
        /// </summary>
        public static void rebuildBh(string FIFA12GamePath, string bhPathName, string bigPathName, List<string> files)
        {
            BhFile BH = new BhFile(bhPathName);
         
            BhFile.Regenerate(bigPathName, true);

            //reload rebuilded bh file to hide files
            BH = new BhFile(bhPathName);

            foreach (string file in files)
            {
                // Removes the game path plus one separator. For example, game path "D:\G" and file
                // "D:\G\data\a.dds" give "data/a.dds". Every file must lie under the game path,
                // because a shorter string makes Substring throw.
                String hidepath = file.Substring(FIFA12GamePath.Length + 1, file.Length - FIFA12GamePath.Length - 1).Replace("\\", "/");
                hidepath = hidepath.ToLower();

                BH.Hide(hidepath);
            }

            // Changes are written once, after every path has been hidden.
            BH.Save();
        }

        /// <summary>
        /// Same path mapping as rebuildBh, but it hides into the existing file without regenerating
        /// it. It prints each path for which Hide returns true.
        /// </summary>
        public static void rebuildBhEx(string FIFAGamePath, string bhPathName, List<string> files)
        {
            BhFile BH = new BhFile(bhPathName);


            foreach (string file in files)
            {
                String hidepath = file.Substring(FIFAGamePath.Length + 1, file.Length - FIFAGamePath.Length - 1).Replace("\\", "/");
                hidepath = hidepath.ToLower();

                if (BH.Hide(hidepath))
                {
                    Console.WriteLine("hidepath:{0}\n", hidepath);
                }

            }

            BH.Save();
        }
    }
}
