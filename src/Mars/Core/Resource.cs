/*
 * Routes all resource access through five mount slots, each holding one package: a folder, a zip
 * or the embedded assemblies. Reads and existence tests walk the slots from ONE to FIVE and stop
 * at the first package that answers, so an earlier slot overrides later ones for the same path.
 * Listings instead merge the answers from every slot without duplicates. Mounting into an occupied
 * slot throws, so a slot must be unmounted before it is reused. All state lives in the static slot
 * array.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using SevenZip;

namespace Mars.Core
{
	/// <summary>
	/// 资源管理
	/// 本类对各种数据源(网络和本地)的资源、代码、数据、excel、配置等各种文件进行统一读取管理
	/// 方便其他逻辑层更新数据文件或配置文件，而不导致整个游戏结构重组的成本
	/// 
	/// 挂载点开放5个，可以根据功能随意自由组合，位置比较靠前的优先级较高
	/// </summary>
	public class Resource
	{
		/// <summary>
		/// The enum value is the slot index and also its priority: ONE is consulted first.
		/// </summary>
		public enum MountPoint
		{
			ONE,
			TWO,
			THREE,
			FOUR,
			FIVE,
		}

		public const int MAX_MOUNT_POINT = 5;
		private static IPackage[] mountPoints = new IPackage[MAX_MOUNT_POINT];


		private static IPackage GetPackage(MountPoint id)
		{
			// Rejects ids outside 0..4, such as an out-of-range integer cast to MountPoint.
			AssertX.CheckCondition(id >= 0 && (int)id <= MAX_MOUNT_POINT - 1);
			return mountPoints[(int)id];
		}


		/// <summary>
		/// 挂载一个本地文件夹
		/// </summary>
		/// <param name="id"></param>
		/// <param name="path"></param>
		public static void MountLocal(MountPoint id, string path)
		{
			IPackage package = GetPackage(id);
			if (null != package) {
				throw new Exception(string.Format("节点{0}已经被挂载了", id));
			}

			path = PathExt.CheckAndNormalizeName(path);

			mountPoints[(int)id] = new LocalPackage(path);
		}

		/// <summary>
		/// 挂载一个zip文件
		/// </summary>
		/// <param name="id"></param>
		/// <param name="path"></param>
		public static void MountZip(MountPoint id, string path, string root = null)
		{
			// The file is checked before the slot, so a missing file throws even when the slot is
			// taken.
			if (!File.Exists(path)) {
				throw new Exception(string.Format("file:{0} is not existed.", path));
			}

			IPackage package = GetPackage(id);
			if (null != package) {
				throw new Exception(string.Format("节点{0}已经被挂载了", id));
			}

			mountPoints[(int)id] = new ZipPackage(path, root);
		}

		/// <summary>
		/// 挂载内嵌Assemble资源
		/// </summary>
		/// <param name="id"></param>
		public static void MountEmbed(MountPoint id)
		{
			IPackage package = GetPackage(id);
			if (null != package) {
				throw new Exception(string.Format("节点{0}已经被挂载了", id));
			}
			mountPoints[(int)id] = EmbededPackage.Instance;
		}

		/// <summary>
		/// 卸载一个挂载点
		/// </summary>
		/// <param name="id"></param>
		public static void Unmount(MountPoint id)
		{
			AssertX.CheckCondition(id >= 0 && (int)id <= MAX_MOUNT_POINT - 1);
			int index = (int)id;
			if (null != mountPoints[index]) {
				// The package is disposed before the slot is cleared, and the slot can then be
				// mounted again.
				mountPoints[index].Dispose();
				mountPoints[index] = null;
			}
		}

		/// <summary>
		/// 获取一个文件夹下的一批文件
		/// </summary>
		/// <param name="path">完全限定名</param>
		/// <param name="option"></param>
		/// <returns></returns>
		public static List<string> GetFiles(string path, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			List<string> result = null;
			for (int i = 0; i < mountPoints.Length; ++i) {
				IPackage pk = mountPoints[i];
				if (null == pk) {
					continue;
				}

				List<string> files = pk.GetFiles(path, option);
				if (null == files) {
					continue;
				}

				// The first non-null list becomes the result, and later lists are appended to it
				// in place, skipping entries already present; the result is null only when no slot
				// has the folder.
				if (null == result) {
					result = files;
				} else {
					for (int t = 0; t < files.Count; ++t) {
						if (!result.Contains(files[t])) {
							result.Add(files[t]);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// 获取一个文件夹下的一批文件
		/// </summary>
		/// <param name="path"></param>
		/// <param name="option"></param>
		/// <returns></returns>
		public static List<string> GetFiles(string path, string pattern, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			List<string> result = null;
			for (int i = 0; i < mountPoints.Length; ++i) {
				IPackage pk = mountPoints[i];
				if (null == pk) {
					continue;
				}

				List<string> files = pk.GetFiles(path, pattern, option);
				if (null == files) {
					continue;
				}

				if (null == result) {
					result = files;
				} else {
					for (int t = 0; t < files.Count; ++t) {
						if (!result.Contains(files[t])) {
							result.Add(files[t]);
						}
					}
				}
			}

			return result;
		}

		public static byte[] ReadFile(string path)
		{
			for (int i = 0; i < mountPoints.Length; ++i) {
				IPackage pk = mountPoints[i];
				if (null == pk) {
					continue;
				}

				// The first non-null content wins, and a UTF-8 byte order mark is stripped before
				// it is returned.
				byte[] buf = pk.ReadFile(path);
				if (null != buf) {
					return EscapeBom(path, buf);
				}
			}

			return null;
		}

		public static string ReadText(string path)
		{
			return ReadText(path, Encoding.UTF8);
		}

		public static string ReadText(string path, Encoding charset)
		{
			byte[] data = ReadFile(path);
			// Null when no slot holds the file; ReadFile has already removed any BOM, so the text
			// does not start with U+FEFF.
			return data == null ? null : charset.GetString(data);
		}

		public static bool ExistFile(string path)
		{
			// True as soon as any slot has the file; later slots are not asked.
			for (int i = 0; i < mountPoints.Length; ++i) {
				IPackage pk = mountPoints[i];
				if (null != pk && pk.ExistFile(path)) {
					return true;
				}
			}

			return false;
		}

		public static List<string> GetDirs(string path, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			List<string> result = null;
			for (int i = 0; i < mountPoints.Length; ++i) {
				IPackage pk = mountPoints[i];
				if (null == pk) {
					continue;
				}

				List<string> dirs = pk.GetDirs(path, option);
				if (null == dirs) {
					continue;
				}

				// Merged as in GetFiles: folders from every slot are added to the first list in
				// place.
				if (null == result) {
					result = dirs;
				} else {
					for (int t = 0; t < dirs.Count; ++t) {
						if (!result.Contains(dirs[t])) {
							result.Add(dirs[t]);
						}
					}
				}
			}

			return result;
		}

		public static List<string> GetDirs(string path, string pattern, SearchOption option = SearchOption.TopDirectoryOnly)
		{
			List<string> result = null;
			for (int i = 0; i < mountPoints.Length; ++i) {
				IPackage pk = mountPoints[i];
				if (null == pk) {
					continue;
				}

				List<string> dirs = pk.GetDirs(path, pattern, option);
				if (null == dirs) {
					continue;
				}

				if (null == result) {
					result = dirs;
				} else {
					for (int t = 0; t < dirs.Count; ++t) {
						if (!result.Contains(dirs[t])) {
							result.Add(dirs[t]);
						}
					}
				}
			}

			return result;
		}

		public static bool ExistDir(string path)
		{
			for (int i = 0; i < mountPoints.Length; ++i) {
				IPackage pk = mountPoints[i];
				if (null != pk && pk.ExistDir(path)) {
					return true;
				}
			}

			return false;
		}

		public static byte[] EscapeBom(string path, byte[] bs)
		{
			// Removes a leading EF BB BF byte order mark and logs the path; any other content,
			// including null, is returned unchanged.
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
