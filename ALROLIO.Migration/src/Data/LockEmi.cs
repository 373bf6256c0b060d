/*
 * Keeps the whole text of a file and answers, per lock number, whether it is marked by passing the
 * text and the number to ParseHelper.IsChecked.
 */
using System.IO;
using ALROLIO.Migration.Common;

namespace ALROLIO.Migration.Data
{
   internal sealed class LockEmi
   {
      private string _locksEmi;

      public bool IsLockEmi(int lockNum)
      {
         return ParseHelper.IsChecked(_locksEmi, lockNum);
      }

      public static LockEmi Load(string filePath)
      {
         var data = File.ReadAllText(filePath);

         return new LockEmi() { _locksEmi = data };
      }
   }
}
