using System.Collections.Generic;
using System.Linq;

namespace ALROLIO.Common
{
    public static class EntityNameGenerator
    {
        /// <summary>
        /// "prefix N" with the smallest N from 1 that no existing name has.
        /// </summary>
        public static string GenerateNumericName(IEnumerable<string> existingNames, string prefix)
        {
            var names = new HashSet<string>(existingNames.Where(n => n != null));
            var number = 1;
            while (names.Contains(string.Format("{0} {1}", prefix, number)))
                number++;
            return string.Format("{0} {1}", prefix, number);
        }

        /// <summary>
        /// name itself when no existing name has it, else name followed by the smallest free N from 1.
        /// </summary>
        public static string GenerateUniqueName(IEnumerable<string> existingNames, string name)
        {
            var names = new HashSet<string>(existingNames.Where(n => n != null));
            if (!names.Contains(name))
                return name;
            var number = 1;
            while (names.Contains(name + number))
                number++;
            return name + number;
        }
    }
}
