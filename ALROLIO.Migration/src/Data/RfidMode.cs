/*
 * Reads a line-based file: a first line kept raw, a second line that selects the operation mode,
 * and eight more lines of per-period flags. IsPeriodInGuestTimer answers for period numbers 0 to 7
 * and returns false outside that range.
 */
using System;
using System.IO;
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Common;

namespace ALROLIO.Migration.Data
{
   internal sealed class RfidMode
   {
      private string _creationDate;
      private string _rfidMode;
      private string[] _timersSelection;

      public OperationMode Mode { get; private set; }

      public bool IsPeriodInGuestTimer(int periodNum)
      {
         if (periodNum >= _timersSelection.Length || periodNum < 0)
            return false;

         return ParseHelper.IsChecked(_timersSelection[periodNum]);
      }

      public static RfidMode Load(string filePath)
      {
         var lines = File.ReadAllLines(filePath);
         var rez = new RfidMode();

         var position = 0;
         try
         {
            rez._creationDate = lines[position++];
            rez._rfidMode = lines[position++];

            rez.ParseRawData();

            // Filled after the mode is parsed. With fewer than ten lines, lines[i + position]
            // throws, and the reported position stays 2 because the loop does not advance
            // position.
            rez._timersSelection = new string[8];

            for (int i = 0; i < 8; i++)
            {
               rez._timersSelection[i] = lines[i + position].Trim();
            }
         }
         catch (Exception ex)
         {
            Exceptions.ExceptionHelper.RaiseMigrationException(filePath, position, ex);
         }

         return rez;
      }

      private void ParseRawData()
      {
         ParseMode();
      }

      private void ParseMode()
      {
         // Only "OBJEKT" selects Object mode; any other value, including blank, selects Hotel (card)
         // mode.
         if (_rfidMode.Trim() == "OBJEKT")
            Mode = OperationMode.Object;
         else
            Mode = OperationMode.Hotel;
      }
   }
}
