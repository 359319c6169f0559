using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Web;

namespace Jade.Client.Environment
{
    /// <summary>
    /// Facts about the running client application.
    /// </summary>
    public static class ClientEnvironment
    {
        /// <summary>
        /// The application's virtual path without slashes: "" at the site root, "jade" for an
        /// application at /jade.
        /// </summary>
        public static string VirtualDirectory
        {
            get
            {
                return HttpRuntime.AppDomainAppVirtualPath.Trim('/');
            }
        }

        /// <summary>
        /// The application's own assemblies loaded in the app domain, leaving out the framework's.
        /// </summary>
        public static ClientAssemblies Assemblies
        {
            get
            {
                return new ClientAssemblies(AppDomain.CurrentDomain.GetAssemblies().Where(IsClientAssembly));
            }
        }

        /// <summary>
        /// Framework assemblies come from the global assembly cache or the runtime's own folder.
        /// </summary>
        private static bool IsClientAssembly(Assembly assembly)
        {
            if (assembly.IsDynamic || assembly.GlobalAssemblyCache)
            { return false; }

            return !assembly.Location.StartsWith(RuntimeEnvironment.GetRuntimeDirectory(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
