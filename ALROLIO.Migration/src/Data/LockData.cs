/*
 * Reads a file of fixed 45-character lock records into LockData objects. Load cuts the text into
 * 45-character slices. Parse splits each slice into a name (20), an offset timer id (8), a serial
 * number (12) and five one-character flags, and converts them only when the name is not blank.
 * Index counts every slice, blank ones included, so each kept lock keeps its slot number in the
 * file. Errors go to ExceptionHelper with the path and the slice's offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;

namespace ALROLIO.Migration.Data
{
   internal sealed class LockData
   {
      private RawData _lockName;
      private RawData _offsetTimerId;
      private RawData _timerProgramming;
      private RawData _calenderProgramming;
      private RawData _userCodeChange;
      private RawData _automaticTimeSwitchover;
      private RawData _acceptCurrentTime;
      private RawData _serialNumber;

      /// <summary>
      /// 20 + 8 + 12 + 5 × 1 = 45.
      /// </summary>
      private const int DataLength = 45;

      /// <summary>
      /// Zero-based slot of the record in the file; for example, a lock in the third slice after a
      /// blank second slice gets 2, not 1.
      /// </summary>
      public int Index { get; private set; }

      public string LockName { get; private set; }

      public string OffsetTimerId { get; private set; }

      public SerialNumber SerialNumber { get; private set; }

      public bool TimerProgramming { get; private set; }

      public bool CalenderProgramming { get; private set; }

      public bool UserCodeChange { get; private set; }

      public bool AutomaticTimeSwitchover { get; private set; }

      public bool AcceptCurrentTime { get; private set; }

      public static IList<LockData> Load(string filePath)
      {
         var allData = File.ReadAllText(filePath);
         var rez = new List<LockData>();
         var i = 0;
         try
         {
            int index = 0;

            for (; i < allData.Length; i = i + DataLength)
            {
               var data = Parse(allData.Substring(i, DataLength));

               if (!data.IsEmpty)
               {
                  data.Index = index;
                  rez.Add(data);
               }

               // Counted outside the if, so blank slices still use up an index.
               index++;
            }
         }
         catch (Exception ex)
         {
            Exceptions.ExceptionHelper.RaiseMigrationException(filePath, i, ex);
         }

         return rez;
      }

      private bool IsEmpty
      {
         get
         {
            // Only the name decides emptiness, so a record with a blank name but a filled serial
            // number is dropped.
            return ParseHelper.IsEmpty(_lockName.Data);
         }
      }

      public static LockData Parse(string data)
      {
         var rez = new LockData();

         var position = 0;

         rez._lockName = ParseHelper.ReadRawData(data, ref position, 20);
         rez._offsetTimerId = ParseHelper.ReadRawData(data, ref position, 8);
         // In the record the order is name, timer id, serial number, then the flags, which differs
         // from the order of the field declarations.
         rez._serialNumber = ParseHelper.ReadRawData(data, ref position, 12);
         rez._timerProgramming = ParseHelper.ReadRawData(data, ref position, 1);
         rez._calenderProgramming = ParseHelper.ReadRawData(data, ref position, 1);
         rez._userCodeChange = ParseHelper.ReadRawData(data, ref position, 1);
         rez._automaticTimeSwitchover = ParseHelper.ReadRawData(data, ref position, 1);
         rez._acceptCurrentTime = ParseHelper.ReadRawData(data, ref position, 1);

         if (!rez.IsEmpty)
            rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         LockName = ParseHelper.RemoveZeroMarks(_lockName.Data.Trim());
         OffsetTimerId = ParseHelper.RemoveZeroMarks(_offsetTimerId.Data.Trim());
         // SerialNumber.Parse throws a ParseException on a quarter that is not hex, and that
         // exception reaches the catch in Load.
         SerialNumber = Data.SerialNumber.Parse(_serialNumber.Data);
         TimerProgramming = ParseHelper.IsChecked(_timerProgramming.Data);
         CalenderProgramming = ParseHelper.IsChecked(_calenderProgramming.Data);
         UserCodeChange = ParseHelper.IsChecked(_userCodeChange.Data);
         AutomaticTimeSwitchover = ParseHelper.IsChecked(_automaticTimeSwitchover.Data);
         AcceptCurrentTime = ParseHelper.IsChecked(_acceptCurrentTime.Data);
      }
   }
}
