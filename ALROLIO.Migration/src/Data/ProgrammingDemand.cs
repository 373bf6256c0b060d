/*
 * Keeps the whole text of a file and answers, per lock number, whether it is marked by passing the
 * text and the number to ParseHelper.IsChecked.
 */
using System.IO;
using ALROLIO.Migration.Common;

namespace ALROLIO.Migration.Data
{
   internal sealed class ProgrammingDemand
   {
      private string _locksProg;

      public bool IsLockProg(int lockNum)
      {
         return ParseHelper.IsChecked(_locksProg, lockNum);
      }

      public static ProgrammingDemand Load(string filePath)
      {
         var data = File.ReadAllText(filePath);

         return new ProgrammingDemand() { _locksProg = data };
      }
   }
}
