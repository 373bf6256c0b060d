/*
 * Reads a file of fixed 55-character records and keeps both fields trimmed; each record is a
 * 15-character timer set id followed by a 40-character name. Every slice is added, blank ones
 * included, so list positions match record order. Errors go to ExceptionHelper with the slice
 * offset, including a trailing slice shorter than 55 characters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
   internal sealed class LockPermanentTimer
   {
      private RawData _timerSetName;
      private RawData _timerSetId;

      private const int DataLength = 55;

      public string TimerSetName { get; private set; }

      public string TimerSetId { get; private set; }

      public static IList<LockPermanentTimer> Load(string filePath)
      {
         var allData = File.ReadAllText(filePath);
         var rez = new List<LockPermanentTimer>();
         var i = 0;
         try
         {
            for (; i < allData.Length; i = i + DataLength)
            {
               rez.Add(Parse(allData.Substring(i, DataLength)));
            }
         }
         catch (Exception ex)
         {
            Exceptions.ExceptionHelper.RaiseMigrationException(filePath, i, ex);
         }

         return rez;
      }

      private static LockPermanentTimer Parse(string data)
      {
         var rez = new LockPermanentTimer();

         var position = 0;

         // The id comes first in the record even though the name is declared first; 15 + 40 = 55.
         rez._timerSetId = ParseHelper.ReadRawData(data, ref position, 15);
         rez._timerSetName = ParseHelper.ReadRawData(data, ref position, 40);

         rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         TimerSetName = _timerSetName.Data.Trim();
         TimerSetId = _timerSetId.Data.Trim();
      }
   }
}
