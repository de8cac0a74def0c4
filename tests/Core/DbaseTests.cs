/*
 * Tests Dbase, a string-keyed table of values. Contents round-trip through JSON text with numeric
 * types kept. Other tests cover the params constructor, shallow and deep copies, replacing
 * contents from JSON, and reading property-file and HTTP-parameter text into tables. Keys can be
 * made case-insensitive.
 */
using System.Collections;
using System.Collections.Generic;
using Mars.Core;
using Xunit;

public class DbaseTests
{
    [Fact]
    public void JsonTextRoundTripsNestedTablesArraysAndNumbers()
    {
        // Arguments alternate key and value; 5000000000 needs a long, and nested tables, arrays
        // and null are included.
        var db = new Dbase("name", "hero", "level", 12, "big", 5000000000L, "rate", 1.5,
            "tags", new object[] { "a", 1 }, "child", new Dbase("x", 1), "none", null);

        // The restored values keep their types: 12 is an int, the big number a long, 1.5 a double
        // and the array an object[].
        Dbase back = Dbase.RestoreJson(Dbase.SaveJson(db));

        Assert.Equal("hero", back["name"]);
        Assert.Equal(12, back["level"]);
        Assert.Equal(5000000000L, back["big"]);
        Assert.Equal(1.5, back["rate"]);
        Assert.Equal(new object[] { "a", 1 }, back["tags"]);
        Assert.Equal(1, Assert.IsType<Dbase>(back["child"])["x"]);
        Assert.True(back.ContainsKey("none"));
        Assert.Null(back["none"]);
        Assert.Equal(db.ToString(), back.ToString());
    }

    [Fact]
    public void ParamsConstructorSkipsNonStringKeysAndTrailingArgument()
    {
        // The pair keyed by 1 is skipped, and the trailing "odd" has no value, so only k remains.
        var db = new Dbase(1, "a", "k", "v", "odd");

        Assert.Single(db);
        Assert.Equal("v", db["k"]);
        // The Dbase indexer returns null for a missing key, but through IDictionary it throws.
        Assert.Null(db["missing"]);
        Assert.Throws<KeyNotFoundException>(() => ((IDictionary)db)["missing"]);
    }

    [Fact]
    public void CopyMergesSharedValuesAndDeepCopyRebuildsNestedTables()
    {
        var child = new Dbase("x", 1);
        var src = new Dbase("child", child, "n", 2);
        var shallow = new Dbase("n", 1, "keep", true);
        var deep = new Dbase();

        // CopyDbase overwrites n and keeps keep but shares the child table, so the later change to
        // x shows in shallow and not in deep.
        shallow.CopyDbase(src);
        deep.DeepCopyDbase(src);
        child["x"] = 9;

        Assert.Equal(2, shallow["n"]);
        Assert.Equal(true, shallow["keep"]);
        Assert.Equal(9, ((Dbase)shallow["child"])["x"]);
        Assert.Equal(1, ((Dbase)deep["child"])["x"]);

        var imported = new Dbase("old", 1);
        // ImportJson replaces the whole contents, dropping old.
        imported.ImportJson("{\"new\":2}");
        Assert.False(imported.ContainsKey("old"));
        Assert.Equal(2, imported["new"]);
    }

    [Fact]
    public void RestorePropertiesParsesEachValueAsJson()
    {
        Dbase db = Dbase.RestoreProperties("# comment\n\n a = 1\nb:\"s\"\nc [1,2]\nd={\"x\":true}\ne=\"\\u0041\"\nf\\");

        Assert.Equal(1, db["a"]);
        Assert.Equal("s", db["b"]);
        Assert.Equal(new object[] { 1, 2 }, db["c"]);
        Assert.Equal(true, Assert.IsType<Dbase>(db["d"])["x"]);
        Assert.Equal("A", db["e"]);
        Assert.True(db.ContainsKey("f\\"));
        Assert.Equal(6, db.Count);
    }

    [Fact]
    public void KeysIgnoreCaseOnlyWhenAsked()
    {
        // The bool sets case-insensitive keys; in loose the second Add replaces the first instead
        // of throwing.
        var exact = new Dbase(false) { { "Key", 1 }, { "key", 2 } };
        var loose = new Dbase(true) { { "Key", 1 }, { "key", 2 } };

        Assert.Equal(2, exact.Count);
        Assert.Equal(2, loose["KEY"]);
        Assert.Single(loose);
    }

    [Fact]
    public void RestoreHttpParamSplitsOnFirstEqualsAndDropsBarePieces()
    {
        // Pairs split on '&' and each splits at its first '=', so "1=2" stays in the value; "bare"
        // has no '=' and is dropped, and the later a wins.
        Dbase db = Dbase.RestoreHttpParam("a={\"x\":\"1=2\"}&bare&b={}&a={\"y\":3}");

        Assert.Equal(2, db.Count);
        Assert.Equal(3, ((Dbase)db["a"])["y"]);
        Assert.Empty((Dbase)db["b"]);
        Assert.Empty(Dbase.RestoreHttpParam(null));
    }
}
