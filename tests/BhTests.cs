/*
 * Checks both .bh rebuilders against a three-entry archive written by hand. rebuildBh starts each
 * time from the .big, so only the latest hidden names are missing, while rebuildBhEx edits the .bh
 * as it stands, so hidden names add up. Names match ignoring case and slash direction, and Entries
 * checks that the result holds only the header and index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DRALAVEL;
using Xunit;

public class BhTests : TempFolder
{
    string game => dir;

    public BhTests()
    {
        // A BIG archive written by hand: signature, total size (little-endian), count and header
        // size (big-endian), then start, size (big-endian) and name of each entry, then the data.
        string[] names = { "readme.txt", "Data/Players.txt", "data/kits.txt" };
        var index = new MemoryStream();
        var w = new BinaryWriter(index);
        // Data starts after 16 header bytes and 9 + name length per entry: 16 + 27 + 10 + 16 + 13
        // = 82, so readme.txt starts at 82, Data/Players.txt at 92 and data/kits.txt at 108.
        int start = 16 + names.Sum(n => 9 + n.Length);
        foreach (string name in names)
        {
            w.Write(BigEndian(start));
            w.Write(BigEndian(name.Length));
            w.Write(Encoding.ASCII.GetBytes(name + "\0"));
            start += name.Length;
        }
        using (var big = new BinaryWriter(File.Create(Big)))
        {
            big.Write(Encoding.ASCII.GetBytes("BIGF"));
            // After the loop start is 121, the length of the whole archive.
            big.Write(start);
            big.Write(BigEndian(names.Length));
            big.Write(BigEndian(16 + (int)index.Length));
            big.Write(index.ToArray());
            big.Write(Encoding.ASCII.GetBytes(string.Concat(names)));
        }
    }

    string Big => Path.Combine(game, "data0.big");
    string Bh => Path.Combine(game, "data0.bh");

    /// <summary>
    /// Reverses the bytes; it undoes itself, so it serves both writing and reading.
    /// </summary>
    static int BigEndian(int v) => BitConverter.ToInt32(BitConverter.GetBytes(v).Reverse().ToArray(), 0);

    // Reads the .bh by hand and checks its count and header size against its entries.
    List<string> Entries()
    {
        var entries = new List<string>();
        using (var r = new BinaryReader(File.OpenRead(Bh)))
        {
            Assert.Equal("BIGF", Encoding.ASCII.GetString(r.ReadBytes(4)));
            r.ReadInt32();
            int count = BigEndian(r.ReadInt32());
            int headerSize = BigEndian(r.ReadInt32());
            for (int i = 0; i < count; i++)
            {
                int start = BigEndian(r.ReadInt32()), size = BigEndian(r.ReadInt32());
                var name = new StringBuilder();
                for (char c; (c = r.ReadChar()) != '\0';)
                    name.Append(c);
                entries.Add(start + " " + size + " " + name);
            }
            Assert.Equal(headerSize, r.BaseStream.Position);
            // Nothing may follow the index: the .bh carries no file data.
            Assert.Equal(r.BaseStream.Length, r.BaseStream.Position);
        }
        return entries;
    }

    [Fact]
    public void RebuildBhHidesTheGivenFilesInAFreshIndex()
    {
        File.Copy(Big, Bh);

        FIFA_HA.rebuildBh(game, Bh, Big, new List<string> { game + "\\data\\players.txt" });
        Assert.Equal(new[] { "82 10 readme.txt", "108 13 data/kits.txt" }, Entries());

        // The entry hidden by the first call comes back, since the index is taken from the .big
        // again.
        FIFA_HA.rebuildBh(game, Bh, Big, new List<string> { game + "\\data\\kits.txt" });
        Assert.Equal(new[] { "82 10 readme.txt", "92 16 Data/Players.txt" }, Entries());
    }

    [Fact]
    public void RebuildBhExHidesInTheIndexAsItIs()
    {
        File.Copy(Big, Bh);
        FIFA_HA.rebuildBhEx(game, Bh, new List<string> { game + "\\readme.txt" });
        byte[] before = File.ReadAllBytes(Bh);

        FIFA_HA.rebuildBhEx(game, Bh, new List<string> { game + "\\not\\in\\index.txt" });
        // A name not in the index leaves the file unchanged byte for byte.
        Assert.Equal(before, File.ReadAllBytes(Bh));

        FIFA_HA.rebuildBhEx(game, Bh, new List<string> { game + "\\DATA\\kits.txt" });
        Assert.Equal(new[] { "92 16 Data/Players.txt" }, Entries());
    }
}
