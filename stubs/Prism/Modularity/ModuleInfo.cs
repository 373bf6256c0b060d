// Stand-in for Prism's Prism.Modularity.ModuleInfo: one module a catalog found, and whether the
// module manager has initialized it.
using System;

namespace Prism.Modularity
{
    public class ModuleInfo
    {
        public ModuleInfo(string moduleName, Type moduleType)
        {
            ModuleName = moduleName;
            ModuleType = moduleType;
        }

        public string ModuleName { get; private set; }

        public Type ModuleType { get; private set; }

        public bool IsInitialized { get; internal set; }
    }
}
