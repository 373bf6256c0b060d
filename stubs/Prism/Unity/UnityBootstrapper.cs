// Stand-in for Prism's Prism.Unity.UnityBootstrapper: starts an application on a Unity container.
// Run goes: CreateModuleCatalog, ConfigureModuleCatalog, CreateContainer, ConfigureContainer,
// ConfigureServiceLocator, CreateShell, InitializeShell (when there is a shell), InitializeModules
// (when a module manager is registered).
using System.Windows;
using CommonServiceLocator;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    public abstract class UnityBootstrapper
    {
        protected IModuleCatalog ModuleCatalog { get; set; }

        protected DependencyObject Shell { get; set; }

        public IUnityContainer Container { get; protected set; }

        /// <summary>
        /// Unlike Prism's Run, this one creates no logger and sets up no region adapters, default
        /// region behaviors, region manager or framework exception types, and has no overload
        /// taking runWithDefaultConfiguration.
        /// </summary>
        public void Run()
        {
            ModuleCatalog = CreateModuleCatalog();
            ConfigureModuleCatalog();
            Container = CreateContainer();
            ConfigureContainer();
            ConfigureServiceLocator();
            Shell = CreateShell();
            if (Shell != null)
                InitializeShell();
            if (Container.IsRegistered<IModuleManager>())
                InitializeModules();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        /// <summary>Registers the catalog, the module manager and the service locator adapter.</summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<IModuleCatalog>(ModuleCatalog);
            Container.RegisterType<IModuleManager, ModuleManager>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IServiceLocator, UnityServiceLocatorAdapter>(new ContainerControlledLifetimeManager());
        }

        protected virtual void ConfigureServiceLocator()
        {
            var locator = Container.Resolve<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            Container.Resolve<IModuleManager>().Run();
        }
    }
}
