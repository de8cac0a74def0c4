using System.Collections.Generic;
using System.IO;
using System.IO.Enumeration;

namespace Mars.Core
{
	/// <summary>
	/// A package backed by a folder (root) inside a zip file, read through RoZipFS. It answers as
	/// LocalPackage does: null for a missing file or folder, paths relative to root with '/'.
	/// </summary>
	public class ZipPackage : IPackage
	{
		private RoZipFS zip;
		private string prefix;

		public ZipPackage(string zipPath, string root = null)
		{
			zip = RoZipFS.Create(zipPath);
			root = PathExt.CheckAndNormalizeName(root);
			prefix = string.IsNullOrEmpty(root) ? string.Empty : root + "/";
		}

		public void Dispose()
		{
			zip.Dispose();
		}

		public string GetPath(string path)
		{
			return prefix + PathExt.CheckAndNormalizeName(path);
		}

		public byte[] ReadFile(string fname)
		{
			return zip.ReadFile(GetPath(fname));
		}

		public bool ExistFile(string fname)
		{
			return zip.ExistFile(GetPath(fname));
		}

		public int GetFileLength(string fname)
		{
			return zip.GetFileLength(GetPath(fname));
		}

		public List<string> GetFiles(string path, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			return GetFiles(path, "*", option);
		}

		public List<string> GetFiles(string dir, string pattern, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			return List(dir, pattern, option, false);
		}

		public List<string> GetDirs(string path, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			return GetDirs(path, "*", option);
		}

		public List<string> GetDirs(string dir, string pattern, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			return List(dir, pattern, option, true);
		}

		public bool ExistDir(string path)
		{
			string dir = GetDirPrefix(path);
			foreach (string e in zip.GetEntries()) {
				if (e.StartsWith(dir)) {
					return true;
				}
			}
			return false;
		}

		private string GetDirPrefix(string dir)
		{
			string path = GetPath(dir);
			return path.Length == 0 || path.EndsWith("/") ? path : path + "/";
		}

		/// <summary>
		/// Folders need no entries of their own: every folder on an entry's path counts.
		/// </summary>
		private List<string> List(string dir, string pattern, SearchOption option, bool dirs)
		{
			if (!ExistDir(dir)) {
				return null;
			}

			string start = GetDirPrefix(dir);
			List<string> result = new List<string>();
			foreach (string e in zip.GetEntries()) {
				if (!e.StartsWith(start) || e.Contains(".svn")) {
					continue;
				}

				for (int end = start.Length; end <= e.Length; end = e.IndexOf('/', end) + 1) {
					int slash = e.IndexOf('/', end);
					// A name with no '/' after it is a file, the others are folders.
					string name = e.Substring(end, (slash < 0 ? e.Length : slash) - end);
					if (name.Length > 0 && (slash >= 0) == dirs && FileSystemName.MatchesSimpleExpression(pattern, name)) {
						string item = e.Substring(prefix.Length, end - prefix.Length + name.Length);
						if (!result.Contains(item)) {
							result.Add(item);
						}
					}
					if (slash < 0 || option == SearchOption.TopDirectoryOnly) {
						break;
					}
				}
			}

			return result;
		}
	}
}
