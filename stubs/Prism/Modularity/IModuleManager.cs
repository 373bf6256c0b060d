// Stand-in for Prism's Prism.Modularity.IModuleManager: initializes the modules of the catalog.
namespace Prism.Modularity
{
    public interface IModuleManager
    {
        void Run();
    }
}
