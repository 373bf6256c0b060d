/*
 * Parses one 45-character unit record into a name, a serial number, a unit type and a radio
 * channel; callers pass each slice to Parse. The record holds a 30-character name, a 12-character
 * serial, a 1-character type and a 2-character channel. Unlike LockData, parsing runs even for
 * blank records, and a blank record parses without error, so checking IsEmpty is left to the
 * caller.
 */
using System;
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
   internal sealed class UnitConfigLock
   {
      private RawData _name;
      private RawData _serialNumber;
      private RawData _unitType;
      private RawData _radioChannel;

      /// <summary>
      /// 30 + 12 + 1 + 2 = 45.
      /// </summary>
      public const int DataLength = 45;

      public string Name { get; private set; }

      public SerialNumber SerialNumber { get; private set; }

      public ALROLIOUnitType UnitType { get; private set; }

      public byte RadioChannel { get; private set; }

      public bool IsEmpty
      {
         get
         {
            return ParseHelper.IsEmpty(_name.Data);
         }
      }

      public static UnitConfigLock Parse(string data)
      {
         var rez = new UnitConfigLock();

         int position = 0;

         rez._name = ParseHelper.ReadRawData(data, ref position, 30);
         rez._serialNumber = ParseHelper.ReadRawData(data, ref position, 12);
         rez._unitType = ParseHelper.ReadRawData(data, ref position, 1);
         rez._radioChannel = ParseHelper.ReadRawData(data, ref position, 2);

         rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         Name = _name.Data.Trim();
         ParseUnitType();
         // A hex error in the serial throws from Parse before the radio channel is read.
         SerialNumber = Data.SerialNumber.Parse(_serialNumber.Data);
         ParseRadioChannel();
      }

      private void ParseUnitType()
      {
         // The type character is read but every unit is set to STE (door lock).
         UnitType = ALROLIOUnitType.STE;
      }

      private void ParseRadioChannel()
      {
         try
         {
            // A blank channel gives 0 and " 7" gives 7; non-digit or over-255 text becomes a
            // ParseException for RadioChannel.
            RadioChannel = !ParseHelper.IsEmpty(_radioChannel.Data) ? byte.Parse(_radioChannel.Data) : (byte)0;
         }
         catch (Exception)
         {
            throw new ParseException("RadioChannel", _radioChannel.Data, _radioChannel.Position);
         }
      }
   }
}
