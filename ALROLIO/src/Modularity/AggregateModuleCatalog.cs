using System.Collections.Generic;
using System.Linq;
using Prism.Modularity;

namespace ALROLIO.Modularity
{
    /// <summary>
    /// A module catalog made of several catalogs: its modules are those of all of them, in the
    /// order the catalogs were added.
    /// </summary>
    public class AggregateModuleCatalog : IModuleCatalog
    {
        private readonly List<IModuleCatalog> _catalogs = new List<IModuleCatalog>();

        public void AddCatalog(IModuleCatalog catalog)
        {
            _catalogs.Add(catalog);
        }

        public IEnumerable<ModuleInfo> Modules
        {
            get { return _catalogs.SelectMany(c => c.Modules); }
        }

        public void Initialize()
        {
            foreach (var catalog in _catalogs)
            {
                catalog.Initialize();
            }
        }
    }
}
