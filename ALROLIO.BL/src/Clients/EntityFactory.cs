using System;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Common;

namespace ALROLIO.BL.Clients
{
    /// <summary>
    /// Makes entities through the shared context, so they are context instances that carry the
    /// validator registered for their type. The entity is not added to any set: callers do that.
    /// </summary>
    internal class EntityFactory : IEntityFactory
    {
        private readonly AlrolioContext _context;
        private readonly ISettingsService _settingsService;

        public EntityFactory([Dependency] AlrolioContext context, [Dependency] ISettingsService settingsService)
        {
            _context = context;
            _settingsService = settingsService;
        }

        public T CreateEntity<T>() where T : class, IEntityBase
        {
            return CreateEntity<T>(null);
        }

        /// <summary>
        /// An ordered entity gets the next creation-order index before initFunc runs, so lists
        /// ordered by Order show it last.
        /// </summary>
        public T CreateEntity<T>(Action<T> initFunc) where T : class, IEntityBase
        {
            var entity = _context.CreateEntity<T>();

            var orderedEntity = entity as IOrderedEntity;
            if (orderedEntity != null)
            {
                orderedEntity.Order = _settingsService.GetNextOrder();
            }

            if (initFunc != null)
            {
                initFunc(entity);
            }

            return entity;
        }
    }
}
