/*
 * Checks the file helpers of FIFA_HA and FIFA12_HA in paired runs: writes and creates that make
 * missing folders, deletes that succeed when nothing is there, and copies that keep an existing
 * destination's attributes. It also covers a self copy, a recursive listing and which game
 * executables count as a game folder. Expected results come only from what the code under test
 * leaves on disk and returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRALAVEL;
using FENTETIA;
using Xunit;

// Each job runs through FIFA_HA and FIFA12_HA alike, in a folder of its own, with the paths
// written with backslashes as the code builds them.
public class FileTests : TempFolder
{
    static bool ReadOnly(string path) => File.GetAttributes(path).HasFlag(FileAttributes.ReadOnly);

    /// <summary>
    /// Runs the same check with the current version first; a failing assert in it stops before the
    /// FIFA12_HA run.
    /// </summary>
    static void ForBoth<T>(T current, T fifa12, Action<T> check)
    {
        check(current);
        check(fifa12);
    }

    /// <summary>
    /// A unique path under the test folder that does not exist yet; each check names its files
    /// beneath one so runs never collide.
    /// </summary>
    string Sub() => dir + "\\" + Guid.NewGuid().ToString("N");

    [Fact]
    public void IsPathFilenameValidLooksForTheGameExecutable()
    {
        string fifa12 = Sub(), fifa13 = Sub();
        Directory.CreateDirectory(fifa12);
        Directory.CreateDirectory(fifa13);
        File.WriteAllText(fifa12 + "\\fifa.exe", "");
        File.WriteAllText(fifa13 + "\\fifa13.exe", "");

        Assert.True(FIFA_HA.IsPathFilenameValid(fifa12));
        // FIFA_HA also accepts a folder holding fifa13.exe, while FIFA12_HA accepts only fifa.exe,
        // so the fifa13 folder fails for it below.
        Assert.True(FIFA_HA.IsPathFilenameValid(fifa13));
        // The test folder itself holds neither program and is refused.
        Assert.False(FIFA_HA.IsPathFilenameValid(dir));
        Assert.True(FIFA12_HA.IsPathFilenameValid(fifa12));
        Assert.False(FIFA12_HA.IsPathFilenameValid(fifa13));
    }

    [Fact]
    public void BytetoFileCreatesFoldersAndReplacesAReadOnlyFile()
    {
        ForBoth<Func<byte[], string, bool>>(FIFA_HA.bytetoFile, FIFA12_HA.bytetoFile, bytetoFile =>
        {
            string file = Sub() + "\\a\\b\\data.bin";
            Assert.True(bytetoFile(new byte[] { 1, 2, 3, 4 }, file));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, File.ReadAllBytes(file));

            File.SetAttributes(file, FileAttributes.ReadOnly);
            // Writing over a read-only file must succeed and leave it read-only.
            Assert.True(bytetoFile(new byte[] { 9 }, file));
            Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(file));
            Assert.True(ReadOnly(file));
        });
    }

    [Fact]
    public void CreateDirAndCreateFileMakeTheMissingFolders()
    {
        ForBoth<Func<string, bool>>(FIFA_HA.CreateDir, FIFA12_HA.CreateDir, createDir =>
        {
            string folder = Sub() + "\\x\\y\\z";
            Assert.True(createDir(folder));
            Assert.True(Directory.Exists(folder));
        });
        ForBoth<Func<string, bool>>(FIFA_HA.CreateFile, FIFA12_HA.CreateFile, createFile =>
        {
            string file = Sub() + "\\x\\y\\empty.txt";
            Assert.True(createFile(file));
            // CreateFile leaves an empty file, not just the folders.
            Assert.Equal(0, new FileInfo(file).Length);
        });
    }

    [Fact]
    public void DeleteFileAndDeleteDirRemoveWhatIsThereAndPassWhatIsNot()
    {
        ForBoth<Func<string, bool>>(FIFA_HA.DeleteFile, FIFA12_HA.DeleteFile, deleteFile =>
        {
            string file = Sub() + ".txt";
            File.WriteAllText(file, "x");
            File.SetAttributes(file, FileAttributes.ReadOnly);
            Assert.True(deleteFile(file));
            Assert.False(File.Exists(file));
            // Deleting a file that is already gone still reports success; DeleteDir below is held
            // to the same rule.
            Assert.True(deleteFile(file));
        });
        ForBoth<Func<string, bool, bool>>(FIFA_HA.DeleteDir, FIFA12_HA.DeleteDir, deleteDir =>
        {
            string folder = Sub();
            Directory.CreateDirectory(folder + "\\inner");
            File.WriteAllText(folder + "\\inner\\a.txt", "x");
            // A folder holding a subfolder and a file must be removed whole.
            Assert.True(deleteDir(folder, true));
            Assert.False(Directory.Exists(folder));
            Assert.True(deleteDir(folder, true));
        });
    }

    [Fact]
    public void CopySelfCopiesTheRunningProgram()
    {
        ForBoth<Func<string, bool>>(FIFA_HA.CopySelf, FIFA12_HA.CopySelf, copySelf =>
        {
            string copy = Sub() + "\\bin\\self.exe";
            Assert.True(copySelf(copy));
            Assert.Equal(File.ReadAllBytes(Application.ExecutablePath), File.ReadAllBytes(copy));

            // A folder on the way that is a file can't be made, and nothing is copied.
            string file = Sub() + ".txt";
            File.WriteAllText(file, "");
            Assert.False(copySelf(file + "\\bin\\self.exe"));
        });
    }

    [Fact]
    public void CopyFileAndCopyCloseFileKeepTheDestinationsAttributes()
    {
        // Item2 is whether the source must still exist afterwards: CopyFile leaves it,
        // CopyCloseFile removes it.
        var copies = new[]
        {
            Tuple.Create<Func<string, string, bool>, bool>(FIFA_HA.CopyFile, true),
            Tuple.Create<Func<string, string, bool>, bool>(FIFA12_HA.CopyFile, true),
            Tuple.Create<Func<string, string, bool>, bool>(FIFA_HA.CopyCloseFile, false),
            Tuple.Create<Func<string, string, bool>, bool>(FIFA12_HA.CopyCloseFile, false),
        };
        foreach (var copy in copies)
        {
            string folder = Sub();
            Directory.CreateDirectory(folder);
            // A longer older text, so reading back exactly "mod" shows the destination was cut to
            // the new length.
            File.WriteAllText(folder + "\\old.txt", "an older and longer text");

            // Over an existing destination its own attributes stay; a new one takes the source's.
            foreach (var dest in new[] { Tuple.Create(folder + "\\old.txt", false), Tuple.Create(folder + "\\new\\fresh.txt", true) })
            {
                // A fresh read-only source each time, since CopyCloseFile takes the previous one
                // away.
                string source = Sub() + ".txt";
                File.WriteAllText(source, "mod");
                File.SetAttributes(source, FileAttributes.ReadOnly);
                Assert.True(copy.Item1(source, dest.Item1));
                Assert.Equal("mod", File.ReadAllText(dest.Item1));
                Assert.Equal(dest.Item2, ReadOnly(dest.Item1));
                Assert.Equal(copy.Item2, File.Exists(source));
            }

            // A missing source still returns true and creates no destination.
            Assert.True(copy.Item1(folder + "\\missing.txt", folder + "\\never.txt"));
            Assert.False(File.Exists(folder + "\\never.txt"));
        }
    }

    [Fact]
    public void GetAllFilesListsTheWholeTree()
    {
        Directory.CreateDirectory(Path.Combine(dir, "a", "b"));
        File.WriteAllText(Path.Combine(dir, "top.txt"), "");
        File.WriteAllText(Path.Combine(dir, "a", "b", "deep.txt"), "");

        ForBoth<Action<string, List<string>, List<string>>>(FIFA_HA.getAllFiles, FIFA12_HA.getAllFiles, getAllFiles =>
        {
            var files = new List<string>();
            var folders = new List<string>();
            getAllFiles(dir, files, folders);
            // Paths are compared relative to the folder and sorted, as the listing order is not
            // checked.
            Assert.Equal(new[] { "a/b/deep.txt", "top.txt" }, files.Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f));
            // The folders list gets every subfolder, nested ones too, but not the starting folder.
            Assert.Equal(new[] { "a", "a/b" }, folders.Select(f => f.Substring(dir.Length + 1)).OrderBy(f => f));

            // Cleared so the count below covers only the second call.
            files.Clear();
            // A null folders list is allowed and files are still gathered.
            getAllFiles(dir, files, null);
            Assert.Equal(2, files.Count);
        });
    }
}
