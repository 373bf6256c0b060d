using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ALROLIO.Common.Application;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Versioning;

namespace ALROLIO.BL.Locks
{
    /// <summary>
    /// Выполняет импорт локов из другого клиентского приложения. 
    /// Работает в нестандартном режиме, т.к. открывает новый контекст.
    /// </summary>
    internal class ClientLockImporter
    {
        /// <summary>
        /// Выполняет импорт локов из другого клиентского приложения.
        /// </summary>
        /// <param name="clientConnection"></param>
        /// <param name="versionStrategy"></param>
        /// <param name="parentContext"></param>
        /// <returns></returns>
        public IList<Lock> ImportFromAnotherClient(IConnectionSettings clientConnection, IVersionStrategy versionStrategy, AlrolioContext parentContext)
        {
            // A separate context on the other installation's connection; it is disposed on return,
            // so the returned locks are detached.
            using (AlrolioContext context = new AlrolioContext(clientConnection, versionStrategy, false))
            {
                List<Lock> locks = context.Locks
                    .AsNoTracking()
                    .Include(l => l.Units)
                    .ToList();

                foreach (Lock lockEntity in locks)
                {
                    // Группы импортировать нельзя
                    lockEntity.Groups = null;

                    lockEntity.HotelLockCounter = 0;
                    lockEntity.OffsetTimerId = null;
                    lockEntity.PermanentTimerId = null;
                    lockEntity.ALROLIOControlTimerId = null;
                    lockEntity.VisitorsGroups = null;

                    // Обходим Important error
                    parentContext.UpdateEntityValidator(lockEntity);
                    foreach (ALROLIOUnit unit in lockEntity.Units)
                    {
                        parentContext.UpdateEntityValidator(unit);
                    }
                }
                return locks;
            }
        }
    }
}
