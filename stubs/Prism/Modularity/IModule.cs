// Stand-in for Prism's Prism.Modularity.IModule: a module the module manager initializes once.
namespace Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }
}
