/*
 * Code-behind for the side panel that shows the USB state image, the client location, and a
 * background chosen for the application version. Both lookups are built once in the constructor.
 * SetUsbState and SetCurrentVersion only swap in the prepared images and brushes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ALROLIO.Versioning;

namespace ALROLIO
{
    /// <summary>
    /// Interaction logic for NavigationPanel.xaml
    /// </summary>
    public partial class NavigationPanel : UserControl
    {
        /// <summary>
        /// Starts at the enum's default of 0, ProgstationNotDetected, which matches the image set
        /// in the constructor.
        /// </summary>
        UsbState _currentState;
        /// <summary>
        /// One image per USB state, built once so that state changes only swap the image source.
        /// </summary>
        private Dictionary<UsbState, ImageSource> _usbImagesMap;

        /// <summary>
        /// Background image and label colors per application version. All three versions use a
        /// white outer background with black labels and differ only in the image.
        /// </summary>
        private Dictionary<AppVersion, BackgroundData> _backgroundMap;
        
        public NavigationPanel()
        {
            InitializeComponent();

            _usbImagesMap = new Dictionary<UsbState, ImageSource>();
            _usbImagesMap[UsbState.ProgstationNotDetected] = 
                new BitmapImage(new Uri("pack://application:,,,/Resources/Images/UsbStates/prog_not_detected.png"));
            _usbImagesMap[UsbState.WrongProgstation] = 
                new BitmapImage(new Uri("pack://application:,,,/Resources/Images/UsbStates/prog_wrong.png"));
            _usbImagesMap[UsbState.Ok] = 
                new BitmapImage(new Uri("pack://application:,,,/Resources/Images/UsbStates/prog_ok.png"));


            
            _backgroundMap = new Dictionary<AppVersion, BackgroundData>();
            _backgroundMap[AppVersion.Light] = new BackgroundData
            {
                ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/BackgroundMain_Light.jpg")),
                OuterBackground = Brushes.White,
                LabelsForeground = Brushes.Black
            };

            _backgroundMap[AppVersion.System] = new BackgroundData
            {
                ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/BackgroundMain_System.jpg")),
                OuterBackground = Brushes.White,
                LabelsForeground = Brushes.Black
            };

            _backgroundMap[AppVersion.SystemPlus] = new BackgroundData
            {
                ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/BackgroundMain_SystemPlus.jpg")),
                OuterBackground = Brushes.White,
                LabelsForeground = Brushes.Black
            };

            // A first SetUsbState call with ProgstationNotDetected changes nothing, because this
            // image is already shown.
            imgState.Source = _usbImagesMap[UsbState.ProgstationNotDetected];
        }

        /// <summary>
        /// Throws KeyNotFoundException for any version without an entry in _backgroundMap. The
        /// label brush is applied to all three text blocks so they stay readable on the background.
        /// </summary>
        public void SetCurrentVersion(AppVersion version)
        {
            BackgroundData data = _backgroundMap[version];
            imgBackground.Source = data.ImageSource;
            this.Background = data.OuterBackground;
            tblUsbCaption.Foreground = data.LabelsForeground;
            tblClientLocation.Foreground = data.LabelsForeground;
            tblCientLocationLabel.Foreground = data.LabelsForeground;
        }

        public void SetClientLocation(string location)
        {
            tblClientLocation.Text = location;
        }

        public void SetUsbState(UsbState state)
        {
            // The image is replaced only when the state actually changes, so repeated reports of
            // the same state do nothing.
            if (_currentState != state)
            {
                _currentState = state;
                imgState.Source = _usbImagesMap[_currentState];
            }
        }
    }

    /// <summary>
    /// Holds the visuals the panel applies for one application version.
    /// </summary>
    public class BackgroundData
    {
        public ImageSource ImageSource { get; set; }
        public Brush LabelsForeground { get; set; }
        public Brush OuterBackground { get; set; }
    }
}
