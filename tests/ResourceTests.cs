/*
 * Tests the mount-point file system of Resource. A local folder and a folder inside a zip are
 * mounted at ordered points, reads take the first point that has the file, and listings merge all
 * points. Mounting is process-wide, so the test unmounts everything before and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Mars.Core;
using UnityEngine;
using Xunit;

public class ResourceTests
{
    /// <summary>
    /// Calls Unmount for every index below MAX_MOUNT_POINT.
    /// </summary>
    static void UnmountAll()
    {
        for (int i = 0; i < Resource.MAX_MOUNT_POINT; ++i)
        {
            Resource.Unmount((Resource.MountPoint)i);
        }
    }

    [Fact]
    public void SearchesMountPointsInPriorityOrder()
    {
        EngineHost.Clear();
        UnmountAll();
        string dir = Directory.CreateTempSubdirectory().FullName;
        string cwd = Directory.GetCurrentDirectory();
        Directory.CreateDirectory(dir + "/local/cfg/sub");
        // The file is written with a UTF-8 byte order mark, which ReadText leaves out.
        File.WriteAllBytes(dir + "/local/a.txt", Encoding.UTF8.GetBytes("\uFEFFlocal a"));
        File.WriteAllText(dir + "/local/cfg/b.txt", "local b");
        string zipPath = dir + "/pack.zip";
        using (ZipArchive zip = ZipFile.Open(zipPath, ZipArchiveMode.Create))
        {
            foreach (string name in new[] { "data/a.txt", "data/z.txt", "data/cfg/b.txt", "data/cfg/y.txt", "data/cfg/zsub/w.txt", "data/.svn/entries", "other/q.txt" })
            {
                using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
                {
                    w.Write("zip " + Path.GetFileNameWithoutExtension(name));
                }
            }
        }

        try
        {
            Resource.MountLocal(Resource.MountPoint.ONE, dir + "/local/");
            Resource.MountZip(Resource.MountPoint.TWO, zipPath, "data");

            Assert.Equal("local a", Resource.ReadText("a.txt"));
            Assert.Equal("zip z", Resource.ReadText("z.txt"));
            // q.txt sits outside the zip's data folder, so no mount point has it.
            Assert.Null(Resource.ReadFile("q.txt"));
            Assert.True(Resource.ExistDir("cfg/zsub"));
            // b.txt exists in both mounts but is listed once. The list is sorted and holds only
            // files directly in cfg.
            Assert.Equal(new List<string> { "cfg/b.txt", "cfg/y.txt" }, Resource.GetFiles("cfg"));
            Assert.Equal(new List<string> { "cfg/y.txt" }, Resource.GetFiles("cfg", "y*"));
            Assert.Equal(new List<string> { "cfg/sub", "cfg/zsub" }, Resource.GetDirs("cfg"));
            // Folders from both mounts merge, and data/.svn is not listed.
            Assert.Equal(new List<string> { "cfg", "cfg/sub", "cfg/zsub" }, Resource.GetDirs("", SearchOption.AllDirectories));
            Assert.Null(Resource.GetFiles("none"));

            // TWO is already mounted, so mounting over it throws.
            Assert.Throws<Exception>(() => Resource.MountLocal(Resource.MountPoint.TWO, dir));
            Assert.Throws<Exception>(() => Resource.MountZip(Resource.MountPoint.THREE, dir + "/none.zip"));

            // The embedded package serves what a registered assembly holds, and lets the rest fall through.
            Resource.Unmount(Resource.MountPoint.ONE);
            EmbededPackage.Instance.RegisterAssembly("X.", typeof(ResourceTests).Assembly);
            Resource.MountEmbed(Resource.MountPoint.ONE);
            Assert.Equal("embedded", Resource.ReadText("cfg/embedded.txt"));
            Assert.True(Resource.ExistFile("/cfg/embedded.txt"));
            // 8 is the byte length of the text embedded.
            Assert.Equal(8, ((IPackage)EmbededPackage.Instance).GetFileLength("cfg/embedded.txt"));
            Assert.False(((IPackage)EmbededPackage.Instance).ExistFile("a.txt"));
            Assert.Equal("zip a", Resource.ReadText("a.txt"));
            // The listing holds only the zip's files; cfg/embedded.txt does not appear.
            Assert.Equal(new List<string> { "cfg/b.txt", "cfg/y.txt", "cfg/zsub/w.txt" }, Resource.GetFiles("cfg", SearchOption.AllDirectories));

            // An empty root is the working folder.
            Resource.Unmount(Resource.MountPoint.TWO);
            Directory.SetCurrentDirectory(dir + "/local");
            Resource.MountLocal(Resource.MountPoint.TWO, "");
            Assert.Equal("local a", Resource.ReadText("a.txt"));
            // With only the working folder mounted, cfg has just b.txt.
            Assert.Equal(new List<string> { "cfg/b.txt" }, Resource.GetFiles("cfg"));
        }
        finally
        {
            // The working folder is process-wide and is restored here.
            Directory.SetCurrentDirectory(cwd);
            UnmountAll();
        }
    }
}
