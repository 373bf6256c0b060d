// Stand-in for Prism's Prism.Modularity.ModulesConfigurationSection: the App.config `modules` section,
//   <section name="modules" type="Prism.Modularity.ModulesConfigurationSection, Prism" />
//   <modules>
//     <module moduleName="BlModule" moduleType="ALROLIO.BL.BlModule, ALROLIO.BL" assemblyFile="ALROLIO.BL.dll" />
//   </modules>
using System.Configuration;

namespace Prism.Modularity
{
    public class ModulesConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("", IsDefaultCollection = true)]
        public ModuleConfigurationElementCollection Modules
        {
            get { return (ModuleConfigurationElementCollection)base[""]; }
        }
    }

    [ConfigurationCollection(typeof(ModuleConfigurationElement), AddItemName = "module",
        CollectionType = ConfigurationElementCollectionType.BasicMap)]
    public class ModuleConfigurationElementCollection : ConfigurationElementCollection
    {
        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return "module"; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ModuleConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Entries are keyed by moduleType in this stub, while Prism keys the collection by
            // moduleName.
            return ((ModuleConfigurationElement)element).ModuleType;
        }
    }

    public class ModuleConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("moduleName")]
        public string ModuleName
        {
            get { return (string)base["moduleName"]; }
        }

        /// <summary>Assembly-qualified type name of the module.</summary>
        [ConfigurationProperty("moduleType", IsRequired = true, IsKey = true)]
        public string ModuleType
        {
            get { return (string)base["moduleType"]; }
        }

        /// <summary>Assembly file, relative to the application folder; optional.</summary>
        [ConfigurationProperty("assemblyFile")]
        public string AssemblyFile
        {
            get { return (string)base["assemblyFile"]; }
        }
    }
}
