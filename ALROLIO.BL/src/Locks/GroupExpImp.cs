/*
 * Writes group names to a CSV file, one name per row in the first column, and reads such a file
 * back into new groups. Loading first makes a separate full pass that rejects a non-.csv extension
 * or an unreadable file with a BlException. It then reads the file again with ';' as the delimiter
 * and turns each row's first field into a group through the caller's createGroup function. Each
 * group is checked by its own entity rules and then by a GroupValidator built over the groups
 * accepted so far. A row that fails is logged with its row number and skipped, so one bad name
 * does not stop the import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LumenWorks.Framework.IO.Csv;
using ALROLIO.BL.Common;
using ALROLIO.Common;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Formats;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.BL.Locks
{
    /// <summary>
    /// Импорт/экспорт списка групп
    /// </summary>
    internal class GroupExpImp
    {
        private readonly IEntityFactory _entityFactory;

        public GroupExpImp(IEntityFactory entityFactory)
        {
            _entityFactory = entityFactory;
        }

        public void Save(string fileName, IEnumerable<Group> groups)
        {
            CsvFileWriter csv = new CsvFileWriter();

            // No header row is written, so the first group goes to row 1, column 1, and each later
            // group goes one row down.
            int row = 1;
            foreach (Group g in groups)
            {
                csv.SetCellValue(row, 1, g.Name);
                row++;
            }

            csv.Save(fileName);
        }

        /// <summary>
        /// Загружает список групп из файла csv
        /// </summary>
        /// <returns>Список выбираемых групп</returns>
        public IList<Group> Load(string fileName, IList<CsvImportError> errorsLog, Func<string, Group> createGroup)
        {
            VerifyCsvFile(fileName);
            List<Group> groups = new List<Group>();
            // The false argument means the file has no header row, so the first line is read as a
            // group name too.
            using (CsvReader csv = new CsvReader(new StreamReader(fileName), false, ';'))
            {
                // A row with fewer fields than the reader expects gets empty strings for the
                // missing ones instead of raising an error.
                csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;

                while (csv.ReadNextRecord())
                {
                    Group g = createGroup(csv[0]);
                    // The GroupValidator is created anew for every row over the list of groups
                    // accepted so far, so rows rejected earlier are not part of that check.
                    string error = g.Validate(EntityAttributes.Group_Name, g.Name) ?? new GroupValidator(groups).ValidateEntity(g, EntityAttributes.Group_Name, g.Name);
                    if (error != null)
                    {
                        // CurrentRecordIndex is zero-based, so adding 1 gives the row number a
                        // user sees: the third line of the file is reported as row 3.
                        errorsLog.Add(new CsvImportError(error, (int)csv.CurrentRecordIndex + 1, GroupsViewStrings.GroupNameColumnHeader));
                        continue;
                    }
                    groups.Add(g);
                }
            }
            return groups;
        }

        /// <summary>
        /// Проверяет, что файл доступен, корректного формата, данные сконвертируются.
        /// Если файл не может быть прочитан, выкидывает BlException с описанием проблемы
        /// </summary>
        /// <param name="fileName">Файл</param>
        private void VerifyCsvFile(string fileName)
        {
            // The comparison is exact and case-sensitive, so a file named "groups.CSV" is rejected
            // here.
            if (Path.GetExtension(fileName) != ".csv")
            {
                throw new BlException(GroupsViewStrings.ErrImportGroupsData_IncorrectExtension);
            }

            // The whole file is read once only to bring out read or parse failures before any
            // group is created.
            try
            {
                using (CsvReader csv = new CsvReader(new StreamReader(fileName), false, ';'))
                {
                    csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;

                    while (csv.ReadNextRecord())
                    {
                        if (csv.FieldCount < 1)
                        {
                            throw new BlException(GroupsViewStrings.ErrImportGroupsData_IncorrectFile);
                        }
                    }
                }
            }
            catch (BlException)
            {
                // Rethrown unchanged so that a specific message raised above is not replaced by
                // the generic one below.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing file or malformed CSV, becomes a
                // BlException with the incorrect-file message and keeps the original as the inner
                // exception.
                throw new BlException(GroupsViewStrings.ErrImportGroupsData_IncorrectFile, ex);
            }
        }
    }
}
