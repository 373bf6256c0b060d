/*
 * Provides the Entity Framework context for the main database: one DbSet per table, plus helpers
 * for creating entities, tracking changes and undoing them. A per-type validator map is filled by
 * SetEntityValidator. CreateEntity, UpdateEntityValidator and the ObjectMaterialized handler all
 * read that map, so new and loaded entities get their validator. The change helpers read either
 * DbContext's ChangeTracker or the underlying ObjectContext's state manager. Many-to-many link
 * changes show up only in the ObjectContext's state manager, as relationship entries. The
 * connection is built by ConnectionFactory from the injected settings and version strategy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Reflection;
using Unity;
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Exceptions;
using ALROLIO.Dal.Helpers;
using ALROLIO.Dal.Validation;
using ALROLIO.Common.Application;
using ALROLIO.Dal.Entities;
using ALROLIO.Versioning;

namespace ALROLIO.Dal
{
	public class AlrolioContext : DbContext
	{
		/// <summary>
		/// Maps an entity type to its single validator. Created in initContext and filled only
		/// through SetEntityValidator.
		/// </summary>
		private Dictionary<Type, ICommonEntityValidator> _entityValidators;
		private readonly IVersionStrategy _versionStrategy;
		private readonly IConnectionSettings _connectionSettings;

		public DbSet<User> Users { get; set; }
		public DbSet<UserDetail> UserDetails { get; set; }
		public DbSet<Group> Groups { get; set; }
		public DbSet<UserGroup> UserGroups { get; set; }
		public DbSet<Lock> Locks { get; set; }
		public DbSet<Timer> Timers { get; set; }
		public DbSet<Interval> Intervals { get; set; }
		public DbSet<Vacation> Vacations { get; set; }
		public DbSet<OffsetTimer> OffsetTimers { get; set; }
		public DbSet<Setting> Settings { get; set; }
		public DbSet<ALROLIOUnit> Units { get; set; }
		public DbSet<VisitorsGroup> VisitorGroups { get; set; }
		public DbSet<DeltaLogEntry> DeltaLogEntries { get; set; }
		public DbSet<Room> Rooms { get; set; }
		public DbSet<Level> Levels { get; set; }

        public void ChangeDatabasePassword(string oldPassword, string newPassword)
        {
            // Uses the settings captured by the settings-based constructors to reach the database
            // whose password is changed.
            SqlCeHelper.ChangePassword(_connectionSettings, oldPassword, newPassword);
        }

        public T CreateEntity<T>() where T : class
        {
            // CreateObject builds the instance through the ObjectContext, so it is created the way
            // EF would create it, but it is not yet added to any set.
            T entity = objectContext.CreateObject<T>();
            IEntityBase baseEntity = entity as IEntityBase;

            if (baseEntity != null)
            {
                // The validator is looked up by exactly typeof(T), so a validator registered for a
                // base or derived type is not used here.
                if (_entityValidators.ContainsKey(typeof(T)))
                    baseEntity.Validator = _entityValidators[typeof(T)];
            }

            return entity;
        }
 
        public void UpdateEntityValidator<TEntity>(TEntity entity)
            where TEntity : EntityBase<TEntity>, IEntityBase
        {
            // Fills in a validator only when none is set, so an existing validator on the entity
            // is never replaced.
            if (entity.Validator == null)
            {
                if (_entityValidators.ContainsKey(typeof(TEntity)))
                    entity.Validator = _entityValidators[typeof(TEntity)];
            }
        }

        public void SetEntityValidator<TEntity>(IEntityValidator<TEntity> validator)
            where TEntity : EntityBase<TEntity>
        {
            Type entityType = typeof(TEntity);
            // Only one validator is allowed per type; a second registration throws. Registering
            // does not touch entities already created or loaded; those need UpdateEntityValidator.
            if (_entityValidators.ContainsKey(entityType))
				throw new ArgumentException("Cannot have more than one entity validator for one type");

			_entityValidators.Add(entityType, validator);
        }

        // Определяет есть ли в хранилище изменения для определенного типа
        public bool HasChanges<T>() where T : class
        {
            foreach (var entry in ChangeTracker.Entries<T>())
            {
                // Added, Modified and Deleted all count as changes; only Unchanged and Detached
                // entries are ignored.
                if (entry.State != EntityState.Unchanged && entry.State != EntityState.Detached)
                    return true;
            }

            return false;
        }

        public IList<TEntity> GetChangedEntities<TEntity>() where TEntity : class
        {
            // Uses the same Added/Modified/Deleted filter as HasChanges<T>, but returns the
            // entities themselves.
            return ChangeTracker.Entries<TEntity>()
                    .Where(e => e.State != EntityState.Unchanged
                                && e.State != EntityState.Detached)
                    .Select(e => e.Entity)
                    .ToList();
        }

        public IList<DbEntityEntry<TEntity>> GetChangedEntityEntries<TEntity>() where TEntity : class
        {
            return ChangeTracker.Entries<TEntity>()
                    .Where(e => e.State != EntityState.Unchanged
                                && e.State != EntityState.Detached)
                    .ToList();
        }

        // Определяет есть ли изменения в определенной сущности
        public bool HasChanges<T>(T entity) where T : class
        {
            foreach (var entry in ChangeTracker.Entries<T>())
            {
                // The match uses the entity's Equals, so an overridden Equals on the entity type
                // decides which tracked entry counts as this entity.
                if (entity.Equals(entry.Entity) 
                    && entry.State != EntityState.Unchanged 
                    && entry.State != EntityState.Detached)
                    return true;
            }

            return false;
        }

        // Отменить изменения определенного типа
        public void CancelChanges<T>() where T : class
        {
            foreach (var entry in ChangeTracker.Entries<T>())
            {
                // Modified and Deleted entries are reloaded with StoreWins, which discards local
                // edits and returns them to the stored values; Added entries have no stored row,
                // so they are detached instead.
                if (entry.State == EntityState.Modified || entry.State == EntityState.Deleted)
                    objectContext.Refresh(RefreshMode.StoreWins, entry.Entity);
                else if (entry.State == EntityState.Added)
                    objectContext.Detach(entry.Entity);
            }
        }

        // Отменить изменения определенной сущности
        public void CancelChanges<T>(T entity) where T : class
        {
            foreach (var entry in ChangeTracker.Entries<T>())
            {
                if (entity.Equals(entry.Entity))
                {
                    if (entry.State == EntityState.Modified || entry.State == EntityState.Deleted)
                        objectContext.Refresh(RefreshMode.StoreWins, entry.Entity);
                    else if (entry.State == EntityState.Added)
                        objectContext.Detach(entry.Entity);
                }

            }
        }

        public bool HasMultipleRelationChanges<TSource, TTarget>()
            where TSource : class
            where TTarget : class
        {
            // Relationship entries list their two ends in the order set by the model, so both
            // orders are checked to find a link between the two types either way round.
            return HasMultipleRelationChangesAsymmetric<TSource, TTarget>() ||
                   HasMultipleRelationChangesAsymmetric<TTarget, TSource>();
        }

        public bool HasMultipleRelationChangesAsymmetric<TSource, TTarget>()
            where TSource : class
            where TTarget : class
        {
            // Many-to-many links are tracked as relationship entries in the ObjectStateManager,
            // not as entities, so only added or deleted relationship entries are scanned here.
            var entities = objectContext.ObjectStateManager.GetObjectStateEntries(
                EntityState.Added | EntityState.Deleted).Where(e => e.IsRelationship);

            string sourceTypeName = typeof(TSource).Name;
            string targetTypeName = typeof(TTarget).Name;

            foreach (var entry in entities)
            {
                EntityTypeBase et = entry.EntitySet.ElementType;
                // The association's two key members are references to the end entity types; their
                // element type names identify which two entity types the link joins.
                string type1 = ((RefType)et.KeyMembers[0].TypeUsage.EdmType).ElementType.Name;
                string type2 = ((RefType)et.KeyMembers[1].TypeUsage.EdmType).ElementType.Name;
                // Comparison is by short type name, so the order matters: <User, Group> matches
                // only when User is end 0 and Group is end 1.
                if (sourceTypeName == type1 && targetTypeName == type2)
                {
                    return true;
                }
            }

            return false;
        }

        public IList<Tuple<TSource, TTarget>> GetChangedEntitiesByMultipleRelation<TSource, TTarget>()
            where TSource : class
            where TTarget : class
        {
            List<Tuple<TSource, TTarget>> entries = new List<Tuple<TSource, TTarget>>();
            entries.AddRange(GetChangedEntitiesByMultipleRelationAsymmetric<TSource, TTarget>());
            // Results found with the ends reversed are swapped back, so Item1 is always a TSource
            // and Item2 always a TTarget.
            entries.AddRange(GetChangedEntitiesByMultipleRelationAsymmetric<TTarget, TSource>()
                .Select(e => Tuple.Create(e.Item2, e.Item1)));

            return entries;

        }

        public IList<Tuple<TSource, TTarget>> GetChangedEntitiesByMultipleRelationAsymmetric<TSource, TTarget>()
            where TSource : class
            where TTarget : class
        {
            var entities = objectContext.ObjectStateManager.GetObjectStateEntries(
                EntityState.Added | EntityState.Deleted).Where(e => e.IsRelationship);

            string sourceTypeName = typeof(TSource).Name;
            string targetTypeName = typeof(TTarget).Name;
            List<Tuple<TSource, TTarget>> entries = new List<Tuple<TSource, TTarget>>();

            foreach (var entry in entities)
            {
                EntityTypeBase et = entry.EntitySet.ElementType;
                string type1 = ((RefType)et.KeyMembers[0].TypeUsage.EdmType).ElementType.Name;
                string type2 = ((RefType)et.KeyMembers[1].TypeUsage.EdmType).ElementType.Name;
                if (sourceTypeName == type1 && targetTypeName == type2)
                {
                    object key1 = null;
                    object key2 = null;
                    // A deleted relationship entry exposes its keys only through OriginalValues,
                    // and an added one through CurrentValues. Both values are EntityKeys of the
                    // two linked entities.
                    if (entry.State == EntityState.Deleted)
                    {
                        key1 = entry.OriginalValues[0];
                        key2 = entry.OriginalValues[1];
                    }
                    else if (entry.State == EntityState.Added)
                    {
                        key1 = entry.CurrentValues[0];
                        key2 = entry.CurrentValues[1];
                    }

                    TSource source = default(TSource);
                    TTarget target = default(TTarget);
                    if (key1 != null)
                        source = (TSource)objectContext.GetObjectByKey((EntityKey)key1);

                    if (key2 != null)
                        target = (TTarget)objectContext.GetObjectByKey((EntityKey)key2);

                    // Added and deleted links end up in the same list, so the tuple alone does not
                    // tell whether a link was made or removed. For example, removing a user from a
                    // group and adding another user to it yields two tuples.
                    entries.Add(Tuple.Create(source, target));
                }
            }

            return entries;
        }

		public IEnumerable<TEntity> GetTable<TEntity>()
            where TEntity : class, IEntityBase
        {
            //Getting table
            PropertyInfo propertyInfo = GetType()
                .GetProperties()
                .Where(p => p.PropertyType == typeof(DbSet<TEntity>))
                .SingleOrDefault();

            if (propertyInfo == null)
                throw new InvalidOperationException("The table of specified type does not exist.");

            return (IEnumerable<TEntity>)propertyInfo.GetValue(this, null);
        }

		static AlrolioContext()
		{
			// Turns off the Entity Framework initializer so that opening the context never creates
			// or checks the schema. AlrolioDbInitializer does that explicitly.
			Database.SetInitializer<AlrolioContext>(null);
		}

        /// <summary>
        /// Unity builds the context through this constructor. The context owns the connection, so
        /// disposing the context also closes and disposes the connection.
        /// </summary>
        [InjectionConstructor]
		public AlrolioContext(
			[Dependency]IConnectionSettings connSettings,
			[Dependency]IVersionStrategy versionStrategy)
			: base(ConnectionFactory.CreateConnection(connSettings, versionStrategy), true)
		{
            _versionStrategy = versionStrategy;
	        _connectionSettings = connSettings;

            initContext();
		}

		/// <summary>
		/// forceCreateDatabase is passed to ConnectionFactory; for the local database it skips the
		/// check that the database file already exists.
		/// </summary>
		public AlrolioContext(IConnectionSettings connSettings, IVersionStrategy versionStrategy, bool forceCreateDatabase)
			: base(ConnectionFactory.CreateConnection(connSettings, versionStrategy, forceCreateDatabase), true)
		{
			_versionStrategy = versionStrategy;
		    _connectionSettings = connSettings;

            initContext();
		}

		public AlrolioContext(DbConnection connection)
			: base(connection, true)
		{
		}

		private void initContext()
		{
            // EF's built-in validation during SaveChanges is turned off; entity checks are left to
            // the validators attached to entities.
            Configuration.ValidateOnSaveEnabled = false;
			_entityValidators = new Dictionary<Type, ICommonEntityValidator>();

			// The first access to the ObjectContext initializes the context, so connection and
			// model failures surface here and are rewrapped. DataException becomes
			// DatabaseInitializationException, and InvalidOperationException becomes
			// DatabaseStructureChangedException.
			try
			{
				objectContext.ObjectMaterialized += objectContext_ObjectMaterialized;
			}
			catch (DataException e)
			{
				throw new DatabaseInitializationException(e);
			}
			catch (InvalidOperationException e)
			{
				throw new DatabaseStructureChangedException(e);
			}
		}

		private ObjectContext objectContext
		{
            get { return ((IObjectContextAdapter)this).ObjectContext; }
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
		}

		private void objectContext_ObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
		{
			var baseEntity = e.Entity as IEntityBase;
			if (baseEntity != null)
			{
				// Looks up the validator by the entity's own EntityType value rather than by its
				// runtime type.
				if (_entityValidators.ContainsKey(baseEntity.EntityType))
					baseEntity.Validator = _entityValidators[baseEntity.EntityType];
			}
		}
	}
}
