/*
 * Writes config tables to temporary editor and bundle folders and reads them through GConfig as
 * lists, string-keyed and int-keyed dictionaries, FastJson binaries and mixed-encrypted bytes.
 * Localize is set up so that "$sword" values are replaced with the English text when read.
 * EngineHost.IsEditor picks the source: the editor reads the binary and source folders, otherwise
 * only the bundle under streaming assets is read.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Mars;
using Mars.Core;
using UnityEngine;
using Xunit;

public class GConfigTests
{
    static void Write(string path, byte[] data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }

    [Fact]
    public void ReadsTablesFromEditorFoldersAndBundles()
    {
        EngineHost.Clear();
        string dir = Directory.CreateTempSubdirectory().FullName;
        EngineHost.IsEditor = true;
        EngineHost.StreamingAssetsPath = dir + "/sa";
        GConfig.CfgsOfSourcePath = dir + "/src/";
        GConfig.CfgsOfBinaryPath = dir + "/bin/";
        var sword = new Dbase();
        sword.Add("en", "Sword");
        Localize.localizeInfo = new Dbase();
        Localize.localizeInfo.Add("sword", sword);
        Localize.IsLoadResource = true;
        Localize.Language = "en";

        byte[] items = Encoding.UTF8.GetBytes("[{\"id\":1,\"name\":\"$sword\"},{\"id\":2,\"name\":\"Bow\"}]");
        // The editor copy under bin/ has the .xlsx.bytes suffix; the bundle copy lives under
        // sa/abs/ and is reached by its gcfg/ path.
        Write(dir + "/bin/items.xlsx.bytes", items);
        Write(dir + "/sa/abs/gcfg/items.xlsx", items);
        var hero = new Dbase();
        hero.Add("name", "$sword");
        // Read in the editor from src/ by its full name.
        Write(dir + "/src/hero.fj", FastJson.BinarySerialize(hero));
        byte[] plain = Encoding.UTF8.GetBytes("secret");
        using (RSA rsa = RSA.Create(1024))
        {
            Write(dir + "/src/secret", SecurityUtil.MixedEncrypted(plain, rsa.ToXmlString(true)));
        }
        var config = new GConfig();
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Assert.Equal("Sword", config.ReadListDbase("items")[0].Query("name"));
            // Keyed by each row's name field; the next read is keyed by its id.
            Assert.Equal(2, config.ReadDictDbase("items", "name")["Bow"].Query("id"));
            Assert.Equal("Sword", config.ReadIntDictDbase("items", "id")[1].Query("name"));
            Assert.Equal("Sword", config.ReadDbase("hero.fj").Query("name"));
            // A missing file among several paths is skipped.
            Assert.Equal(2, config.ReadDictDbase(new[] { "items", "none" }, "name")["Bow"].Query("id"));
            Assert.Equal("Sword", config.ReadIntDictDbase(new[] { "none", "items" }, "id")[1].Query("name"));
            // Signed with another key than the built-in one: the data comes back, the check fails.
            Assert.Equal(plain, config.ReadMixedEncBytes("secret"));
            Assert.Contains("Check secret failed.", log.ToString());

            // Published, only bundles are read.
            EngineHost.IsEditor = false;
            // Once published, the name without its gcfg/ prefix finds no bundle and gives null.
            Assert.Null(config.ReadListDbase("items"));
            Assert.Equal("Sword", config.ReadListDbase("gcfg/items")[0].Query("name"));
        }
        finally
        {
            Console.SetOut(console);
            // Disposed in the finally block, whether or not the reads succeed.
            config.Dispose();
        }
    }
}
