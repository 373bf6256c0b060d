/*
 * Declares hotel setup work: exporting user-to-lock relationships and the whole setup to files,
 * creating hotel users tied to locks, and editing observable room and level lists that SaveChanges
 * commits and ClearData empties.
 */
using ALROLIO.Dal.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ALROLIO.HW.Interfaces;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface IHotelSetupService
    {
        void ExportRelationshipsBetweenUsersAndLocks(IEnumerable<User> users, string pathToFile);
        void ExportRelationshipsBetweenUsersAndLocks(User user, string pathToFile);
        void ExportHotelSetup(string pathToFile);

        List<User> СreateHotelUsersAndAssociateThemToLocks(IEnumerable<User> existingUsers);

        IList<ILevel> GetNonConfiguredExportData();

        bool HotelSetupHaveChanges { get; }

        ObservableCollection<Room> Rooms { get; }

        ObservableCollection<Level> Levels { get; }

        void AddRoom(int roomNumber, int levelNumber);

        void VerifyRooms(IEnumerable<Lock> locks);

        void SaveChanges();

        void ClearData();

        /// <summary>
        /// The ushort level and room numbers limit each to 0–65535; the lock serial number is
        /// passed as raw bytes.
        /// </summary>
        string GenerateHotelKey(ushort numberOfLevel, ushort numberOfRoom, byte[] lockSerialNumber);
    }
}
