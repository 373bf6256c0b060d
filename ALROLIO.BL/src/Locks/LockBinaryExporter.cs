/*
 * Exports each lock in a list into one folder as an XML descriptor plus binary programming files.
 * For each lock, CreateXml builds a hash from the application version, the current time and a
 * random salt, then writes lock-NN.xml. That file lists {hash}.Lock.bin and one
 * {hash}.{UnitType}.bin per unit, and CreateXml returns the hash. CreateBinaryFiles then has the
 * hardware layer produce those files and renames them to the listed names. The lock counter is
 * instance state that is reset at the start of each Export call, so numbering restarts at 01 for
 * every export.
 */
using Microsoft.Practices.ObjectBuilder2;
using Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using ALROLIO.BL.Locks.Programming;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.HW;
using ALROLIO.Localization;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Versioning;

namespace ALROLIO.BL.Locks
{
    class LockBinaryExporter : ILockBinaryExporter
    {
        private readonly AlrolioContext _context;
        private readonly IVersionStrategy _versionStrategy;
        private readonly IHardwareEntry _hardwareEntry;
        private readonly ISettingsService _settingsService;

        public LockBinaryExporter([Dependency] AlrolioContext context, [Dependency] IVersionStrategy versionStrategy,
            [Dependency] IHardwareEntry hardwareEntry, [Dependency] ISettingsService settingsService)
        {
            _context = context;
            _versionStrategy = versionStrategy;
            _hardwareEntry = hardwareEntry;
            _settingsService = settingsService;
        }

        private string AlrolioVersion() => _versionStrategy.CurrentVersion.ToString();
        /// <summary>
        /// Day-month-year with 24-hour time to the second, in local time; it feeds both the XML and
        /// the hash.
        /// </summary>
        private string CurrentTime() => String.Format(@"{0:dd-MM-yyyy HH:mm:ss}", DateTime.Now);
        /// <summary>
        /// Random.Next gives a non-negative int, and D10 pads it to ten digits, e.g. 42 becomes
        /// "0000000042".
        /// </summary>
        private string Salt() => _random.Next().ToString("D10");
        private void ResetLockIndex() => _lockIndex = 0;

        /// <summary>
        /// Counts locks within one Export call; it is pre-incremented, so the first lock gets 1.
        /// </summary>
        private int _lockIndex;
        private readonly Random _random = new Random();

        public void Export(List<Lock> locks, string folderPath)
        {
            ResetLockIndex();
            locks.ForEach(@lock =>
            {
                ExportLock(@lock, folderPath);
            });
        }

        private void ExportLock(Lock @lock, string folderPath)
        {
            // The XML must be written first because it produces the hash that names the binary
            // files.
            int num = ++_lockIndex;
            string hash = CreateXml(@lock, num, folderPath);
            CreateBinaryFiles(@lock, hash, folderPath);
        }

