/*
 * Covers the small helpers in Mars.Core: RingBuffer, PathExt name normalising, TypeUtil type
 * lookup by name, and ThreadUtil thread creation.
 */
using System;
using System.Linq;
using System.Threading;
using Mars.Core;
using Xunit;

public class CoreUtilTests
{
    [Fact]
    public void RingBufferWrapsAndGrowsKeepingOrder()
    {
        // Capacity 4: after 3 in and 2 out, 1 byte stays, and adding 3 then 2 more gives 6 bytes,
        // more than the capacity, so it must grow without reordering.
        var ring = new RingBuffer(4);
        var outBuf = new byte[8];

        ring.Write(new byte[] { 1, 2, 3 });
        Assert.Equal(2, ring.Read(outBuf, 0, 2));
        ring.Write(new byte[] { 4, 5, 6 });
        // Writes only the 2 bytes from offset 1, 8 and 9.
        ring.Write(new byte[] { 7, 8, 9 }, 1, 2);
        Assert.Equal(6, ring.Read(outBuf));
        Assert.Equal(new byte[] { 3, 4, 5, 6, 8, 9 }, outBuf.Take(6));
        // Reading an empty buffer returns 0.
        Assert.Equal(0, ring.Read(outBuf));
    }

    [Fact]
    public void PathExtNormalizesNames()
    {
        Assert.Equal("a/b", PathExt.CheckAndNormalizeName(" a\\b\\ "));
        Assert.Equal("a/", PathExt.CheckAndNormalizeName("a//"));
        // Whitespace only gives an empty string, and null stays null.
        Assert.Equal("", PathExt.CheckAndNormalizeName("  "));
        Assert.Null(PathExt.CheckAndNormalizeName(null));
        Assert.Equal("a/b", PathExt.GetDirectoryName("a/b/c.txt"));
        Assert.Equal("x/y", PathExt.ToUnixPath("x/y"));
    }

    [Fact]
    public void TypeUtilFindsLoadedTypesAndThreadUtilMakesNamedThreads()
    {
        Assert.Equal(typeof(Dbase), TypeUtil.GetType("Mars.Core.Dbase"));
        Assert.Equal(typeof(Dbase).Assembly, TypeUtil.GetAssemblyByTypeName("Mars.Core.Dbase"));
        // Unknown and empty names give null, not an exception.
        Assert.Null(TypeUtil.GetType("No.Such.Type"));
        Assert.Null(TypeUtil.GetType(""));
        Assert.Contains(typeof(RingBuffer), TypeUtil.GetNameSpaceTypes("Mars.Core"));

        int ran = 0;
        // The background thread sets 1 and the foreground one adds its start argument 2; each Join
        // ends before the next Start, so the result is 3.
        Thread bg = ThreadUtil.NewBg("bg", () => ran = 1);
        Thread fg = ThreadUtil.New("fg", o => ran += (int)o, ThreadPriority.BelowNormal);
        Assert.True(bg.IsBackground);
        Assert.False(fg.IsBackground);
        Assert.Equal("fg", fg.Name);
        bg.Start(); bg.Join();
        fg.Start(2); fg.Join();
        Assert.Equal(3, ran);
    }
}
