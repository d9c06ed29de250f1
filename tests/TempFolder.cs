using System;
using System.IO;

// A fresh folder for each test, removed after it.
public abstract class TempFolder : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "fifa-" + Guid.NewGuid().ToString("N"));

    protected TempFolder() => Directory.CreateDirectory(dir);

    public void Dispose() => Directory.Delete(dir, true);
}
