// Stand-in for Prism's Prism.Modularity.DirectoryModuleCatalog: the modules in the assemblies (*.dll)
// of a folder, of either IModule namespace (Microsoft.Practices.Prism.Modularity.IModule derives from
// Prism.Modularity.IModule).
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Prism.Modularity
{
    public class DirectoryModuleCatalog : ModuleCatalog
    {
        public string ModulePath { get; set; }

        protected override void InnerLoad()
        {
            // A missing folder holds no modules (the version folder is empty until an edition is installed).
            if (string.IsNullOrEmpty(ModulePath) || !Directory.Exists(ModulePath))
                return;

            foreach (var file in Directory.GetFiles(ModulePath, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetExportedTypes();
                }
                catch (BadImageFormatException)
                {
                    // not a .NET assembly
                    continue;
                }
                foreach (var type in types.Where(IsModuleType))
                    AddModule(type.Name, type);
            }
        }
    }
}
