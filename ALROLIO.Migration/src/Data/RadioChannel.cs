/*
 * Reads a file of fixed 15-character records, five 3-character fields each, and keeps only the
 * first field as LockChannel. Every record is added, blank ones too, so list positions follow the
 * record order in the file. Errors go to ExceptionHelper with the record offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{
   internal sealed class RadioChannel
   {
      private RawData _rfOld;
      private RawData _ekOld;
      private RawData _rfNew;
      private RawData _rfChange;
      private RawData _ekChange;

      /// <summary>
      /// 5 × 3 = 15.
      /// </summary>
      private const int DataLength = 15;

      public byte LockChannel { get; private set; }

      public static IList<RadioChannel> Load(string filePath)
      {
         var allData = File.ReadAllText(filePath);
         var rez = new List<RadioChannel>();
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

      private static RadioChannel Parse(string data)
      {
         var rez = new RadioChannel();

         var position = 0;

         rez._rfOld = ParseHelper.ReadRawData(data, ref position, 3);
         rez._ekOld = ParseHelper.ReadRawData(data, ref position, 3);
         rez._rfNew = ParseHelper.ReadRawData(data, ref position, 3);
         rez._rfChange = ParseHelper.ReadRawData(data, ref position, 3);
         rez._ekChange = ParseHelper.ReadRawData(data, ref position, 3);

         rez.ParseRawData();

         return rez;
      }

      private void ParseRawData()
      {
         ParseLockChannel();
      }

      private void ParseLockChannel()
      {
         try
         {
            // A blank first field gives channel 0 instead of failing, and "12 " gives 12.
            // Non-digit or over-255 text becomes a ParseException for LockChannel.
            LockChannel = !ParseHelper.IsEmpty(_rfOld.Data) ? byte.Parse(_rfOld.Data) : (byte)0;
         }
         catch (Exception)
         {
            throw new ParseException("LockChannel", _rfOld.Data, _rfOld.Position);
         }
      }
   }
}
