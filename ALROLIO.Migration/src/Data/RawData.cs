/*
 * Pairs a field's raw text with the position it was read from, so a parse error can report where
 * the bad text came from.
 */
namespace ALROLIO.Migration.Data
{
   internal sealed class RawData
   {
      public RawData(string data, int position)
      {
         Data = data;
         Position = position;
      }

      public string Data { get; private set; }

      public int Position { get; private set; }
   }
}
