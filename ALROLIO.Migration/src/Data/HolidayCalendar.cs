/*
 * Reads a file of fixed 21-character holiday records into HolidayCalendar objects and skips
 * records whose three fields are all blank. Load walks the text in 21-character steps. Parse
 * splits each step into a 10-character begin date, a 10-character end date and a 1-character type,
 * then ParseRawData converts them. The type is parsed first because ParseDate reads IsPermanent to
 * decide how to treat the dates. Any failure goes to ExceptionHelper with the file path and the
 * offset of the record being read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
   internal sealed class HolidayCalendar
   {
      private RawData _dateBegin;
      private RawData _dateEnd;
      private RawData _type;

      /// <summary>
      /// Sum of the field widths read in Parse: 10 + 10 + 1 = 21.
      /// </summary>
      private const int DataLength = 21;

      public DateTime DateBegin { get; private set; }

      public DateTime DateEnd { get; private set; }

      public bool IsPermanent { get; private set; }

      public static IList<HolidayCalendar> Load(string filePath)
      {
         var allData = File.ReadAllText(filePath);
         var rez = new List<HolidayCalendar>();
         var i = 0;
         try
         {
            // A trailing piece shorter than 21 characters makes Substring throw, which lands in
            // the catch with i at that piece's offset.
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
            // A record counts as empty only when all three fields are blank, so a record holding
            // just a type character is still parsed.
            if (ParseHelper.IsEmpty(_dateBegin.Data) && ParseHelper.IsEmpty(_dateEnd.Data) && ParseHelper.IsEmpty(_type.Data))
               return true;



            return false;
         }
      }

      private static HolidayCalendar Parse(string data)
      {
         var rez = new HolidayCalendar();

         var position = 0;

         rez._dateBegin = ParseHelper.ReadRawData(data, ref position, 10);
         rez._dateEnd = ParseHelper.ReadRawData(data, ref position, 10);
         rez._type = ParseHelper.ReadRawData(data, ref position, 1);

         if (!rez.IsEmpty)
            rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         // IsPermanent must be set before the dates are parsed, because ParseDate checks it.
         ParseIsPermanent();
         ParseBeginDate();
         ParseEndDate();
      }

      private void ParseIsPermanent()
      {
         IsPermanent = _type.Data == "1";
      }

      private void ParseBeginDate()
      {
         try
         {
            DateBegin = ParseDate(_dateBegin.Data);
         }
         catch (Exception)
         {
            // The inner error is replaced by a ParseException naming the field, its raw text and
            // its position in the record.
            throw new ParseException("DateBegin", _dateBegin.Data, _dateBegin.Position);
         }
      }

      private void ParseEndDate()
      {
         try
         {
            DateEnd = ParseDate(_dateEnd.Data);
         }
         catch (Exception)
         {
            throw new ParseException("DateEnd", _dateEnd.Data, _dateEnd.Position);
         }
      }

      private DateTime ParseDate(string data)
      {
         if (IsPermanent)
         {
            // For permanent entries each " - -" run in the date text is replaced with "8888"
            // before parsing; other entries are parsed unchanged.
            return ParseHelper.ParseDate(data.Replace(" - -", "8888"));
         }
         
         return ParseHelper.ParseDate(data);
      }
   }
}
