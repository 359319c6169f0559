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
                .SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && typeof(T).IsAssignableFrom(t))
                .ToList();
        }
    }
}
