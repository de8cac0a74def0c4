/*
 * Tests RandomEx: equal seeds replay the same sequence, and each ranged or weighted pick stays in
 * its bounds over 300 draws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mars.Core;
using Xunit;

public class RandomExTests
{
    [Fact]
    public void SameSeed_GivesSameSequence()
    {
        var a = new RandomEx(12345L);
        var b = new RandomEx(12345L);
        var c = new RandomEx(54321L);
        var sa = Enumerable.Range(0, 20).Select(i => a.Next(1000)).ToArray();
        Assert.Equal(sa, Enumerable.Range(0, 20).Select(i => b.Next(1000)).ToArray());
        Assert.NotEqual(sa, Enumerable.Range(0, 20).Select(i => c.Next(1000)).ToArray());

        // A 48-bit linear congruential generator, as java.util.Random: Random(42).nextInt() is
        // -1170105035, and Next() gives its absolute value.
        Assert.Equal(1170105035, new RandomEx(42L).Next());
    }

    [Fact]
    public void Ranges_Hold()
    {
        var r = new RandomEx(7);
        var closed = new HashSet<int>();
        var fractional = new HashSet<int>();
        for (int i = 0; i < 300; i++)
        {
            Assert.InRange(r.Next(), 0, int.MaxValue);
            // Next(10, 5) takes the upper bound first and excludes it, giving 5 through 9.
            Assert.InRange(r.Next(10, 5), 5, 9);
            // Select(3, 4) includes both ends, and the set check below shows both come up.
            closed.Add(r.Select(3, 4));
            int even = r.NextEven(1, 6);
            Assert.True(even % 2 == 0 && even >= 2 && even < 6);
            int odd = r.NextOdd(2, 7);
            Assert.True(odd % 2 == 1 && odd >= 3 && odd < 7);
            // Only index 1 has a positive weight, so zero and negative weights are never chosen;
            // when every weight is zero or negative, the result is -1.
            Assert.Equal(1, r.Select(new[] { 0, 5, -1 }));
            fractional.Add(r.Select(new[] { 0.3, -1, 0.2 }));
            Assert.Equal(5, r.SelectNFromM(8, 5).Distinct().Count(x => x >= 0 && x < 8));
        }
        Assert.Equal(new HashSet<int> { 3, 4 }, closed);
        Assert.Equal(new HashSet<int> { 0, 2 }, fractional);
        Assert.Equal(-1, r.Select(new[] { 0, -2 }));
        // Assert.Throws matches the exact type, so these calls throw plain Exception and
        // ArgumentException.
        Assert.Throws<Exception>(() => r.NextEven(3, 3));
        Assert.Throws<ArgumentException>(() => r.SelectNFromM(2, 3));
    }
}
