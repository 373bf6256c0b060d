/*
 * Reads a file of fixed 38-character offset timer records and keeps those whose key name is
 * neither blank nor "OFF". Each record holds a 20-character key name, two 5-character times and an
 * 8-character id. Shift compares the two times with each other, and IsBeginShift compares the
 * access time with the start time from OffsetTimerInitialFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;

namespace ALROLIO.Migration.Data
{
   internal sealed class OffsetTimer
   {
      private RawData _keyName;
      private RawData _time;
      private RawData _accessTime;
      private RawData _offsetTimerId;

      /// <summary>
      /// Key name that, after trimming, marks a record as empty.
      /// </summary>
      private const string EmptyOffsetName = "OFF";

      /// <summary>
      /// 20 + 5 + 5 + 8 = 38.
      /// </summary>
      private const int DataLength = 38;

      public string KeyName { get; private set; }

      public string OffsetTimerId { get; private set; }

      /// <summary>
      /// True when this record's access time equals the opening start time of the initial file, so
      /// the caller must pass an already loaded OffsetTimerInitialFile.
      /// </summary>
      public bool IsBeginShift(OffsetTimerInitialFile offsInit)
      {
         return AccessTime == offsInit.StartOpeningTime;
      }

      public TimeSpan Shift
      {
         get
         {
            // Time minus access time, so 08:30 against 08:00 gives +00:30 and 07:45 against 08:00
            // gives -00:15.
            return Time - AccessTime;
         }
      }

      public static IList<OffsetTimer> Load(string filePath)
      {
         var allData = File.ReadAllText(filePath);
         var rez = new List<OffsetTimer>();
         var i = 0;
         try
         {
            for (; i < allData.Length; i = i + DataLength)
            {
               var data = Parse(allData.Substring(i, DataLength));

               if (!data.IsEmpty)
                  rez.Add(data);
            }
         }
         catch (Exception ex)
         {
            Exceptions.ExceptionHelper.RaiseMigrationException(filePath, i, ex);
         }

         return rez;
      }

      private TimeSpan AccessTime { get; set; }

      private TimeSpan Time { get; set; }

      private bool IsEmpty
      {
         get
         {
            // The blank check runs first; because of the trim, "  OFF  " also counts as empty.
            return ParseHelper.IsEmpty(_keyName.Data) || _keyName.Data.Trim() == EmptyOffsetName;
         }
      }

      public static OffsetTimer Parse(string data)
      {
         var rez = new OffsetTimer();

         var position = 0;

         rez._keyName = ParseHelper.ReadRawData(data, ref position, 20);
         // The first time field is Time and the second is AccessTime.
         rez._time = ParseHelper.ReadRawData(data, ref position, 5);
         rez._accessTime = ParseHelper.ReadRawData(data, ref position, 5);
         rez._offsetTimerId = ParseHelper.ReadRawData(data, ref position, 8);

         if (!rez.IsEmpty)
            rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         KeyName = _keyName.Data.Trim();
         OffsetTimerId = _offsetTimerId.Data.Trim();
         ParseTime();
         ParseAcessTime();
      }

      private void ParseTime()
      {
         try
         {
            Time = ParseHelper.ParseTime(_time.Data);
         }
         catch (Exception)
         {
            throw new Exceptions.ParseException("Time", _time.Data, _time.Position);
         }
      }

      private void ParseAcessTime()
      {
         try
         {
            AccessTime = ParseHelper.ParseTime(_accessTime.Data);
         }
         catch (Exception)
         {
            throw new Exceptions.ParseException("AccessTime", _accessTime.Data, _accessTime.Position);
         }
      }
   }
}
