/*
 * Scans a webcam feed for a QR code holding four labelled lines (an AES key, a serial number, a
 * MAC address and a unit type number) and shows the decoded values. The constructor opens the
 * default camera, and each NewFrame callback stores and repaints the frame, then decodes it.
 * Decoded text goes through ScanResult.Parse. On success, UpdateData fills the text boxes and
 * properties on the UI thread and the save command is queried again. A parse failure closes the
 * dialog with ScanningSucceed false. In both cases the camera is stopped after the first code
 * found.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ALROLIO.HW.Data;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using DrawingPoint = System.Drawing.Point;
using DrawingColor = System.Drawing.Color;
using WinFormsPictureBox = System.Windows.Forms.PictureBox;
using WinFormsPaintEventArgs = System.Windows.Forms.PaintEventArgs;

namespace ALROLIO.UI.Functionality.Common.ScanQrConfigDialog
{
    public partial class ScanQrSerialNumberMacAesDialog
    {
        /// <summary>
        /// Its CanExecute checks the byte lengths of the scanned values, and OnImageCaptured raises
        /// CanExecuteChanged after filling them.
        /// </summary>
        public DelegateCommand ScanQrCodeCommand { get; private set; }
        [Microsoft.Practices.Unity.Dependency]
        public UINotificationsService UiNotificationsService { get; set; }
        /// <summary>
        /// Hex text of the AES key exactly as scanned, kept alongside the parsed bytes in AesCode.
        /// </summary>
        public string AesCodeString { get; private set; }
        public UnitType UnitType { get; private set; }
        public bool ScanningSucceed { get; private set; }
        public string Message { get; private set; }

        private Touchless.Vision.Camera.CameraFrameSource _frameSource;
        private readonly ZXing.BarcodeReader _barcodeReader = new ZXing.BarcodeReader();
        private byte[] _serialNumber;
        public byte[] SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                _serialNumber = value;
                // The setter's method name is set_SerialNumber, so Substring(4) strips the set_
                // prefix to get the property name; the MAC and AES setters work the same way.
                string propertyName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                Dispatcher.Invoke(new Action(() => RaisePropertyChanged(propertyName)));
            }
        }

        private byte[] _macAddress;
        public byte[] MacAddress
        {
            get { return _macAddress; }
            set
            {
                _macAddress = value;
                string propertyName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                Dispatcher.Invoke(new Action(() => RaisePropertyChanged(propertyName)));
            }
        }

        private byte[] _aesCode;
        public byte[] AesCode
        {
            get { return _aesCode; }
            set
            {
                _aesCode = value;
                string propertyName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                Dispatcher.Invoke(new Action(() => RaisePropertyChanged(propertyName)));
            }
        }

        private bool _isSaveButtonEnabled = true;
        /// <summary>
        /// Set by the first StopWebCam call so the camera is released once, whichever path stops it
        /// first.
        /// </summary>
        private bool _stopped;
        /// <summary>
        /// Corner points of the last decoded code, set by DrawCapture before the overlay painter is
        /// subscribed.
        /// </summary>
        private DrawingPoint[] _caprurePoints;

        public ScanType ScanType { get; set; }

        public bool IsSaveButtonEnabled
        {
            get { return _isSaveButtonEnabled; }
            set
            {
                _isSaveButtonEnabled = value;
                string methodName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                RaisePropertyChanged(methodName);
            }
        }

        private Image _latestFrame;

        public ScanQrSerialNumberMacAesDialog()
        {
            InitializeComponent();
            // Every new dialog starts with the Lock scan type; the public setter lets callers
            // change it.
            ScanType = ScanType.Lock;
            ScanQrCodeCommand = new DelegateCommand(ScanQrCommandExecute, ScanQrCodeCommandCanExecute);

            var camera = Touchless.Vision.Camera.CameraService.DefaultCamera;
            if (camera != null)
            {
                try
                {
                    // Capture size is applied to the camera and again through the frame source:
                    // 640 by 480 at 20 frames per second.
                    camera.CaptureWidth = 640;
                    camera.CaptureHeight = 480;
                    SetFrameSource(new Touchless.Vision.Camera.CameraFrameSource(camera));
                    _frameSource.Camera.CaptureWidth = 640;
                    _frameSource.Camera.CaptureHeight = 480;
                    _frameSource.Camera.Fps = 20;
                    _frameSource.NewFrame += OnImageCaptured;
                    // DrawLatestImage is registered before DrawCapture adds the overlay, so each
                    // repaint draws the frame first and the highlight on top.
                    PictureBox.Paint += DrawLatestImage;


                    _frameSource.StartFrameCapture();
                    Closing += StopWebCamOnClose;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // In case of losing connection with camera
                    PictureBox.Paint += pictureBox_Paint;
                }
            }
        }

        /// <summary>
        /// Fallback painter used after a COMException: it draws the localized message centred in a
        /// box at 50,50, 100 pixels narrower and shorter than the clip.
        /// </summary>
        private void pictureBox_Paint(object sender, WinFormsPaintEventArgs e)
        {
            using (Font arialFont = new Font("Arial", 14))
            {
                Graphics g = e.Graphics;

                float top = g.ClipBounds.Top;
                float bottom = g.ClipBounds.Bottom;
                float left = g.ClipBounds.Left;
                float right = g.ClipBounds.Right;
                string message = ScanQrCodeDialogStrings.CannotRetrieveWebCameraImage;
                Rectangle rect = new Rectangle(50, 50, (int)(right - left - 100), (int)(bottom - top - 100));


                System.Windows.Forms.TextRenderer.DrawText(g, message, arialFont, rect, DrawingColor.Green, System.Windows.Forms.TextFormatFlags.HorizontalCenter |
                                                                        System.Windows.Forms.TextFormatFlags.VerticalCenter |
                                                                        System.Windows.Forms.TextFormatFlags.WordBreak);
                g.DrawRectangle(Pens.Black, rect);

            }
        }

        /// <summary>
        /// Darkens the area outside the padded square, then outlines the corner polygon in green
        /// and the square in blue.
        /// </summary>
        private void pictureBox_DrawCapture(object s, WinFormsPaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = ComputeQrCodeRectangle();


            Region outer = new Region(g.ClipBounds);
            outer.Exclude(rect);

            System.Drawing.Pen penHighLightQrCode = new System.Drawing.Pen(DrawingColor.FromArgb(255, 0, 153, 204), 2);
            g.FillRegion(new SolidBrush(DrawingColor.FromArgb(0x88, 0, 0, 0)), outer);
            g.DrawPolygon(System.Drawing.Pens.LawnGreen, _caprurePoints);
            g.DrawRectangle(penHighLightQrCode, rect);
        }
        
        /// <summary>
        /// Makes a square from the larger side of the points' bounding box and pads a quarter of
        /// that side on each edge. Points (40,60), (100,60) and (40,180) give sides of 60 and 120,
        /// so the side is 120 and the rectangle is at 10,30 sized 180 by 180.
        /// </summary>
        private Rectangle ComputeQrCodeRectangle()
        {
            int[] ys = _caprurePoints.Select(p => p.Y).ToArray();
            int[] xs = _caprurePoints.Select(p => p.X).ToArray();


            int minX = xs.Min();
            int maxX = xs.Max();

            int minY = ys.Min();
            int maxY = ys.Max();

            int width = maxX - minX;
            int height = maxY - minY;

            width = height = Math.Max(width, height);

            return new Rectangle((int)(minX - width / 4d), (int)(minY - height / 4d), (int)(width + width / 4d * 2), (int)(height + height / 4d * 2));
        }

        /// <summary>
        /// Lengths 4, 6 and 16 match the pair counts in the serial, MAC and AES patterns, so any
        /// values built by ScanResult.Parse pass once UpdateData has run.
        /// </summary>
        private bool ScanQrCodeCommandCanExecute() => SerialNumber != null && SerialNumber.Length == 4
                                                      && MacAddress != null && MacAddress.Length == 6
                                                      && AesCode != null && AesCode.Length == 16;

        private void ScanQrCommandExecute()
        {
            // Setting DialogResult closes the dialog and fires StopWebCamOnClose, whose StopWebCam
            // call the _stopped flag then turns into a no-op.
            DialogResult = true;
            StopWebCam();
        }

        private void StopWebCam()
        {
            if (!_stopped)
            {
                _stopped = true;
                // Disposal runs on a new thread, so the caller does not wait for it.
                new Thread(ThrashOldCamera).Start();
            }
        }

        private void StopWebCamOnClose(object source, CancelEventArgs args)
        {
            StopWebCam();
        }
       

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Any exception while stopping, including when no frame source was created, is
            // swallowed so Close still runs.
            try
            {
                _frameSource.StopFrameCapture();
            }
            catch (Exception) { }

            StopWebCam();
            Close();
        }

        private void DrawLatestImage(object sender, WinFormsPaintEventArgs e)
        {
            if (_latestFrame != null)
            {
                e.Graphics.DrawImage(_latestFrame, 0, 0, _latestFrame.Width, _latestFrame.Height);
            }
        }

        /// <summary>
        /// Periodically called to check image.
        /// Receives image without any marks
        /// </summary>
        /// <param name="frameSource"></param>
        /// <param name="frame"></param>
        /// <param name="fps"></param>
        public void OnImageCaptured(Touchless.Vision.Contracts.IFrameSource frameSource, Touchless.Vision.Contracts.Frame frame, double fps)
        {
            // A copy of the frame is decoded and disposed, while the original image is kept for
            // DrawLatestImage.
            var barcodeBitmap = new Bitmap(frame.Image);

            _latestFrame = frame.Image; // <- keep latest frame
            PictureBox.Invalidate(); // <- force redraw

            var result = _barcodeReader.Decode(barcodeBitmap);
            barcodeBitmap.Dispose();

            // A null result means no code was found in this frame, and capture goes on with the
            // next one.
            if (result != null)
            {
                DrawCapture(result);

                try
                {
                    // Parse throws ArgumentException for text not matching the expected four-line
                    // layout or naming an unknown unit type.
                    var scanResult = ScanResult.Parse(result.Text);

                    // UpdateData writes to text boxes, so it runs on the UI thread; the byte
                    // properties' own Dispatcher.Invoke calls then execute inline on that same
                    // thread.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        UpdateData(scanResult);
                        // Makes the command query ScanQrCodeCommandCanExecute again now that the
                        // scanned values are set.
                        ScanQrCodeCommand.RaiseCanExecuteChanged();
                        EnableSaveButton();
                    }));

                    // Set after the UI update has finished, because Dispatcher.Invoke waits for
                    // the delegate to complete.
                    ScanningSucceed = true;
                }
                catch (ArgumentException)
                {
                    // A failed parse still closes the dialog with a true result; ScanningSucceed
                    // false is what reports the failure.
                    Dispatcher.Invoke(new Action(() => DialogResult = true));
                    ScanningSucceed = false;
                }

                StopWebCam();
            }
        }

        private void EnableSaveButton()
        {
            // Moves focus downward from SaveButton, enables it, and forces a layout pass and a
            // redraw.
            SaveButton.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            SaveButton.IsEnabled = true;
            UpdateLayout();
            InvalidateVisual();
        }

        /// <summary>
        /// Fills the four text boxes with the scanned strings, then the properties the view model
        /// reads; the unit type box shows text such as 13 (Psu).
        /// </summary>
        private void UpdateData(ScanResult scanResult)
        {
            SerialNumberTextEdit.Text = scanResult.SerialNubmerString;
            MacAddressTextEdit.Text = scanResult.MacAddressString;
            AesCodeTextEdit.Text = scanResult.AesCodeString;
            UnitTypeTextEdit.Text = scanResult.UnitTypeString;
            SerialNumber = scanResult.SerialNumber;
            MacAddress = scanResult.MacAddress;
            AesCode = scanResult.AesCode;
            AesCodeString = scanResult.AesCodeString;
            UnitType = scanResult.UnitType;
        }

        private void DrawCapture(ZXing.Result result)
        {
            // Points are truncated to whole pixels, and the overlay painter is added so later
            // repaints highlight the code.
            _caprurePoints = result.ResultPoints.Select(p => new DrawingPoint((int)p.X, (int)p.Y)).ToArray();
            PictureBox.Paint += pictureBox_DrawCapture;
        }

        private void SetFrameSource(Touchless.Vision.Camera.CameraFrameSource cameraFrameSource)
        {
            _frameSource = cameraFrameSource;
        }

        /// <summary>
        /// Runs on the thread started by StopWebCam: it unsubscribes the frame handler, disposes
        /// the camera, clears the frame source and stops painting frames.
        /// </summary>
        private void ThrashOldCamera()
        {
            if (_frameSource != null)
            {
                _frameSource.NewFrame -= OnImageCaptured;
                _frameSource.Camera.Dispose();
                SetFrameSource(null);
                PictureBox.Paint -= DrawLatestImage;
            }
        }

        /// <summary>
        /// Holds the parsed scan, with each field kept both in binary or enum form and as the
        /// string shown in the dialog; instances are created only by Parse.
        /// </summary>
        private class ScanResult
        {
            private const string SerialNumberPrefix = "SN";
            private const string MacAddressPrefix = "MAC";
            private const string AesCodePrefix = "AES";
            private const string UnitTypePrefix = "TYPE";

            /// <summary>
            /// Patterns accept uppercase hex only, with a colon, dot or slash between pairs, and
            /// the separator may change from pair to pair; the serial number has 4 pairs, the MAC
            /// address 6 and the AES key 16.
            /// </summary>
            private const string SerialNumberPattern = "([0-9A-F]{2}[:./]){3}[0-9A-F]{2}";
            private const string MacAddressPattern = "([0-9A-F]{2}[:./]){5}[0-9A-F]{2}";
            private const string AesCodePattern = "([0-9A-F]{2}[:./]){15}[0-9A-F]{2}";
            /// <summary>
            /// One or two decimal digits, so the later Convert.ToInt32 cannot overflow.
            /// </summary>
            private const string UnitTypePattern = "[0-9]{1,2}";

            /// <summary>
            /// The same three separators the patterns allow, used to cut a value into its hex
            /// pairs.
            /// </summary>
            private static readonly string[] Separators = { "/", ".", ":" };
            /// <summary>
            /// Multiline lets ^ and $ match at line breaks, so the pattern may match inside longer
            /// text; the split below reads only the matched four lines.
            /// </summary>
            private static readonly Regex InputRegex = new Regex(
                $"^{AesCodePrefix}: ?{AesCodePattern}\\r?\\n" +
                $"{SerialNumberPrefix}: ?{SerialNumberPattern}\\r?\\n" +
                $"{MacAddressPrefix}: ?{MacAddressPattern}\\r?\\n" +
                $"{UnitTypePrefix}: ?{UnitTypePattern}$",
                RegexOptions.Multiline
            );

            public byte[] SerialNumber { get; private set; }
            public byte[] MacAddress { get; private set; }
            public byte[] AesCode { get; private set; }
            public UnitType UnitType { get; private set; }

            public string SerialNubmerString { get; private set; }
            public string MacAddressString { get; private set; }
            public string AesCodeString { get; private set; }
            public string UnitTypeString { get; private set; }

            public static ScanResult Parse(string input)
            {
                var match = InputRegex.Match(input);
                if (!match.Success)
                {
                    throw new ArgumentException("wrong data format");
                }

                string[] values = match.Value.Split(new[] { "\n", "\r\n" }, StringSplitOptions.None)
                    .Select(s =>
                    {
                        int offset = s.Contains(": ") ? 2 : 1;
                        int index = s.IndexOf(":", StringComparison.Ordinal) + offset;
                        return s.Substring(index);
                    })
                    .ToArray();

                // Indices follow the line order fixed by InputRegex: AES first, then serial
                // number, MAC address and unit type.
                var aesCodeString = values.ElementAt(0);
                var serialNumberString = values.ElementAt(1);
                var macAddressString = values.ElementAt(2);
                var unitTypeString = values.ElementAt(3);

                var serialNumber = ParseStringToByteArray(serialNumberString);
                var macAddress = ParseStringToByteArray(macAddressString);
                var aesCode = ParseStringToByteArray(aesCodeString);
                var unitTypeInt = Convert.ToInt32(unitTypeString);

                UnitType unitType;
                // Type numbers 0 to 3 and 11 to 14 map to unit types, with 11 and 12 both giving
                // S9Plus; any other one- or two-digit number, such as 4 or 15, throws.
                switch (unitTypeInt)
                {
                    case 0:
                        unitType = UnitType.Alrolio;
                        break;
                    case 1:
                        unitType = UnitType.S10;
                        break;
                    case 2:
                        unitType = UnitType.S9;
                        break;
                    case 3:
                        unitType = UnitType.Vdo;
                        break;
                    case 11:
                        unitType = UnitType.S9Plus;
                        break;
                    case 12:
                        unitType = UnitType.S9Plus;
                        break;
                    case 13:
                        unitType = UnitType.Psu;
                        break;
                    case 14:
                        unitType = UnitType.AlrolioTws;
                        break;
                    default:
                        throw new ArgumentException($@"Unknown unit type");
                }

                return new ScanResult
                {
                    SerialNumber = serialNumber,
                    MacAddress = macAddress,
                    AesCode = aesCode,
                    UnitType = unitType,
                    SerialNubmerString = serialNumberString,
                    MacAddressString = macAddressString,
                    AesCodeString = aesCodeString,
                    UnitTypeString = $@"{unitTypeString} ({unitType})",
                };
            }

            private static byte[] ParseStringToByteArray(string input) =>
                input.Split(Separators, StringSplitOptions.None)
                    .Select(s => byte.Parse(s, NumberStyles.HexNumber))
                    .ToArray();
        }
    }
}
