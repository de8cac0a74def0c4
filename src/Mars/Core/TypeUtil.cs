/*
 * Finds types by full name or namespace across every assembly loaded in the current application
 * domain. GetType and GetAssemblyByTypeName both call GetAssemblyAndTypeByTypeName and keep just
 * the part they need.
 */
namespace Mars.Core
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public class TypeUtil
    {
        public static Type GetType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            Type type;
            GetAssemblyAndTypeByTypeName(typeName, out type);
            return type;
        }

        public static Assembly GetAssemblyByTypeName(string typeName)
        {
            Type type;
            return GetAssemblyAndTypeByTypeName(typeName, out type);
        }

        /// <summary>
        /// Searches assemblies in the order the domain returns them and stops at the first that
        /// knows the name, so a name defined in two assemblies resolves to the earlier one; both
        /// results are null for an empty name or no match.
        /// </summary>
        public static Assembly GetAssemblyAndTypeByTypeName(string typeName, out Type type)
        {
            if (!string.IsNullOrEmpty(typeName))
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

                for (int i = 0; i < assemblies.Length; i++)
                {
                    Assembly assembly = assemblies[i];

                    if ((type = assembly.GetType(typeName)) != null)
                    {
                        return assembly;
                    }
                }
            }

            type = null;
            return null;
        }

        /// <summary>
        /// Matches the namespace exactly, so types in nested namespaces are not included, and
        /// returns them grouped by assembly in load order.
        /// </summary>
        public static Type[] GetNameSpaceTypes(string spaceName)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            List<Type> found = new List<Type>();

            for (int i = 0; i < assemblies.Length; i++)
            {
                Assembly assembly = assemblies[i];

                Type[] types = assembly.GetTypes();

                for (int j = 0; j < types.Length; j++)
                {
                    Type type = types[j];

                    if (type.Namespace == spaceName)
                    {
                        found.Add(type);
                    }
                }
            }

            return found.ToArray();
        }
    }
}
