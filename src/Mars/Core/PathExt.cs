/*
 * Static helpers that put paths in forward-slash form, which the packages use both for lookups and
 * for the names they return.
 */
using System;
using System.IO;

namespace Mars.Core
{
	/// <summary>
	/// 对Path类做了标准化的工具类
	/// </summary>
	public class PathExt
	{
		/// <summary>
		/// 检查并标准化Windows风格的文件路径名
		/// </summary>
		/// <param name="name">路径名</param>
		/// <returns></returns>
		public static string CheckAndNormalizeName(string name)
		{
			if (null == name) {
				return null;
			}

			// Null stays null and blank becomes empty; otherwise the name is trimmed, backslashes
			// become slashes and one trailing slash is dropped, so " a\b\ " gives "a/b" while
			// "a//" gives "a/".
			if (string.IsNullOrEmpty(name = name.Trim())) {
				return string.Empty;
			}

			name = name.Replace('\\', '/');

			if (name[name.Length - 1] == '/') {
				name = name.Substring(0, name.Length - 1);
			}

			return name;
		}

		/// <summary>
		/// 获取文件的目录名
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static string GetDirectoryName(string name)
		{
			string dir = Path.GetDirectoryName(name);
			// On systems whose separator is already '/', no conversion is needed.
			if (Path.DirectorySeparatorChar == '/') {
				return dir;
			}

			return dir == null ? null : dir.Replace('\\', '/');
		}

		/// <summary>
		/// 根据systempath的风格进行转换
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string ToUnixPath(string path)
		{
			if (Path.DirectorySeparatorChar == '/') {
				return path;
			}

			return path.Replace('\\', '/');
		}

	}
}
