// Stand-in for Prism's Prism.Modularity.IModuleCatalog: the modules an application loads.
using System.Collections.Generic;

namespace Prism.Modularity
{
    public interface IModuleCatalog
    {
        /// <summary>The modules found; valid after Initialize.</summary>
        IEnumerable<ModuleInfo> Modules { get; }

        /// <summary>Finds the modules; a second call finds nothing new.</summary>
        void Initialize();
    }
}
