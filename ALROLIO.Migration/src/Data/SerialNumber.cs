/*
 * Splits a 12-character serial number into four 3-character quarters, checks each as a hex byte
 * and keeps it trimmed. If any quarter is blank, all four become empty strings and IsEmpty is set,
 * so a partly filled number counts as no number.
 */
using System;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Data;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
   internal sealed class SerialNumber
   {
      private RawData _q1;
      private RawData _q2;
      private RawData _q3;
      private RawData _q4;

      public const int DataLength = 12;

      public string Q1 { get; private set; }

      public string Q2 { get; private set; }

      public string Q3 { get; private set; }

      public string Q4 { get; private set; }

      public bool IsEmpty { get; private set; }

      public static SerialNumber Parse(string data)
      {
         var rez = new SerialNumber();

         var position = 0;

         rez._q1 = ParseHelper.ReadRawData(data, ref position, 3);
         rez._q2 = ParseHelper.ReadRawData(data, ref position, 3);
         rez._q3 = ParseHelper.ReadRawData(data, ref position, 3);
         rez._q4 = ParseHelper.ReadRawData(data, ref position, 3);

         rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         Q1 = ParseSerialQuarter(_q1, "SerialNumber_Q1");
         Q2 = ParseSerialQuarter(_q2, "SerialNumber_Q2");
         Q3 = ParseSerialQuarter(_q3, "SerialNumber_Q3");
         Q4 = ParseSerialQuarter(_q4, "SerialNumber_Q4");

         // For example, quarters " 1A", " 2B", "   ", " 4C" leave Q3 null, so all four are cleared
         // and IsEmpty is true.
         if (Q1 == null || Q2 == null || Q3 == null || Q4 == null)
         {
            Q1 = string.Empty;
            Q2 = string.Empty;
            Q3 = string.Empty;
            Q4 = string.Empty;

            IsEmpty = true;
         }
      }

      private string ParseSerialQuarter(RawData qData, string propName)
      {
         // Blank returns null rather than throwing, so that ParseRawData can clear all four
         // quarters.
         if (ParseHelper.IsEmpty(qData.Data))
            return null;

         byte qTest;

         // HexNumber allows surrounding spaces and hex digits only, so " 7F" passes, while "1FF"
         // fails as over 255 and "0x1" fails on the prefix.
         if(!byte.TryParse(qData.Data, System.Globalization.NumberStyles.HexNumber, null, out qTest))
         {
            throw new ParseException(propName, qData.Data, qData.Position);
         }

         return qData.Data.Trim();
      }
   }
}
