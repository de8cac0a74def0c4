/*
 * The contract each resource source implements so that Resource can ask mounted sources in turn.
 * Null from ReadFile or a listing, false from an existence test, or -1 as a length means this
 * source lacks the path.
 */
using System.Collections.Generic;
using System.IO;
using SevenZip;

namespace Mars.Core
{
	/// <summary>
	/// 一个资源包
	/// </summary>
	public interface IPackage
	{
		void Dispose();

		string GetPath(string path);

		byte[] ReadFile(string path);

		bool ExistFile(string path);

		int GetFileLength(string path);

		List<string> GetFiles(string path, SearchOption option = SearchOption.TopDirectoryOnly);

		List<string> GetFiles(string path, string pattern, SearchOption option = SearchOption.TopDirectoryOnly);

		List<string> GetDirs(string path, SearchOption option = SearchOption.TopDirectoryOnly);

		List<string> GetDirs(string path, string pattern, SearchOption option = SearchOption.TopDirectoryOnly);

		bool ExistDir(string path);

	}

}
