/*
 * Keeps calendar vacations in the Entity Framework context's local cache. It loads them, splits
 * them into one-time and permanent sets, creates new ones up to the counts allowed by the version
 * strategy, removes them, and saves. Every query reads the Local collection, so it sees only
 * entities loaded by a refresh plus unsaved additions and minus removals. Saving runs the delta
 * programming update before the context commit when the version allows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using System.Data.Entity;
using ALROLIO.Dal.Entities;
using ALROLIO.Versioning;

namespace ALROLIO.BL.Calendars
{
    internal class CalendarsDataService : ICalendarsDataService
    {
        private readonly IEntityFactory _entityFactory;
        private readonly AlrolioContext _context;
        private readonly IVersionStrategy _versionStrategy;
        private readonly Common.IDeltaProgrammingService _deltaProgService;

        public CalendarsDataService([Dependency] AlrolioContext context, [Dependency] IEntityFactory entityFactory, [Dependency] IVersionStrategy version, [Dependency] Common.IDeltaProgrammingService deltaProgService)
        {
            _entityFactory = entityFactory;
            _versionStrategy = version;
            _context = context;
            _deltaProgService = deltaProgService;
            // Each construction installs a new VacationValidator on the context it was given, so
            // Vacation edits on that context are checked by it.
            _context.SetEntityValidator(new VacationValidator());
        }

        /// <summary>
        /// Возвращает эл. коллекцию разовых каникул.
        /// </summary>
        /// <returns>Коллекция объектов Vacation.</returns>
        public IEnumerable<Vacation> GetOneTimeVacations(bool includeExpired)
        {
            // No database query runs here. With includeExpired false, the filter compares dates
            // only, so a vacation ending at 10:00 today still passes DateEnd.Date >= Today.
            if (includeExpired) return _context.Vacations.Local.Where(vac => !vac.IsPermanent);
            return _context.Vacations.Local.Where(vac => !vac.IsPermanent && vac.DateEnd.Date >= DateTime.Today);
        }

        public IEnumerable<Vacation> GetPermanentVacations()
        {
            return _context.Vacations.Local.Where(vac => vac.IsPermanent);
        }

        /// <summary>
        /// Обновляет данные о каникулах.
        /// </summary>
        public void RefreshOneTimeVacationData()
        {
            // Loads the whole Vacations set, permanent ones included, so it refreshes both the
            // one-time and the permanent queries.
            _context.Vacations.Load();
        }

        /// <summary>
        /// Обновляет данные о каникулах.
        /// </summary>
        public void RefreshPermanentVacationData()
        {
            // Same full load as the one-time refresh; both kinds are refreshed together.
            _context.Vacations.Load();
        }

        /// <summary>
        /// Создает новые каникулы.
        /// </summary>
        /// <returns>Объект каникул.</returns>
        public Vacation CreateOneTimeVacation()
        {
            // Expired one-time vacations count toward this limit, because the check uses
            // GetOneTimeVacations(true).
            return CreateVacation(false, _versionStrategy.AvailableOneTimeVacationsCount);
        }

        public Vacation CreatePermanentVacation()
        {
            return CreateVacation(true, _versionStrategy.AvailablePermanentVacationsCount);
        }

        private Vacation CreateVacation(bool isPermanent, int maxCount)
        {
            // Counts come from the local cache, so unsaved additions use up slots and removed
            // entries free them. With maxCount 3 and three permanent vacations already present,
            // creating a fourth throws.
            if (isPermanent && GetPermanentVacations().Count() >= maxCount)
                throw new VersionLimitationsViolationException();

            if (!isPermanent && GetOneTimeVacations(true).Count() >= maxCount)
                throw new VersionLimitationsViolationException();

            // The new vacation spans today to tomorrow, so its start is before its end and it
            // passes the validator's end-before-start check.
            var result = _entityFactory.CreateEntity<Vacation>(vac =>
            {
                vac.IsPermanent = isPermanent;
                vac.DateStart = DateTime.Today;
                vac.DateEnd = DateTime.Today.AddDays(1);
            });
            // Adding to Local makes the context track the entity as added; it is stored only by
            // SaveChanges.
            _context.Vacations.Local.Add(result);
            return result;
        }

        public void SaveChanges()
        {
            // The delta update runs before the context's own SaveChanges, so the commit comes
            // after it.
            if (_versionStrategy.IsDeltaProgrammingAvailable)
            {
                _deltaProgService.UpdateDeltaChangesAndSave();
            }

            _context.SaveChanges();
        }

        public bool CalendarsDataIsChanged
        {
            // Reports pending changes for Vacation entities only; edits to other entity types are
            // ignored.
            get { return _context.HasChanges<Vacation>(); }
        }

        public void DeleteVacation(Vacation vacation)
        {
            // Removing from Local marks the entity for deletion; the row is removed at the next
            // SaveChanges.
            _context.Vacations.Local.Remove(vacation);
        }

    }
}
