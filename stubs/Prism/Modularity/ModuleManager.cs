// Stand-in for Prism's Prism.Modularity.ModuleManager: builds each module of the catalog through the
// container and initializes it; a module is initialized once however often Run is called.
using System;
using Unity;

namespace Prism.Modularity
{
    public class ModuleManager : IModuleManager
    {
        private readonly IModuleCatalog _catalog;
        private readonly IUnityContainer _container;

        public ModuleManager(IModuleCatalog catalog, IUnityContainer container)
        {
            _catalog = catalog;
            _container = container;
        }

        public void Run()
        {
            _catalog.Initialize();
            foreach (var moduleInfo in _catalog.Modules)
            {
                if (moduleInfo.IsInitialized)
                    continue;
                // Marked first, so a module that fails is not started again by a later Run.
                moduleInfo.IsInitialized = true;
                var module = (IModule)_container.Resolve(moduleInfo.ModuleType);
                module.Initialize();
            }
        }
    }
}