        /// <summary>
        /// Writes the lock's full programming image as {hash}.Lock.bin and each unit's file as
        /// {hash}.{UnitType}.bin, the files the XML lists. The hardware layer exports them into a
        /// scratch folder (image, summary, then the unit files in the lock's unit order), from
        /// where they are renamed.
        /// </summary>
        private void CreateBinaryFiles(Lock @lock, string hash, string folderPath)
        {
            string scratchFolder = Path.Combine(folderPath, hash);
            Directory.CreateDirectory(scratchFolder);
            try
            {
                var fileNames = new List<string>();
                string error;
                bool exported = _hardwareEntry.ExportLock(scratchFolder, _settingsService.AdminCode, _settingsService.DatabaseIdentifier,
                    @lock.SerialNumber_n, false, CommonProgrammingData.CreateFromDb(_context), new LockProgData(@lock),
                    new LockPrgItem(@lock) { RelatedUnits = @lock.Units.Select(unit => new UnitPrgItem(unit)).ToList<IPrgItem>() },
                    LangsManager.GetKeypadStrings(_settingsService.KeypadCulture), _versionStrategy.CurrentVersion, false, string.Empty, string.Empty, fileNames,
                    _settingsService.UseReadHistoryPassword, _settingsService.UseDisplayHistoryPassword, _settingsService.DisplayHistoryPassword, out error);
                // The hardware layer may report failure without an error text; the localized
                // generic message is used then.
                if (!exported)
                    throw new BlException(error ?? ExportLockDatabaseDialogViewModelStrings.ExportFailed);

                // The first two reported names are skipped as the image and summary. The remaining
                // names map to units by position, so their order must follow @lock.Units.
                List<string> unitFiles = fileNames.Skip(2).ToList();
                // The image is the one .bin in the scratch folder that is not a unit file; Single
                // throws if there is no such file or more than one.
                string imageFile = Directory.GetFiles(scratchFolder, "*.bin").Single(f => !unitFiles.Contains(Path.GetFileName(f)));
                MoveFile(imageFile, Path.Combine(folderPath, $"{hash}.Lock.bin"));

                int unitIndex = 0;
                @lock.Units.ForEach(unit =>
                {
                    string typeStr = unit.ProductTypeTyped.ToString();
                    // unitIndex is captured and advanced across iterations, so the n-th unit takes
                    // the n-th unit file.
                    MoveFile(Path.Combine(scratchFolder, unitFiles[unitIndex++]), Path.Combine(folderPath, $"{hash}.{typeStr}.bin"));
                });
            }
            finally
            {
                // Runs on success and on failure, removing the scratch folder and anything left in
                // it.
                Directory.Delete(scratchFolder, true);
            }
        }

        private static void MoveFile(string source, string target)
        {
            // File.Move throws when the target already exists, so an earlier export's file is
            // deleted first.
            if (File.Exists(target))
                File.Delete(target);
            File.Move(source, target);
        }

        private string CreateXml(Lock @lock, int num, string folderPath)
        {
            string alrolioVersion = AlrolioVersion();
            string currentTime = CurrentTime();
            string salt = Salt();
            string hash = ComputeHash(alrolioVersion, currentTime, salt);
            // The 00 format pads to at least two digits: 3 gives lock-03.xml, and 123 gives
            // lock-123.xml.
            string xmlFileName = $"lock-{num:00}.xml";
            XElement filesElement = new XElement("Files",
             new XElement("File",
                 new XAttribute("type", "Lock"), $"{hash}.Lock.bin"));
            @lock.Units.ForEach(unit =>
            {
                string typeStr = unit.ProductTypeTyped.ToString();
                filesElement.Add(new XElement("File",
                        new XAttribute("type", typeStr), $"{hash}.{typeStr}.bin"));
            });
            XDocument xdoc = new XDocument(
                 new XElement("LockExportInfo",
                     new XAttribute("AlrolioVersion", alrolioVersion),
                     new XAttribute("CreationTime", currentTime),
                     new XAttribute("Salt", salt),
                     new XElement("Lock",
                        new XElement("Name", @lock.Name),
                        new XElement("MAC", @lock.MacAddress)
                     ), filesElement
                ));
            xdoc.Save(Path.Combine(folderPath, xmlFileName));
            return hash;
        }

        //appVersion + current time + salt
        private string ComputeHash(string appVersion, string currentTime, string salt)
        {
            MD5 md5 = MD5.Create();
            // The parts are joined without separators in the same order they appear in the XML
            // attributes.
            string arr = $"{appVersion}{currentTime}{salt}";

            // ASCII encoding turns any non-ASCII character into '?'.
            byte[] input = Encoding.ASCII.GetBytes(arr);

            byte[] hash = md5.ComputeHash(input);

            StringBuilder sBuilder = new StringBuilder();
            // Each of MD5's 16 bytes becomes two uppercase hex digits, giving a 32-character hash.
            hash.ForEach(b => { sBuilder.Append(b.ToString("X2")); });
            return sBuilder.ToString();
        }

        public void Dispose()
        {

        }
    }
}
