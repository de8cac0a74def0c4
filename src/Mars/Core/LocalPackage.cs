/*
 * Exposes a folder on disk as a package. Every request path is normalized and joined under the
 * root, and listings come back relative to that root in slash form. Missing files give null or -1
 * and missing folders give null, which lets Resource fall through to the next mount point.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Mars.Core
{
	public class LocalPackage : IPackage
	{
		/// <summary>
		/// The normalized root with no trailing slash; when it is empty, paths are used as given,
		/// relative to the working directory.
		/// </summary>
		private string root;

		public LocalPackage(string path)
		{
			root = PathExt.CheckAndNormalizeName(path);
		}

		public void Dispose()
		{
		}

		public string GetPath(string path)
		{
			path = PathExt.CheckAndNormalizeName(path);
			// With root "data", "cfg\a.txt" becomes "data/cfg/a.txt".
			return root.Length > 0 ? root + "/" + path : path;
		}

		public byte[] ReadFile(string fname)
		{
			string path = GetPath(fname);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		public bool ExistFile(string fname)
		{
			return File.Exists(GetPath(fname));
		}

		public int GetFileLength(string fname)
		{
			string path = GetPath(fname);
			if (!File.Exists(path)) {
				return -1;
			}

			FileInfo flInfo = new FileInfo(path);
			return (int)flInfo.Length;
		}

		public List<string> GetFiles(string path, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			return GetFiles(path, "*", option);
		}

		public List<string> GetFiles(string dir, string pattern, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			string path = GetPath(dir);
			if (!Directory.Exists(path)) {
				return null;
			}

			string[] files = Directory.GetFiles(path, pattern, option);
			List<string> result = new List<string>(files.Length);
			foreach (string f in files) {
				// Any path that contains ".svn" anywhere is skipped, including files inside such
				// folders.
				if (f.Contains(".svn")) {
					continue;
				}
				result.Add(PathExt.ToUnixPath(GetRelativePath(f)));
			}

			return result;
		}

		public List<string> GetDirs(string path, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			return GetDirs(path, "*", option);
		}

		public List<string> GetDirs(string dir, string pattern, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			string path = GetPath(dir);
			if (!Directory.Exists(path)) {
				return null;
			}
			string[] dirs = Directory.GetDirectories(path, pattern, option);
			List<string> result = new List<string>(dirs.Length);
			foreach (string d in dirs) {
				if (d.Contains(".svn")) {
					continue;
				}
				result.Add(PathExt.ToUnixPath(GetRelativePath(d)));
			}

			return result;
		}

		public bool ExistDir(string path)
		{
			return Directory.Exists(GetPath(path));
		}

		/// <summary>
		/// Drops the root and the separator after it, so "data/cfg/a.txt" under root "data" becomes
		/// "cfg/a.txt".
		/// </summary>
		private string GetRelativePath(string path)
		{
			if (root.Length > 0) {
				return path.Substring(root.Length + 1);
			}
			return path;
		}

	}
}
