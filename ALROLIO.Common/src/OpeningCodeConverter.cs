using System.Linq;
using System.Text;

namespace ALROLIO.Common
{
    /// <summary>
    /// An opening code is typed on the lock keypad, whose keys carry a digit and symbols
    /// (1: + , - .; 2: A B C; ... 9: W X Y Z; 0: : ; _). The code is kept in symbol form and shown
    /// also as the digits of the keys.
    /// </summary>
    public static class OpeningCodeConverter
    {
        private static readonly string[] KeySymbols =
        {
            ":;_", "+,-.", "ABC", "DEF", "GHI", "JKL", "MNO", "PQRS", "TUV", "WXYZ"
        };

        /// <summary>
        /// The digits of the keys that carry the symbols (a digit stands for itself); null when a
        /// character is on no key.
        /// </summary>
        public static string SymbolsToNumbers(string symbols)
        {
            if (symbols == null)
                return null;
            var result = new StringBuilder(symbols.Length);
            foreach (var c in symbols)
            {
                if (char.IsDigit(c) && c < 128)
                {
                    result.Append(c);
                    continue;
                }
                var upper = char.ToUpperInvariant(c);
                var key = -1;
                for (var i = 0; i < KeySymbols.Length; i++)
                    if (KeySymbols[i].IndexOf(upper) >= 0)
                        key = i;
                if (key < 0)
                    return null;
                result.Append((char)('0' + key));
            }
            return result.ToString();
        }

        /// <summary>
        /// The first symbol of each digit's key; null when the text is not all digits.
        /// </summary>
        public static string NumbersToSymbols(string numbers)
        {
            if (numbers == null || !numbers.All(c => c >= '0' && c <= '9'))
                return null;
            return new string(numbers.Select(c => KeySymbols[c - '0'][0]).ToArray());
        }
    }
}
