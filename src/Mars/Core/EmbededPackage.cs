/*
 * Serves files from resources embedded in registered assemblies through the package interface that
 * Resource mounts. RegisterAssembly appends an assembly with a name prefix. Each lookup turns the
 * requested path into a manifest resource name and asks the registered assemblies in registration
 * order, taking the first stream found. The shared Instance is what gets mounted, so assemblies
 * registered on it before or after mounting are all visible through the mount. Existence, length
 * and reading each open the stream and dispose it afterwards.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SevenZip;

namespace Mars.Core
{
    /// <summary>
    /// 内嵌资源
    /// </summary>
    public class EmbededPackage : IPackage
    {
        /// <summary>
        /// Pairs a resource-name prefix with the assembly searched under it.
        /// </summary>
        class Info
        {
            public Info(string root, Assembly dll)
            {
                this.Root = root;
                this.DLL = dll;
            }

            public string Root { get; private set; }
            public Assembly DLL { get; private set; }

            /// <summary>
            /// Slashes and backslashes become dots, one leading separator is dropped, and Root is
            /// prepended as is, so with Root "Game.Res." the path "/cfg/a.txt" becomes
            /// "Game.Res.cfg.a.txt".
            /// </summary>
            public string GetResFullName(string resName)
            {
                char[] rs = new char[resName.Length];
                for (int i = 0; i < resName.Length; i++) {
                    rs[i] = resName[i];
                    if (rs[i] == '/' || rs[i] == '\\') {
                        rs[i] = '.';
                    }
                }

                string result;
                if (rs[0] == '.') {
                    result = new string(rs, 1, rs.Length - 1);
                } else {
                    result = new string(rs);
                }

                return  this.Root + result;
            }
        }

        /// <summary>
        /// Resource.MountEmbed places this shared instance in a slot; its Dispose does nothing, so
        /// unmounting keeps the registered assemblies.
        /// </summary>
        public static EmbededPackage Instance = new EmbededPackage();

        List<Info> infos = new List<Info>();

        public EmbededPackage()
        {
        }

        /// <summary>
        /// Later registrations are searched after earlier ones, so an earlier assembly wins when
        /// two hold the same name.
        /// </summary>
        public void RegisterAssembly(string rootPath, Assembly dll)
        {
            infos.Add(new Info(rootPath, dll));
        }

        /// <summary>
        /// The resource in the first registered assembly that holds it, or null.
        /// </summary>
        Stream Open(string path)
        {
            foreach (Info info in infos) {
                Stream stream = info.DLL.GetManifestResourceStream(info.GetResFullName(path));
                if (stream != null) {
                    return stream;
                }
            }
            return null;
        }

        void IPackage.Dispose()
        {
        }

        string IPackage.GetPath(string path)
        {
            return null;
        }

        bool IPackage.ExistFile(string path)
        {
            using (Stream stream = Open(path)) {
                return stream != null;
            }
        }

        int IPackage.GetFileLength(string path)
        {
            using (Stream stream = Open(path)) {
                // The length is narrowed to int, and -1 marks a missing resource.
                return stream == null ? -1 : (int)stream.Length;
            }
        }

        bool IPackage.ExistDir(string path)
        {
            return false;
        }

        List<string> IPackage.GetDirs(string path, SearchOption option)
        {
            return null;
        }

        List<string> IPackage.GetDirs(string path, string pattern, SearchOption option)
        {
            return null;
        }

        List<string> IPackage.GetFiles(string path, SearchOption option)
        {
            return null;
        }

        List<string> IPackage.GetFiles(string path, string pattern, SearchOption option)
        {
            return null;
        }

        /// <summary>
        /// Null for a file no registered assembly holds, so the next mount point is tried. The
        /// members that list folders report absence: manifest resource names can't answer them.
        /// </summary>
        byte[] IPackage.ReadFile(string path)
        {
            using (Stream stream = Open(path)) {
                if (stream == null) {
                    return null;
                }
                // Copies the whole resource into memory before returning it as an array.
                MemoryStream data = new MemoryStream();
                stream.CopyTo(data);
                return data.ToArray();
            }
        }
    }
}
