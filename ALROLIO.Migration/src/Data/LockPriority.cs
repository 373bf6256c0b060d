/*
 * Reads a file of fixed 12-character records, four 3-character fields each, and keeps only the
 * first field as a byte priority. Every record is added with no empty check. A blank priority
 * field therefore makes byte.Parse throw, which ends the load through ExceptionHelper with the
 * record offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
   internal sealed class LockPriority
   {
      private RawData _priority;
      private RawData _stub1;
      private RawData _stub2;
      private RawData _stub3;

      /// <summary>
      /// 4 × 3 = 12; the last three fields are read only so that each slice is consumed field by
      /// field.
      /// </summary>
      private const int DataLength = 12;

      public byte Priority { get; private set; }

      public static IList<LockPriority> Load(string filePath)
      {
         var allData = File.ReadAllText(filePath);
         var rez = new List<LockPriority>();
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

      private static LockPriority Parse(string data)
      {
         var rez = new LockPriority();

         var position = 0;

         rez._priority = ParseHelper.ReadRawData(data, ref position, 3);
         rez._stub1 = ParseHelper.ReadRawData(data, ref position, 3);
         rez._stub2 = ParseHelper.ReadRawData(data, ref position, 3);
         rez._stub3 = ParseHelper.ReadRawData(data, ref position, 3);

         rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         ParsePriority();
      }

      private void ParsePriority()
      {
         try
         {
            // Accepts "  5" or "005" as 5, while text over 255 or non-digit text throws and
            // becomes a ParseException for Priority.
            Priority = byte.Parse(_priority.Data);
         }
         catch (Exception)
         {
            throw new ParseException("Priority", _priority.Data, _priority.Position);
         }
      }
   }
}
