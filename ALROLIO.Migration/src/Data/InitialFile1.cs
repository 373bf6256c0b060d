/*
 * Reads a line-based settings file and turns its values into a culture name, a COM port number and
 * a radio channel. Load reads four lines in order through a shared position and reads a fifth only
 * if the file has more lines. ParseRawData then converts the stored lines. Any failure goes to
 * ExceptionHelper with the path and the line position reached.
 */
using System;
using System.IO;
using ALROLIO.Migration.Common;

namespace ALROLIO.Migration.Data
{
   internal sealed class InitialFile1
   {
      private RawData _language;
      private RawData _comPort;
      private RawData _automaticComPortDetection;
      private RawData _radioChannelLockUnit;
      private RawData _radioChannelEKey;

      public string Culture { get; private set; }

      public byte ComPort { get; private set; }

      public byte RadioChannel { get; private set; }

      public static InitialFile1 Load(string filePath)
      {
         var lines = File.ReadAllLines(filePath);
         var rez = new InitialFile1();
         var position = 0;
         try
         {
            rez._language = ParseHelper.ReadRawData(lines, ref position);
            rez._comPort = ParseHelper.ReadRawData(lines, ref position);
            rez._automaticComPortDetection = ParseHelper.ReadRawData(lines, ref position);
            rez._radioChannelLockUnit = ParseHelper.ReadRawData(lines, ref position);
            // The fifth line is optional, and when it is absent _radioChannelEKey stays null;
            // ParseRawData does not read it.
            if (lines.Length > position)
               rez._radioChannelEKey = ParseHelper.ReadRawData(lines, ref position);
            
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
         ParseCulture();
         ParseComPort();
         ParseRadioChannel();
      }

      private void ParseCulture()
      {
         // Only these four exact names, after trimming, choose a non-English culture; anything
         // else, including blank, falls back to "en-us".
         switch (_language.Data.Trim())
         {
            case "English":
               Culture = "en-us";
               break;
            case "Deutsch":
               Culture = "de-de";
               break;
            case "Francais":
               Culture = "fr-fr";
               break;
            case "Nederlands":
               Culture = "nl-nl";
               break;
            default:
               Culture = "en-us";
               break;
         }
      }

      private void ParseComPort()
      {
         try
         {
            // The port comes from the third line, not from _comPort. The "USB-Port" text is
            // removed and the rest is parsed, so "USB-Port3" gives 3 and "USB-Port" alone leaves
            // blank text and so port 1. Non-digits or values over 255 throw.
            var comStr = _automaticComPortDetection.Data.Replace("USB-Port", string.Empty);
            if (ParseHelper.IsEmpty(comStr))
               ComPort = 1;
            else 
               ComPort = byte.Parse(comStr);
         }
         catch (Exception)
         {
            throw new Exceptions.ParseException("ComPort", _automaticComPortDetection.Data, _automaticComPortDetection.Position);
         }
      }

      private void ParseRadioChannel()
      {
         try
         {
            // byte.Parse accepts surrounding whitespace but throws on blank, non-numeric or
            // over-255 text, and that error becomes a ParseException for RadioChannel.
            RadioChannel = byte.Parse(_radioChannelLockUnit.Data);
         }
         catch (Exception)
         {
            throw new Exceptions.ParseException("RadioChannel", _radioChannelLockUnit.Data, _radioChannelLockUnit.Position);
         }
      }
   }
}
