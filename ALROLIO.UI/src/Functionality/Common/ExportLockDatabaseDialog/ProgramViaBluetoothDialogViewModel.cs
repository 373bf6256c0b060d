/*
 * Lists the locks of an export directory and programs their units over Bluetooth, either one lock
 * at a time from a button or all units at once. When the view is initialized, ParseDirectory reads
 * into Locks every XML file in DirPath whose name matches an entry in OriginalLocks, and BuildGui
 * then adds one button per lock to the view. Setting ProgramAllUnits to true asks for
 * confirmation. On Yes it runs a progress dialog for each unit in turn, shows a table of per-unit
 * results and closes this dialog with a true result. AdminCode, Adapter and the injected services
 * are passed on to every child dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.Xpf.Core;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.Common.ExportLockDatabaseDialog
{
    public class ProgramViaBluetoothDialogViewModel : DialogViewModelCommon<ProgramViaBluetoothDialog>
    {
        /// <summary>
        /// Backing field for ProgramAllUnits; it is set to true before the confirmation question
        /// and reset to false when the answer is No.
        /// </summary>
        private bool _programAllUnits;

        [Dependency]
        public IUnitsInteractionService InteractionService { get; set; }

        [Dependency]
        public ISettingsService SettingsService { get; set; }
        [Dependency]
        public UINotificationsService UINotificationsService { get; set; }



        /// <summary>
        /// Directory scanned for lock XML files; each unit's file name is combined with it.
        /// </summary>
        public String DirPath { get; set; }
        public String AdminCode { get; set; }
        /// <summary>
        /// Filled by ParseDirectory with one entry per matching XML file, in the order
        /// Directory.GetFiles returns them.
        /// </summary>
        public List<ProgrammingLock> Locks { get; private set; }
        public Adapter Adapter { get; set; }
        /// <summary>
        /// Only locks whose Name equals an XML file name without its extension are loaded.
        /// </summary>
        public IList<ILockPrgItem> OriginalLocks { get; set; }

        /// <summary>
        /// One row of the result table shown after programming all units.
        /// </summary>
        public class ExportResult
        {
            public String Status { get; set; }
            public String UnitName { get; set; }
            public String UnitType { get; set; }
            public String Message { get; set; }
        }

        /// <summary>
        /// A lock read from one XML file; Name is the file name without extension.
        /// </summary>
        public class ProgrammingLock
        {
            public String Name { get; set; }
            public List<ProgrammingUnit> Units { get; set; }
        }

        /// <summary>
        /// One Unit element of a lock file; Md5 is parsed from the hex text before the first dot of
        /// the unit's file name.
        /// </summary>
        public class ProgrammingUnit
        {
            public String Name { get; set; }
            public String UnitType { get; set; }
            public String MacAddress { get; set; }
            public Byte[] Md5 { get; set; }
            public String FileName { get; set; }
            public String Path { get; set; }


            /// <summary>
            /// Splits the colon-separated MAC text and parses each part as hex, so "AA:0B:01" gives
            /// {0xAA, 0x0B, 0x01}; null or empty text gives null, and any part that is not hex
            /// throws.
            /// </summary>
            public Byte[] MacAddressBytes => String.IsNullOrEmpty(MacAddress) ? null 
                : MacAddress.Split(':').Select(s => byte.Parse(s, NumberStyles.HexNumber)).ToArray();

        }

        /// <summary>
        /// Locks must be parsed before BuildGui, which creates one button per lock; the base
        /// initialization runs between the two.
        /// </summary>
        protected override void OnInitView(ProgramViaBluetoothDialog view)
        {
            ParseDirectory();
            base.OnInitView(view);
            BuildGui();

        }

        public Boolean ProgramAllUnits
        {
            get { return _programAllUnits; }
            set
            {
                _programAllUnits = value;
                // Setting false only stores the value, so nothing is asked or programmed.
                if (!_programAllUnits)
                    return;
                var res = DXMessageBox.Show(ProgramViaBluetoothDialogStrings.DoYoWantProgramAllUnits_ButtonCaption, 
                    View.Title, MessageBoxButton.YesNo);
                // On No the property is reset to false; that nested set returns at once, so no
                // second question is shown.
                if (res == MessageBoxResult.Yes)
                {
                    DoProgramAllUnits();
                    // The dialog closes with a true result after every unit was attempted,
                    // whatever each unit's outcome.
                    View.DialogResult = true;
                    View.Close();
                }
                else
                    ProgramAllUnits = false;
            }
        }

        /// <summary>
        /// Programs units one after another, lock by lock, each through its own progress dialog
        /// created with SilentClose. The dialog's Success and Message are read right after Activate
        /// returns and turned into an ExportResult. The collected results are shown together at the
        /// end, and a unit reported as failed does not stop the loop.
        /// </summary>
        private void DoProgramAllUnits()
        {
            var results = new List<ExportResult>();
            Locks.ForEach(loc => loc.Units.ForEach(unit => {
                var dialog = new PercentageProgressDialogViewModel
                {
                    AdminCode = AdminCode, 
                    Adapter = Adapter, 
                    Unit = unit, 
                    SettingsService = SettingsService,
                    UINotifications = UINotificationsService,
                    InteractionService = InteractionService,
                    SilentClose = true
                };
                    dialog.Activate();
                    results.Add(
                        new ExportResult
                        {
                            Status = dialog.Success ? ProgramViaBluetoothDialogStrings.Success : ProgramViaBluetoothDialogStrings.Failure,
                            Message = dialog.Message, UnitName = unit.Name, UnitType = unit.UnitType
                        });
                }
            ));
            var resDialog = new BluetoothUnitsExportResultDialogViewModel
            {
                ExportResults = results
            };
            resDialog.Activate();
        }

        private void ParseDirectory()
        {
            // Returns an attribute's value, or null when the attribute is absent.
            Func<XElement, string, string> attr =
                        (element, name) =>
                            {
                                var a = element.Attribute(name);
                                if (a == null)
                                    return null;
                                return a.Value;
                            };

            // Returns a child element's text, or null when the child is absent.
            Func<XElement, string, string> elem =
                        (element, name) =>
                        {
                            var a = element.Element(name);
                            if (a == null)
                                return null;
                            return a.Value;
                        };





            // Builds a lock from one XML file: each Unit element under the root becomes a
            // ProgrammingUnit, taking the type attribute and the Name, MAC and File child
            // elements. A File value of "0a1b.bin" gives a FileName of DirPath joined with
            // "0a1b.bin" and an Md5 of {0x0A, 0x1B}.
            Func<string, ProgrammingLock> parseLockFromFile = (filename) =>
            {
                var lockName = Path.GetFileNameWithoutExtension(filename);
                var document = XDocument.Parse(File.ReadAllText(filename));
                var units = document.Root == null
                    ? null
                    : document.Root.Elements("Unit").Select(element => new ProgrammingUnit
                     {
                         UnitType = attr(element, "type"),
                         Name = elem(element, "Name"),
                         MacAddress = elem(element, "MAC"),
                         FileName = Path.Combine(DirPath, elem(element, "File")),
                         Md5 = StringToByteArray(elem(element, "File").Split('.').First())
                     }).ToList();
                return new ProgrammingLock 
                {
                    Name = lockName,
                    Units = units
                };
            };

            // A file is taken only if it ends with ".xml" and its name without extension is one of
            // the original lock names; other files in DirPath are ignored.
            var origNames = OriginalLocks.Select(lk => lk.Name).ToList();
            Locks = Directory.GetFiles(DirPath)
                .Where(filename => filename.EndsWith(".xml") && origNames.Contains(Path.GetFileNameWithoutExtension(filename)))
                .Select(parseLockFromFile).ToList();
        }




        /// <summary>
        /// Reads each pair of characters as one hex byte, so "0aFF" gives {0x0A, 0xFF}. The input
        /// must have an even length, since an odd length makes the last two-character Substring
        /// throw; an empty string gives an empty array.
        /// </summary>
        public static byte[] StringToByteArray(String hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        /// <summary>
        /// Shows the button panel and adds one button per lock, labelled with the lock name; the
        /// lambda parameter is a ProgrammingLock. Each button opens a dialog for programming just
        /// that lock, passing on the same code, adapter and services.
        /// </summary>
        private void BuildGui()
        {
            View.StackPanel.Visibility = Visibility.Visible;
            Locks.ForEach(unit =>
                {
                    var button = new Button
                    {
                        Content = unit.Name, Margin = new Thickness(10, 10, 10, 0),
                        Command = new DelegateCommand(() =>
                        {
                            new ProgramSingleLockViaBluetoothDialogViewModel
                            {
                                AdminCode = AdminCode,
                                Lock = unit,
                                InteractionService = InteractionService,
                                UINotificationsService = UINotificationsService,
                                SettingsService = SettingsService,
                                Adapter = Adapter
                            }.Activate();
                        })
                    };
                    View.StackPanel.Children.Add(button);
                });
            // With more than eight buttons the vertical scroll bar is forced visible.
            if (Locks.Count > 8)
                View.ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
        }

        private void InitializeGui()
        {

        }
    }
}
