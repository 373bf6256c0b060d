/*
 * Reads a file of fixed 11-character period records into Period objects and skips those whose
 * begin and end times are both blank. Each record is a one-character day followed by a 5-character
 * begin time and a 5-character end time. ParseRawData converts day, begin and end in that order.
 * Each step wraps its failure in a ParseException, which Load hands to ExceptionHelper with the
 * record offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
   internal sealed class Period
   {
      private RawData _day;
      private RawData _beginTime;
      private RawData _endTime;

      /// <summary>
      /// 1 + 5 + 5 = 11.
      /// </summary>
      private const int DataLength = 11;

      public byte Day { get; private set; }

      public TimeSpan BeginTime { get; private set; }

      public TimeSpan EndTime { get; private set; }

      public static IList<Period> Load(string filePath)
      {
         var allData = File.ReadAllText(filePath);
         var rez = new List<Period>();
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

      private bool IsEmpty
      {
         get
         {
            // The day field is ignored here, so a record holding only a day character is dropped,
            // while a record with just one of the two times is kept and parsed.
            if (ParseHelper.IsEmpty(_beginTime.Data) && ParseHelper.IsEmpty(_endTime.Data))
               return true;

            return false;
         }
      }

      private static Period Parse(string data)
      {
         var rez = new Period();

         var position = 0;

         rez._day = ParseHelper.ReadRawData(data, ref position, 1);
         rez._beginTime = ParseHelper.ReadRawData(data, ref position, 5);
         rez._endTime = ParseHelper.ReadRawData(data, ref position, 5);

         if (!rez.IsEmpty)
            rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         ParseDay();
         ParseBeginTime();
         ParseEndTime();
      }

      private void ParseDay()
      {
         try
         {
            // The day character is read as the digit it shows, so '1' becomes 1. This throws for
            // characters that are not digits.
            Day = Convert.ToByte(_day.Data[0].ToString());
         }
         catch (Exception)
         {
            throw new ParseException("Day", _day.Data, _day.Position);
         }
      }

      private void ParseBeginTime()
      {
         try
         {
            BeginTime = ParseHelper.ParseTime(_beginTime.Data);
         }
         catch (Exception)
         {
            throw new ParseException("BeginTime", _beginTime.Data, _beginTime.Position);
         }
      }

      private void ParseEndTime()
      {
         try
         {
            EndTime = ParseHelper.ParseTime(_endTime.Data);
         }
         catch (Exception)
         {
            throw new ParseException("EndTime", _endTime.Data, _endTime.Position);
         }
      }
   }
}
