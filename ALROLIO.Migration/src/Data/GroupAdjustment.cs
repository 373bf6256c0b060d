/*
 * Reads group records from a text file whose record length depends on the number of locks. Each
 * record holds a 20-character name followed by one assignment character per lock. IsLockInSet lets
 * callers ask ParseHelper.IsChecked whether a given lock is marked in that assignment text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
    internal sealed class GroupAdjustment
    {
        public string Name { get; private set; }

        private RawData _name;
        private RawData _lockAssignment;

        public bool IsLockInSet(int lockNum)
        {
            return ParseHelper.IsChecked(_lockAssignment.Data, lockNum);
        }

        public static IList<GroupAdjustment> Load(string filePath, int locksCount)
        {
            string data = File.ReadAllText(filePath);
            // With 300 locks a record is 20 + 300 + 1 = 321 characters, but Parse reads only the
            // first 320, so the final character of each record is never read.
            int instanceSize = 20 + locksCount + 1;
            int posInFile = 0;
            var list = new List<GroupAdjustment>();
            try
            {
                while (posInFile < data.Length)
                {
                    // If the remaining text is shorter than instanceSize, Substring throws and the
                    // error is reported at posInFile.
                    list.Add(Parse(data.Substring(posInFile, instanceSize), locksCount));
                    posInFile += instanceSize;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.RaiseMigrationException(filePath, posInFile, ex);
            }
            return list;
        }

        private static GroupAdjustment Parse(string data, int locksCount)
        {
            var result = new GroupAdjustment();

            int startPos = 0;
            result._name = ParseHelper.ReadRawData(data, ref startPos, 20);
            // locksCount must match the value used to compute instanceSize in Load, or the fields
            // drift against the record layout.
            result._lockAssignment = ParseHelper.ReadRawData(data, ref startPos, locksCount);
            result.ParseRawData();

            return result;
        }

        private void ParseRawData()
        {
            Name = _name.Data.Trim();
        }
    }
}
