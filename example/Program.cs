/*
 * Copies every file of a mod folder into the game folder at the same relative path, then rebuilds
 * each top-level .bh beside a .big from the list of copied paths. It refuses first if the folder
 * fails IsPathFilenameValid or its fifa.exe is running, and exits 2 on wrong arguments, 1 on
 * refusal or a failed copy, 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRALAVEL;

namespace Example
{
    /// <summary>
    /// Installs a mod as the installer does: Example &lt;game folder&gt; &lt;mod folder&gt;.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: Example <game folder> <mod folder>");
                return 2;
            }

            // Trailing separators are trimmed so the later game + "\\" joins give a single
            // separator.
            String game = Path.GetFullPath(args[0]).TrimEnd('\\', '/');
            String mod = Path.GetFullPath(args[1]).TrimEnd('\\', '/');

            if (!FIFA_HA.IsPathFilenameValid(game))
            {
                Console.WriteLine("refused: {0} is not a game folder", game);
                return 1;
            }

            if (FIFA_HA.IsProcessRunning(game + "\\fifa.exe") != null)
            {
                Console.WriteLine("refused: the game is running");
                return 1;
            }

            List<string> modFiles = new List<string>();
            FIFA_HA.getAllFiles(mod, modFiles, null);

            List<string> copied = new List<string>();
            foreach (string file in modFiles)
            {
                // Dropping the mod path and its separator leaves the relative part: mod C:\m and
                // file C:\m\data\kits.txt give game + \data\kits.txt.
                String dest = game + "\\" + file.Substring(mod.Length + 1).Replace('/', '\\');
                if (!FIFA_HA.CopyFile(file, dest))
                {
                    Console.WriteLine("could not copy {0}", file);
                    // Stops at the first failure: files copied so far stay and no .bh is rebuilt.
                    return 1;
                }
                Console.WriteLine("copied {0}", dest);
                copied.Add(dest);
            }

            foreach (string big in Directory.GetFiles(game, "*.big"))
            {
                String bh = Path.ChangeExtension(big, ".bh");
                FIFA_HA.rebuildBh(game, bh, big, copied);
                Console.WriteLine("rebuilt {0}", bh);
            }

            return 0;
        }
    }
}
