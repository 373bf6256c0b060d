// Stand-in for the older Prism's Microsoft.Practices.Prism.Modularity.IModule (013's VersionModuleBase
// implements it). It derives from Prism.Modularity.IModule, so the catalogs and the module manager
// take modules of both namespaces alike.
namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule : global::Prism.Modularity.IModule
    {
    }
}
