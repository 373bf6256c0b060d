/*
 * Reads a file of fixed-width unit configuration records, each made of a light configuration
 * block, two short raw fields and five lock blocks. Load slices the text into 241-character
 * records and Parse splits each one. The unit type and cycle time properties forward to the
 * embedded light block, and Units exposes the lock blocks that are not empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
    internal sealed class UnitConfiguration : IUnitConfigurationLight
    {
        private const int UnitConfigsCount = 5;
        private const int LockConfigLength = 45;
        /// <summary>
        /// 12 + 1 + 3 + 5 × 45 = 241 characters per record.
        /// </summary>
        private const int DataLength = UnitConfigurationLight.DataLength + 1 + 3 + UnitConfigsCount * LockConfigLength;

        private UnitConfigurationLight _lightConfig;
        private UnitConfigLock[] _locksConfig;
        private RawData _worLevel;
        private RawData _txdDb;

        public ALROLIOUnitType UnitType
        {
            get { return _lightConfig.UnitType; }
        }

        public bool IsRandomFunction
        {
            get { return _lightConfig.IsRandomFunction; }
        }

        public byte CycleTimeHour
        {
            get { return _lightConfig.CycleTimeHour; }
        }

        public byte CycleTimeMinute
        {
            get { return _lightConfig.CycleTimeMinute; }
        }

        public byte CycleTimeSecond
        {
            get { return _lightConfig.CycleTimeSecond; }
        }

        public IList<UnitConfigLock> Units
        {
            // Builds a new list on each call and drops the lock blocks whose IsEmpty is true.
            get { return _locksConfig.Where(u => !u.IsEmpty).ToList(); }
        }

        #region Methods

        public static IList<UnitConfiguration> Load(string filePath)
        {
            var data = File.ReadAllText(filePath);
            int startPos = 0;
            var result = new List<UnitConfiguration>();
            try
            {
                while (startPos < data.Length)
                {
                    // A shorter trailing piece makes Substring throw, and the catch reports it
                    // with the start offset of the record that failed.
                    result.Add(Parse(data.Substring(startPos, DataLength)));
                    startPos += DataLength;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.RaiseMigrationException(filePath, startPos, ex);
            }
            return result;
        }

        private static UnitConfiguration Parse(string data)
        {
            UnitConfiguration unitConfig = new UnitConfiguration();
            int startPos = 0;
            // The field order fixes the layout: the light block at 0-11, one character at 12,
            // three at 13-15, then the locks from 16 in 45-character steps.
            unitConfig._lightConfig = UnitConfigurationLight.Parse(data.Substring(startPos, UnitConfigurationLight.DataLength));
            startPos += UnitConfigurationLight.DataLength;
            unitConfig._worLevel = ParseHelper.ReadRawData(data, ref startPos, 1);
            unitConfig._txdDb = ParseHelper.ReadRawData(data, ref startPos, 3);
            unitConfig._locksConfig = new UnitConfigLock[UnitConfigsCount];
            for (int i = 0; i < unitConfig._locksConfig.Length; i++)
            {
                unitConfig._locksConfig[i] = UnitConfigLock.Parse(data.Substring(startPos, LockConfigLength));
                startPos += LockConfigLength;
            }
            return unitConfig;
        }

        #endregion Methods
    }
}
