/*
 * Works out a server's address family and normalises URLs. GetIPv6 tags a host with "&&ipv4",
 * getIPType splits that tag off, and TryParse parses the resulting host.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

public static class Ipv6Support {
	
	// "10.17.2.227&&ipv4"
	// "2001:0db8:01a3:0000:0000:8a2e:0370:7334"
	static public string GetIPv6(string mHost, int mPort) {
		return mHost + "&&ipv4";
	}
	
	/// <summary>
	/// Only a tag of "ipv6" replaces the host and switches to InterNetworkV6. Any other tag, or an
	/// exception, keeps the input host and InterNetwork.
	/// </summary>
	static void getIPType(string serverIp,int serverPorts, out string newServerIp, out AddressFamily mIPType)
	{
		mIPType = AddressFamily.InterNetwork;
		newServerIp = serverIp;
		try {
			string mIPv6 = GetIPv6(serverIp, serverPorts);
			if(!string.IsNullOrEmpty(mIPv6)){
                string[] m_StrTemp = Regex.Split(mIPv6, "&&");
                if(m_StrTemp != null && m_StrTemp.Length >= 2){
                    string IPType = m_StrTemp[1];
                    if (IPType == "ipv6")
                    {
                        newServerIp = m_StrTemp[0];
                        mIPType = AddressFamily.InterNetworkV6;
                    }
                }
			}
		} catch (Exception e) {
            Mars.Core.LogMgr.Instance.Exception(e);
		}		
	}
	
	static public bool TryParse(string serverIp, int serverPorts, out IPAddress address, out AddressFamily addressFamily)
    {
        address = null;
        string newServerIp = string.Empty;
        addressFamily = AddressFamily.InterNetwork;
		getIPType(serverIp, serverPorts, out newServerIp, out addressFamily);
		
        if (!string.IsNullOrEmpty(newServerIp))
        {
            serverIp = newServerIp;
        }
        return IPAddress.TryParse(serverIp, out address);
    }

    public static string GetHttpUrl(string host, string path)
    {
        return "http://" + host + "/" + path;
    }

    /// <summary>
    /// Returns null for null and otherwise the URL with surrounding whitespace removed.
    /// </summary>
    public static string FinalUrl(string url) {
		if (url == null)
			return null;

		url = url.Trim ();

		if (!url.StartsWith ("http:") && !url.StartsWith ("https:")) {
			return url;
		}
		
		return url;
	}
}
