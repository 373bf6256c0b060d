/*
 * Reads a file of timer set records whose width depends on the number of periods. Each record is a
 * 3-character entry number, a 40-character name, one flag character per period, a 3-character
 * quantity and a 15-character id. Records with a blank name are skipped; for the rest only name
 * and id are trimmed and kept. IsPeriodInSet checks a period's flag in the raw flag text.
 */
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;

namespace ALROLIO.Migration.Data
{
   internal sealed class TimerSet
   {
      private RawData _entryNumber;
      private RawData _name;
      private RawData _selectedPeriods;
      private RawData _timersQuantity;
      private RawData _timerSetId;

      public string Name { get; private set; }

      public string TimerSetId { get; private set; }

      public bool IsPeriodInSet(int periodNum)
      {
         // Reads this record's untrimmed flag field, whose width was set by the periodsCount
         // passed to Load.
         return ParseHelper.IsChecked(_selectedPeriods.Data, periodNum);
      }

      public static IList<TimerSet> Load(string filePath, int periodsCount)
      {
         var allData = File.ReadAllText(filePath);
         // 3 + 40 + 3 + 15 = 61 fixed characters plus one per period, so 8 periods give
         // 69-character records.
         var dataLength = 61 + periodsCount;
         var i = 0;
         var rez = new List<TimerSet>();

         try
         {
            while (i < allData.Length)
            {
               // periodsCount must match the file's layout; a wrong value shifts every later field
               // and can make the last Substring throw.
               var data = Parse(allData.Substring(i, dataLength), periodsCount);

               if (!data.IsEmpty)
                  rez.Add(data);

               i = i + dataLength;
            }
         }
         catch (System.Exception ex)
         {
            Exceptions.ExceptionHelper.RaiseMigrationException(filePath, i, ex);
         }

         return rez;
      }

      private bool IsEmpty
      {
         get
         {
            return ParseHelper.IsEmpty(_name.Data);
         }
      }

      private static TimerSet Parse(string data, int periodsCount)
      {
         var rez = new TimerSet();

         var position = 0;

         rez._entryNumber = ParseHelper.ReadRawData(data, ref position, 3);
         rez._name = ParseHelper.ReadRawData(data, ref position, 40);
         rez._selectedPeriods = ParseHelper.ReadRawData(data, ref position, periodsCount);
         rez._timersQuantity = ParseHelper.ReadRawData(data, ref position, 3);
         rez._timerSetId = ParseHelper.ReadRawData(data, ref position, 15);

         if (!rez.IsEmpty)
            rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         Name = _name.Data.Trim();
         TimerSetId = _timerSetId.Data.Trim();
      }
   }
}
