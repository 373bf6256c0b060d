/*
 * Validates the columns of a mobile-client CSV import and derives a 16-byte access key from a
 * serial number, a vendor identifier and a random key. The constructor maps each header name to a
 * validator that returns an empty string for a good value and an error text otherwise, and
 * HasErrors pairs a row's headers with its values, turning each non-empty text into a
 * CsvImportError. The import itself is handed to MobileClientCsvImporter, which gets the same data
 * service and hardware entry. BwGetAccessKey is static and uses the shared CrC instance for the
 * key's check byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LumenWorks.Framework.IO.Csv;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW;
using Unity;

using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.BL.Users
{
    public class CsvImporter : ICsvImporter
    {
        /// <summary>
        /// Two header layouts; the second is the first without the trailing Key-ID column.
        /// </summary>
        private readonly string[] _mobileClientHeaders = new[] { SerialNumberHeader, FirstNameHeader, LastNameHeader, RandomKeyHeader, IdentifierForVendorHeader, KeyIdHeader };
        private readonly string[] _mobileClientHeadersOld = new[] { SerialNumberHeader, FirstNameHeader, LastNameHeader, RandomKeyHeader, IdentifierForVendorHeader };

        /// <summary>
        /// Matches only a non-empty run of whole hex-digit pairs, so an odd count of digits or any
        /// other character fails.
        /// </summary>
        private readonly Regex _hexRegex = new Regex(@"^([0-9A-Fa-f]{2})+$");

        private const string SerialNumberHeader = "Serial number";
        private const string FirstNameHeader = "First name";
        private const string LastNameHeader = "Last name";
        private const string RandomKeyHeader = "Random key";
        private const string IdentifierForVendorHeader = "Identifier for vendor";
        private const string KeyIdHeader = "Key-ID";
        /// <summary>
        /// Static so the static BwGetAccessKey can reach it; CrC holds no fields.
        /// </summary>
        private static readonly CrC _CrC = new CrC();


        /// <summary>
        /// Whitespace-only text counts as present here, since only null and empty strings give the
        /// error.
        /// </summary>
        private readonly Func<string, string> _nameValidator = s => string.IsNullOrEmpty(s) ? ValidationStrings.StringEmptyError : string.Empty;

        private readonly Func<string, string> _ValidateValueEmpty = s => string.IsNullOrEmpty(s) ? ValidationStrings.StringEmptyError : string.Empty;


        private readonly Dictionary<string, Func<string, string>> _fieldToValidator;

        private readonly IUserDataService _userDataService;
        private readonly IHardwareEntry _hardwareEntry;

        public CsvImporter([Dependency]IUserDataService userDataService, [Dependency]IHardwareEntry hardwareEntry)
        {
            
            _userDataService = userDataService;
            _hardwareEntry = hardwareEntry;
            // Hex validators take lengths in bytes: a 4-byte serial needs 8 hex characters and
            // each 16-byte key needs 32. The hex closures read _hexRegex, which field initializers
            // have set before this body runs.
            _fieldToValidator =
                new Dictionary<string, Func<string, string>>
                {
                    {SerialNumberHeader, GetHexValidator(4)},
                    {FirstNameHeader, _nameValidator},
                    {LastNameHeader, _nameValidator},
                    {RandomKeyHeader, GetHexValidator(16)},
                    {IdentifierForVendorHeader, GetHexValidator(16)},
                    {KeyIdHeader, _ValidateValueEmpty}
                };
        }

        /// <param name="Sn">exit pin key serial number</param>
        /// <param name="IdfV">mobile serial number. actually it is mobile Identifier for vendor</param>
        /// <param name="RndKey">challenge. actually it is mobile 'random number'; </param>
        internal static byte[] BwGetAccessKey(byte[] Sn, byte[] IdfV, byte[] RndKey)
        {
            /*Algorithm is implemented according to
              * the receipt dated on 27.7.2015 .
              * */
            byte CrCValue;
            // These two buffers first hold RndKey's halves and are later overwritten with IdfV's
            // halves, so both RndKey passes must finish before that reload.
            byte[] RndKey_H = new byte[8]; byte[] RndKey_L = new byte[8];// 将 RndKey 分为高低各8个Byte， 用来与序号进行异或。
            // Only indices 0 to 15 of these 17-byte buffers are written, since each address table
            // is an ordering of 0 to 15; index 16 stays zero, and the returned TmpCode keeps that
            // 17-byte length.
            byte[] TmpCode1 = new byte[8 * 2 + 1]; byte[] TmpCode2 = new byte[8 * 2 + 1];// 临时生成的2组码， 交换Nibble 后， 希望能生成更好的随机数。
            byte[] TmpCode = new byte[8 * 2 + 1];// 2个法则(2 * 256制式)的结果作 XOR 所得的临时码。

            byte n; // 计数器

            // 把钥匙的8位随机数从16位码中抽出， 分为高低各八个Byte。
            for (n = 0; n < 8; n++)
                RndKey_H[n] = RndKey[n + 0];

            for (n = 0; n < 8; n++)
                RndKey_L[n] = RndKey[n + 8];

            byte v;

            // 把RndKey_L 按硬件地址编码拆解后 反转保存。
            // 21042115 为 64bit 结构的编码； 16133925 为 32bit 结构的编码。
            byte[] BitAddresss_95 = { 0, 1, 5, 8, 9, 10, 14, 15, 2, 3, 4, 6, 7, 11, 12, 13 };
            // Each table places the eight bytes built from the low half at its first eight
            // positions and those from the high half at its last eight.
            byte[] BitAddresss_35 = { 1, 2, 5, 6, 9, 12, 14, 15, 0, 3, 4, 7, 8, 10, 11, 13 };

            // 与序号异或的地方由 从0开始 改为 从 序号第4个Byte后3个bit的值作为起始地址。
            v = Sn[3];
            // Keeping the low three bits gives a start offset of 0 to 7; for Sn[3] = 0x0A, v = 2,
            // so TmpCode1[0] = L[2]^L[0], TmpCode1[1] = L[3]^L[1], and once v wraps past 7,
            // TmpCode1[14] = L[0]^L[6].
            v &= 0x07;

            for (n = 0; n < 8; n++)
            {
                TmpCode1[BitAddresss_95[n]] = (byte)(RndKey_L[v++] ^ RndKey_L[n]);
                // Without this wrap v would reach 8 and index past the eight-byte half.
                if (v > 7)
                    v = 0;
            }

            v = Sn[1];
            v &= 0x07;

            for (n = 0; n < 8; n++)
            {
                // The high half of RndKey, offset by the low bits of Sn[1], fills the positions
                // named in the table's second half.
                TmpCode1[BitAddresss_95[n + 8]] = (byte)(RndKey_H[v++] ^ RndKey_H[n]);
                if (v > 7)
                    v = 0;
            }

            // 把mob_SN的8位序号从16位码中抽出， 分为高低各八个Byte。
            for (n = 0; n < 8; n++)
                RndKey_H[n] = IdfV[n + 0];

            for (n = 0; n < 8; n++)
                RndKey_L[n] = IdfV[n + 8];

            // The IdfV halves go through the same rotate-and-XOR as RndKey, with Sn[0] and Sn[2]
            // as offsets and BitAddresss_35 as placement.
            v = Sn[0];
            v &= 0x07;

            for (n = 0; n < 8; n++)
            {
                TmpCode2[BitAddresss_35[n]] = (byte)(RndKey_L[v++] ^ RndKey_L[n]);
                if (v > 7)
                    v = 0;
            }

            v = Sn[2];
            v &= 0x07;

            for (n = 0; n < 8; n++)
            {
                TmpCode2[BitAddresss_35[n + 8]] = (byte)(RndKey_H[v++] ^ RndKey_H[n]);
                if (v > 7)
                    v = 0;
            }

            // 要再次交换tmp_code1 和 tmp_code2的高低nibble， 以制造更高的随机性。
            for (n = 0; n < 8; n++) // 先把前后各8byte接起来。
                TmpCode[n] = TmpCode2[n + 8];

            // Together these loops put TmpCode2's two 8-byte halves in swapped order, so in the
            // end TmpCode[n] = TmpCode2[n+8] ^ TmpCode1[n] and TmpCode[n+8] = TmpCode2[n] ^
            // TmpCode1[n+8].
            for (n = 0; n < 8; n++)
                TmpCode[n + 8] = TmpCode2[n + 0];

            for (n = 0; n < 8; n++) // 再 XORed by the biggest tmp_code1 and tmp_code2.
                TmpCode[n] ^= TmpCode1[n];

            for (n = 0; n < 8; n++) // 后 XORed by the second 8 byte of tmp_code1 and tmp_code2.
                TmpCode[n + 8] ^= TmpCode1[n + 8];

            // 计算 CRC8 并置入 TmpCode 里第16 Byte.
            CrCValue = Convert.ToByte(_CrC.CrC08(TmpCode, 15));

            // The CRC covers bytes 0 to 14 only, so writing it into byte 15 replaces the XOR
            // result there without changing the checked bytes.
            TmpCode[15] = CrCValue;

            return TmpCode;
            
        }




        /// <summary>
        /// The same import as the mobile-client importer's, whose rows and headers this class
        /// validates alike.
        /// </summary>
        public List<User> ImportMobileClientInfo(string filePath, out IList<CsvImportError> errorsLog)
        {
            List<CsvImportError> errors;
            // A new MobileClientCsvImporter is built on each call with this instance's services,
            // and its List of errors is handed out as the IList.
            var users = new MobileClientCsvImporter(_userDataService, _hardwareEntry).Import(filePath, out errors);
            errorsLog = errors;
            return users;
        }

        private bool HasErrors(int row, IEnumerable<string> values, IEnumerable<string> headers,
                               out List<CsvImportError> csvImportErrors)
        {
            // Zip stops at the shorter sequence, so surplus headers or values go unchecked, and a
            // header missing from _fieldToValidator throws KeyNotFoundException; the query runs
            // once, in the ToList below.
            var errors = headers.Zip(values, (h, v) => new {Header = h, Message = _fieldToValidator[h].Invoke(v)})
                                .Where(m => !m.Message.Equals(string.Empty));
            csvImportErrors = errors.Select(e => new CsvImportError(e.Message, row, e.Header)).ToList();
            return csvImportErrors.Count != 0;
        }

        private Func<string, string> GetHexValidator(int length)
        {
            return (s) =>
                       {
                           var result = string.Empty;
                           // Both checks run, so a value can collect both messages, and a null
                           // value throws on Length; with length 4, "0A1B2C3D" passes while
                           // "0A1B2C" fails the length check.
                           if (s.Length != length * 2)
                           {
                               result += string.Format(ValidationStrings.ValueLengthError, length * 2);
                           }
                           if (!_hexRegex.IsMatch(s))
                           {
                               result += ". " + ValidationStrings.ValueIncorrectError;
                           }
                           return result;
                       };
        }
    }
}
