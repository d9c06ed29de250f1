/*
 * Runs real programs from a Unix-like system to check the process helpers. IsProcessRunning finds
 * a running program by full path regardless of case, runprocess reports failure only in FIFA_HA,
 * and runfifafs passes its three arguments with the spaced one intact and fails on a nonzero exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using DRALAVEL;
using FENTETIA;
using Xunit;

public class ProcessTests : TempFolder
{
    static void Chmod(string path) => Process.Start("chmod", "+x " + path).WaitForExit();

    [Fact]
    public void IsProcessRunningFindsAProgramByItsPathInAnyCase()
    {
        string exe = Path.Combine(dir, "fifa.exe");
        // A copy of sleep named fifa.exe gives a process with that path; 30 seconds outlasts the
        // asserts, and finally kills it.
        File.Copy("/bin/sleep", exe);
        Chmod(exe);
        Process started = Process.Start(new ProcessStartInfo(exe, "30") { UseShellExecute = false });
        try
        {
            Assert.Equal(started.Id, FIFA_HA.IsProcessRunning(exe.ToUpper()).Id);
            Assert.Null(FIFA_HA.IsProcessRunning(Path.Combine(dir, "fifa13.exe")));
        }
        finally
        {
            started.Kill();
        }
    }

    [Fact]
    public void RunprocessReportsTheExitCodeOnlyInTheCurrentVersion()
    {
        Assert.True(FIFA_HA.runprocess("/bin/true"));
        Assert.False(FIFA_HA.runprocess("/bin/false"));
        Assert.True(FIFA12_HA.runprocess("/bin/false"));
    }

    [Fact]
    public void RunfifafsQuotesOnlyTheSecondArgumentAndFailsOnAnExitCode()
    {
        string tool = Path.Combine(dir, "fifafs");
        // The script writes each argument it gets on its own line to its own path plus .args.
        File.WriteAllText(tool, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$0.args\"\n");
        Chmod(tool);

        foreach (Func<string, string, string, string, bool> runfifafs in new Func<string, string, string, string, bool>[] { FIFA_HA.runfifafs, FIFA12_HA.runfifafs })
        {
            Assert.True(runfifafs(tool, "-x", "C:\\a b\\data", "-y"));
            Assert.Equal(new[] { "-x", "C:\\a b\\data", "-y" }, File.ReadAllLines(tool + ".args"));
            Assert.False(runfifafs("/bin/false", "-x", "a", "-y"));
        }
    }
}
