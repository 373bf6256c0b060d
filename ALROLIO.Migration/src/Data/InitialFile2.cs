/*
 * Reads the first line of a settings file and sets IsAutoDetectComPort when that line starts with
 * "SET". Read or parse errors go to ExceptionHelper with the path and the line position.
 */
using System;
using System.IO;
using ALROLIO.Migration.Common;

namespace ALROLIO.Migration.Data
{
   internal sealed class InitialFile2
   {
      private RawData _automaticComPortDetection;

      public bool IsAutoDetectComPort { get; private set; }

      public static InitialFile2 Load(string filePath)
      {
         var lines = File.ReadAllLines(filePath);
         var rez = new InitialFile2();
         var position = 0;
         try
         {
            rez._automaticComPortDetection = ParseHelper.ReadRawData(lines, ref position);

            rez.ParseRawData();
         }
         catch (Exception ex)
         {
            Exceptions.ExceptionHelper.RaiseMigrationException(filePath, position, ex);
         }

         return rez;
      }

      private void ParseRawData()
      {
         ParseIsAutoDetectComPort();
      }

      private void ParseIsAutoDetectComPort()
      {
         // The match is case-sensitive and leading spaces prevent it, so " SET" or "set" gives
         // false.
         IsAutoDetectComPort = _automaticComPortDetection.Data.StartsWith("SET");
      }
   }
}
