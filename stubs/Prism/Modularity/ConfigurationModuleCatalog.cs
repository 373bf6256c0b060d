// Stand-in for Prism's Prism.Modularity.ConfigurationModuleCatalog: the modules listed in the
// `modules` section of the application's configuration file (see ModulesConfigurationSection).
using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Prism.Modularity
{
    public class ConfigurationModuleCatalog : ModuleCatalog
    {
        protected override void InnerLoad()
        {
            // No section, no modules.
            var section = ConfigurationManager.GetSection("modules") as ModulesConfigurationSection;
            if (section == null)
                return;

            foreach (ModuleConfigurationElement element in section.Modules)
            {
                Type type;
                if (string.IsNullOrEmpty(element.AssemblyFile))
                {
                    type = Type.GetType(element.ModuleType, true);
                }
                else
                {
                    var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, element.AssemblyFile);
                    // The type name may carry its assembly after a comma.
                    var typeName = element.ModuleType.Split(',')[0].Trim();
                    type = Assembly.LoadFrom(file).GetType(typeName, true);
                }
                if (!IsModuleType(type))
                    throw new ConfigurationErrorsException(string.Format("'{0}' is not a module type.", element.ModuleType));
                AddModule(element.ModuleName, type);
            }
        }
    }
}
