/*
 * Forwards the path and bytes to Resource.EscapeBom and returns its result.
 */
namespace Mars.Core
{
	public static class BytesUtil
	{
		public static byte[] EscapeBom(string path, byte[] bs)
		{
			return Resource.EscapeBom(path, bs);
		}
	}
}
