using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

/// <summary>
/// Read-only view of a zip archive such as the Android APK. Entries are named by their full path
/// inside the archive, for example "assets/cfg0/a.json".
/// </summary>
public class RoZipFS
{
    private ZipArchive zip;

    private RoZipFS(ZipArchive zip)
    {
        this.zip = zip;
    }

    public static RoZipFS Create(string zipPath)
    {
        return new RoZipFS(ZipFile.OpenRead(zipPath));
    }

    public bool ExistFile(string entry)
    {
        return zip.GetEntry(entry) != null;
    }

    /// <summary>
    /// The full names of all entries; folders, where the archive holds them, end with '/'.
    /// </summary>
    public IEnumerable<string> GetEntries()
    {
        foreach (ZipArchiveEntry e in zip.Entries)
        {
            yield return e.FullName;
        }
    }

    /// <summary>
    /// -1 when the archive has no such entry.
    /// </summary>
    public int GetFileLength(string entry)
    {
        ZipArchiveEntry e = zip.GetEntry(entry);
        return e == null ? -1 : (int)e.Length;
    }

    public void Dispose()
    {
        zip.Dispose();
    }

    /// <summary>
    /// Null when the archive has no such entry.
    /// </summary>
    public byte[] ReadFile(string entry)
    {
        ZipArchiveEntry e = zip.GetEntry(entry);
        if (e == null)
        {
            return null;
        }
        using (Stream input = e.Open())
        using (MemoryStream output = new MemoryStream())
        {
            input.CopyTo(output);
            return output.ToArray();
        }
    }
}
