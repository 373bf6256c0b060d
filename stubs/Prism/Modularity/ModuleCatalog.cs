// Stand-in for Prism's Prism.Modularity.ModuleCatalog: a list of modules, filled once by InnerLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Modularity
{
    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();
        private bool _loaded;

        public IEnumerable<ModuleInfo> Modules
        {
            get { return _modules; }
        }

        public void Initialize()
        {
            if (_loaded)
                return;
            _loaded = true;
            InnerLoad();
        }

        protected virtual void InnerLoad()
        {
        }

        /// <summary>Adds a module type once; a type already in the catalog is skipped.</summary>
        protected void AddModule(string moduleName, Type moduleType)
        {
            if (_modules.Any(m => m.ModuleType == moduleType))
                return;
            _modules.Add(new ModuleInfo(moduleName ?? moduleType.Name, moduleType));
        }

        internal static bool IsModuleType(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition
                && typeof(IModule).IsAssignableFrom(type);
        }
    }
}
