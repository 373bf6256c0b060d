/*
 * Reads a five-line settings file and parses the second and third lines as the opening start and
 * end times. The first, fourth and fifth lines are read only to move the position and are kept
 * raw. Any failure goes to ExceptionHelper with the path and the line position reached.
 * OffsetTimer.IsBeginShift compares its access time against StartOpeningTime.
 */
using System;
using System.IO;
using ALROLIO.Migration.Common;

namespace ALROLIO.Migration.Data
{
   internal sealed class OffsetTimerInitialFile
   {
      private RawData _creationDate;
      private RawData _startOpeningTime;
      private RawData _endOpeningTime;
      private RawData _reserv01;
      private RawData _reserv02;

      public TimeSpan StartOpeningTime { get; private set; }

      public TimeSpan EndOpeningTime { get; private set; }

      public static OffsetTimerInitialFile Load(string filePath)
      {
         var lines = File.ReadAllLines(filePath);
         var rez = new OffsetTimerInitialFile();
         var position = 0;
         try
         {
            rez._creationDate = ParseHelper.ReadRawData(lines, ref position);
            rez._startOpeningTime = ParseHelper.ReadRawData(lines, ref position);
            rez._endOpeningTime = ParseHelper.ReadRawData(lines, ref position);
            rez._reserv01 = ParseHelper.ReadRawData(lines, ref position);
            rez._reserv02 = ParseHelper.ReadRawData(lines, ref position);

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
         ParseStartOpeningTime();
         // The end time is parsed after the start time, so a bad start time stops the parse before
         // the end time is tried.
         ParseEndOpeningTime();
      }

      private void ParseStartOpeningTime()
      {
         try
         {
            StartOpeningTime = ParseHelper.ParseTime(_startOpeningTime.Data);
         }
         catch (Exception)
         {
            // A bad time becomes a ParseException naming the field, its raw text and its line
            // position.
            throw new Exceptions.ParseException("StartOpeningTime", _startOpeningTime.Data, _startOpeningTime.Position);
         }
      }

      private void ParseEndOpeningTime()
      {
         try
         {
            EndOpeningTime = ParseHelper.ParseTime(_endOpeningTime.Data);
         }
         catch (Exception)
         {
            throw new Exceptions.ParseException("EndOpeningTime", _endOpeningTime.Data, _endOpeningTime.Position);
         }
      }
   }
}
