using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Jade.Client.Environment
{
    /// <summary>
    /// A set of the client's assemblies, searched for types.
    /// </summary>
    public class ClientAssemblies
    {
        private readonly List<Assembly> _Assemblies;

        public ClientAssemblies(IEnumerable<Assembly> assemblies)
        {
            _Assemblies = assemblies.ToList();
        }

        /// <summary>
        /// Each concrete class assignable to T, so that it can be created; interfaces and abstract
        /// classes are left out.
        /// </summary>
        public IEnumerable<Type> GetTypes<T>()
        {
            return _Assemblies
                .SelectMany(LoadableTypes)
                .Where(t => t.IsClass && !t.IsAbstract && typeof(T).IsAssignableFrom(t))
                .ToList();
        }

        /// <summary>
        /// An assembly whose references are missing still yields the types that did load.
        /// </summary>
        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
