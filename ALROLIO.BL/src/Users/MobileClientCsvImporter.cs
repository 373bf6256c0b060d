/*
 * Reads a semicolon-separated CSV file of mobile-device users and turns each valid row into a new
 * User. Import checks the header row first; if that check fails, it returns no users and a single
 * error at row 0. Otherwise each record is checked field by field with the validators in
 * _fieldValidators, which are keyed by column name. A row with any bad field is skipped and its
 * errors are added to the log. Valid rows go to CreateUser, which converts the hex fields to bytes
 * and gets the device access code from the hardware layer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LumenWorks.Framework.IO.Csv;
using ALROLIO.Common;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.BL.Users
{
    public partial class MobileClientCsvImporter : IMobileClientCsvImporter
    {
        #region Headers
        private const string SerialNumberHeader = "Serial number";
        private const string FirstNameHeader = "First name";
        private const string LastNameHeader = "Last name";
        private const string RandomKeyHeader = "Random key";
        private const string IdentifierForVendorHeader = "Identifier for vendor";
        private const string KeyIdHeader = "Key-ID";

        private static readonly string[] _headers =
            { SerialNumberHeader, FirstNameHeader, LastNameHeader, RandomKeyHeader, IdentifierForVendorHeader, KeyIdHeader };

        /// <summary>
        /// Headers number for file created with the new mobile program version.
        /// </summary>
        private const int NewVersionHeadersNumber = 6;

        /// <summary>
        /// Headers number for file created with the old mobile program version.
        /// </summary>
        private const int OldVersionHeadersNumber = 5;
        #endregion
        
        private const char Delimiter = ';';

        private readonly IUserDataService _userDataService;
        private readonly IHardwareEntry _hardwareEntry;

        /// <summary>
        /// This field is static but rebuilt by each constructor call. Every header passed to
        /// ValidateUserData must be a key here, or the lookup throws.
        /// </summary>
        private static Dictionary<string, Func<string, string>> _fieldValidators;

        public MobileClientCsvImporter(IUserDataService userDataService, IHardwareEntry hardwareEntry)
        {
            _userDataService = userDataService;
            _hardwareEntry = hardwareEntry;

            // The serial number must be 4 bytes (8 hex digits), and the random key and vendor
            // identifier 16 bytes (32 digits). The names and Key-ID only need to be non-empty.
            _fieldValidators = new Dictionary<string, Func<string, string>>
            {
                { SerialNumberHeader, GetHexValidator(4) },
                { FirstNameHeader, ValidateValueEmpty },
                { LastNameHeader, ValidateValueEmpty },
                { RandomKeyHeader, GetHexValidator(16) },
                { IdentifierForVendorHeader, GetHexValidator(16) },
                { KeyIdHeader, ValidateValueEmpty }
            };
        }

        /// <summary>
        /// Imports users data from file.
        /// In case of incorrect data returns empty collection and incorrect fields errors.
        /// </summary>
        /// <param name="filePath">Csv file location path.</param>
        public List<User> Import(string filePath, out List<CsvImportError> errorsLog)
        {
            errorsLog = new List<CsvImportError>();
            using (var sr = new StreamReader(filePath))
            using (var reader = new CsvReader(sr, true, Delimiter))
            {
                string[] usedHeaders;
                
                // Besides accepting or rejecting the file, this returns the columns actually
                // present. Validation and CreateUser work only on those columns.
                if (!ValidateHeaders(reader, out usedHeaders))
                {
                    errorsLog.Add(new CsvImportError(UsersViewStrings.CsvWrongHeadersError, 0, ""));
                    return Enumerable.Empty<User>().ToList();
                }

                var list = new List<User>();

                while (reader.ReadNextRecord())
                {
                    // A bad row is dropped without stopping the import, so the result can hold
                    // fewer users than the file has rows.
                    if (!ValidateUserData(reader, usedHeaders, errorsLog))
                    {
                        continue;
                    }

                    list.Add(CreateUser(reader, usedHeaders));
                }

                return list;
            }
        }

        private bool ValidateUserData(CsvReader reader, string[] headers, List<CsvImportError> errors)
        {
            // Errors are gathered per row so the return value reflects this row alone. The
            // caller's log collects errors from every row.
            var rowErrors = new List<CsvImportError>();
            foreach (var header in headers)
            {
                var value = reader[header];
                var validator = _fieldValidators[header];
                var error = validator(value);
                if (error != null)
                {
                    // CurrentRecordIndex counts data records from zero, after the header row, so
                    // the first data row is reported as row 1.
                    rowErrors.Add(new CsvImportError(error, (int)reader.CurrentRecordIndex + 1, header));
                }
            }

            errors.AddRange(rowErrors);

            return rowErrors.Count == 0;
        }

        private string ValidateValueEmpty(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return ValidationStrings.StringEmptyError;
            }

            return null;
        }

        private Func<string, string> GetHexValidator(int bytesLength)
        {
            // The tripled braces in the interpolated string produce ^(([0-9A-F]{2}){N})$. For
            // bytesLength 4 this accepts exactly four hex pairs, such as "0a1B2C3D", in any letter
            // case.
            var hexRegex = new Regex($"^(([0-9A-F]{{{2}}}){{{bytesLength}}})$", RegexOptions.IgnoreCase);

            return value =>
            {
                var emptyError = ValidateValueEmpty(value);
                if (emptyError != null)
                {
                    return emptyError;
                }

                // Length is checked before the pattern so a wrong-length value gets its own
                // message. For example, "0A1B2C" checked against 4 bytes has length 6, not 8, and
                // returns ValueLengthError with 8.
                var valueLength = bytesLength * 2;
                if (value.Length != valueLength)
                {
                    return String.Format(ValidationStrings.ValueLengthError, valueLength);
                }

                if (!hexRegex.IsMatch(value))
                {
                    return ValidationStrings.ValueIncorrectError;
                }
                return null;
            };
        }

        private User CreateUser(CsvReader reader, string[] headers)
        {
            var user = _userDataService.CreateUser();

            user.UserDetail.FirstName = reader[FirstNameHeader];
            user.UserDetail.LastName = reader[LastNameHeader];

            // These conversions depend on the row having passed the hex validators, which fixed
            // the sizes at 4, 16 and 16 bytes.
            var serialNumber = StringExtensions.Hex2ByteArray(reader[SerialNumberHeader]);
            var vendor = StringExtensions.Hex2ByteArray(reader[IdentifierForVendorHeader]);
            var offlineKey = StringExtensions.Hex2ByteArray(reader[RandomKeyHeader]);

            user.SmartDeviceSerialNumber = serialNumber;
            user.SmartDeviceCode = _hardwareEntry.GetAccessKey(serialNumber, vendor, offlineKey);
            // If the file has no Key-ID column, SmartDeviceKey keeps whatever value the user data
            // service's CreateUser gave it.
            if (headers.Contains(KeyIdHeader))
            {
                user.SmartDeviceKey = reader[KeyIdHeader];
            }

            return user;
        }
    }
}
