using System;

namespace Mars.Core
{
	public static class BytesUtil
	{
		public static byte[] EscapeBom(string path, byte[] bs)
		{
			// For example, EF BB BF 41 42 gives 41 42. A file holding only the three BOM bytes
			// gives an empty array, not null.
			if (bs != null && bs.Length >= 3 && bs[0] == 0xEF && bs[1] == 0xBB && bs[2] == 0xBF) {
				byte[] data = new byte[bs.Length - 3];
				Buffer.BlockCopy(bs, 3, data, 0, bs.Length - 3);
				LogMgr.Instance.Info("\u001b[31m{0} 存在BOM头.\u001b[2;37;0m", path);
				return data;
			}
			return bs;
		}
	}
}
