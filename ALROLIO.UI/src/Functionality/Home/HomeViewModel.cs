/*
 * Supplies the home screen with the current client's location, a background chosen by application
 * version, and an image reflecting the programming-station USB state. Images and brushes live in
 * static maps filled once by the static constructor, and each getter looks up the entry for the
 * current state on every read. A handler on the USB watcher raises a change for the USB image, so
 * that picture follows the device while the other two properties are re-read only when the view
 * asks.
 */
using System.Collections.Generic;
using Unity;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common;
using System.Windows.Media;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.Versioning;

namespace ALROLIO.UI.Functionality.Home {
    public class HomeViewModel : FunctionalityViewModel {

        /// <summary>
        /// Holds an entry for exactly three states; a state without an entry makes UsbStateImage
        /// throw KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<UsbState, ImageSource> _usbImagesMap = new Dictionary<UsbState, ImageSource>();
        /// <summary>
        /// Only Light, System and SystemPlus have entries; another CurrentVersion makes Background
        /// throw.
        /// </summary>
        static readonly Dictionary<AppVersion, BackgroundData> _backgroundMap = new Dictionary<AppVersion, BackgroundData>();

        readonly IClientsManager _clientsManager;
        readonly IVersionStrategy _versionStrategy;
        readonly UsbDeviceWatcher _usbWatcher;

        /// <summary>
        /// Runs once before the type is first used, so every instance shares the same image and
        /// brush objects.
        /// </summary>
        static HomeViewModel() {
            _usbImagesMap[UsbState.ProgstationNotDetected] = ImageManager.GetImage("UsbStates/prog_not_detected.png");
            _usbImagesMap[UsbState.WrongProgstation] = ImageManager.GetImage("UsbStates/prog_wrong.png");
            _usbImagesMap[UsbState.Ok] = ImageManager.GetImage("UsbStates/prog_ok.png");

            _backgroundMap[AppVersion.Light] = new BackgroundData {
                Image = ImageManager.GetImage("BackgroundMain_Light.jpg"),
                OuterBackground = Brushes.White,
                LabelsForeground = Brushes.Black
            };
            _backgroundMap[AppVersion.System] = new BackgroundData {
                Image = ImageManager.GetImage("BackgroundMain_System.jpg"),
                OuterBackground = Brushes.White,
                LabelsForeground = Brushes.Black
            };
            _backgroundMap[AppVersion.SystemPlus] = new BackgroundData {
                Image = ImageManager.GetImage("BackgroundMain_SystemPlus.jpg"),
                OuterBackground = Brushes.White,
                LabelsForeground = Brushes.Black
            };
        }

        public HomeViewModel(IClientsManager clientsManager, IVersionStrategy versionStrategy, UsbDeviceWatcher usbWatcher)
        {
            _clientsManager = clientsManager;
            _versionStrategy = versionStrategy;
            _usbWatcher = usbWatcher;
            // Only UsbStateImage is refreshed on a state change; ClientLocation and Background
            // raise no notification here.
            _usbWatcher.StateChanged += (s, e) => RaisePropertyChanged(() => UsbStateImage);
        }

        public string ClientLocation {
            get {
                // Before a client is initialized the localized undefined caption is shown instead
                // of asking the manager for a location.
                return !_clientsManager.IsClientInitialized ?
                    ClientsViewStrings.UndefinedClientCaption :
                    _clientsManager.GetCurrentClientLocation();
            }
        }

        public BackgroundData Background {
            get { return _backgroundMap[_versionStrategy.CurrentVersion]; }
        }

        public ImageSource UsbStateImage {
            get { return _usbImagesMap[_usbWatcher.State]; }
        }

        public sealed class BackgroundData {
            public ImageSource Image { get; set; }
            public Brush LabelsForeground { get; set; }
            public Brush OuterBackground { get; set; }
        }
    }
}
