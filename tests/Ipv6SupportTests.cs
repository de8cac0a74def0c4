using System.Net;
using System.Net.Sockets;
using Xunit;

public class Ipv6SupportTests
{
    [Fact]
    public void AddressFamilyAndUrls()
    {
        IPAddress address;
        AddressFamily family;
        Assert.True(Ipv6Support.TryParse("127.0.0.1", 80, out address, out family));
        Assert.Equal(IPAddress.Loopback, address);
        Assert.Equal(AddressFamily.InterNetwork, family);
        Assert.True(Ipv6Support.TryParse("2001:db8::1", 80, out address, out family));
        Assert.Equal(AddressFamily.InterNetworkV6, address.AddressFamily);
        Assert.Equal(AddressFamily.InterNetwork, family);
        Assert.False(Ipv6Support.TryParse("example.com", 80, out address, out family));

        Assert.Equal("http://h:8080/a/b", Ipv6Support.GetHttpUrl("h:8080", "a/b"));
        Assert.Null(Ipv6Support.FinalUrl(null));
        Assert.Equal("http://x/p", Ipv6Support.FinalUrl("  http://x/p \n"));
    }
}
