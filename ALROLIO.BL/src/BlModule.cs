/*
 * Registers the business-layer services with the Unity container when Prism loads the module,
 * mostly by mapping each interface to its implementation. Every registration uses a hierarchical
 * lifetime, so the container and each child container each keep one instance per registered type.
 */
using Prism.Modularity;
using ALROLIO.BL.Calendars;
using ALROLIO.BL.Clients;
using ALROLIO.BL.Common;
using ALROLIO.BL.HotelSetup;
using ALROLIO.BL.Locks;
using ALROLIO.BL.Timers;
using ALROLIO.BL.Users;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using Unity;
using Unity.Lifetime;

namespace ALROLIO.BL
{
    public class BlModule : IModule
    {
        private readonly IUnityContainer _container;

        /// <summary>
        /// Initializes a new instance of the <see cref="BlModule" /> class.
        /// </summary>
        public BlModule(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// This method only registers types and creates nothing. Instances are built later, when
        /// something resolves them, so the order of these registrations does not change what gets
        /// resolved.
        /// </summary>
        public void Initialize()
        {
            _container.RegisterType<BLCoreFunctionsService>(new HierarchicalLifetimeManager());

            // The database context has the same lifetime as the services. Any type resolved from
            // one container that takes an AlrolioContext therefore receives the same context
            // instance.
            _container.RegisterType<AlrolioContext>(new HierarchicalLifetimeManager());
            _container.RegisterType<IEntityFactory, EntityFactory>(new HierarchicalLifetimeManager());
            _container.RegisterType<ISettingsService, SettingsService>(new HierarchicalLifetimeManager());
            _container.RegisterType<IClientsManager, ClientsManager>(new HierarchicalLifetimeManager());
            _container.RegisterType<IDeltaProgrammingService, DeltaProgrammingService>(new HierarchicalLifetimeManager());

            _container.RegisterType<ILockBinaryExporter, LockBinaryExporter>(new HierarchicalLifetimeManager());
            _container.RegisterType<IMobileClientCsvImporter, MobileClientCsvImporter>(new HierarchicalLifetimeManager());

            _container.RegisterType<IUserDataService, UserDataService>(new HierarchicalLifetimeManager());
            _container.RegisterType<ITimerDataService, TimerDataService>(new HierarchicalLifetimeManager());
            _container.RegisterType<IUnitsInteractionService, UnitsInteractionService>(new HierarchicalLifetimeManager());
            _container.RegisterType<ILocksDataService, LocksDataService>(new HierarchicalLifetimeManager());
            _container.RegisterType<ICalendarsDataService, CalendarsDataService>(new HierarchicalLifetimeManager());

            _container.RegisterType<IHotelSetupService, HotelSetupService>(new HierarchicalLifetimeManager());
        }
    }
}
