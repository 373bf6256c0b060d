/*
 * Shows a webcam preview dialog that decodes camera frames with ZXing until it finds a QR code,
 * then parses a serial number and a key from the code's text. The constructor starts a 640x480, 20
 * fps capture. Its NewFrame events call OnImageCaptured, which keeps the latest frame for painting
 * and decodes a copy of it. When a code is found, OnImageCaptured records the code's corner points
 * for an overlay, parses the text and updates the controls through the Dispatcher. Any decoded
 * code ends scanning. StopWebCam releases the camera once, on a separate thread, whether the
 * dialog ends by save, cancel or close.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Unity;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using Touchless.Vision.Camera;
using Touchless.Vision.Contracts;
using ZXing;
using Point = System.Drawing.Point;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeDialog
{
    public partial class ScanQrEKeyDialog
    {
        #region [Fields]
        private CameraFrameSource _frameSource;
        /// <summary>
        /// Guards StopWebCam so that the teardown thread starts at most once, even when Save,
        /// Cancel and Closing all call it.
        /// </summary>
        private bool _stopped;
        private readonly BarcodeReader _barcodeReader = new BarcodeReader();
        private Point[] _caprurePoints;
        private bool _isSaveButtonEnabled;
        private Image _latestFrame;
        #endregion

        #region [Public properties]
        public ICommand ScanQrCodeCommand { get; private set; }

        public bool ScanningSucceed { get; private set; }

        /// <summary>
        /// Holds four bytes from the SN field. It stays null until a scan matches, which keeps
        /// ScanQrCodeCommand disabled.
        /// </summary>
        public byte[] SerialNumber { get; private set; }

        public byte[] Key { get; private set; }

        [Dependency]
        public UINotificationsService UiNotificationsService { get; set; }

        public bool IsSaveButtonEnabled
        {
            get
            {
                return _isSaveButtonEnabled;
            }
            set
            {
                _isSaveButtonEnabled = value;
                // The current method is the setter, named set_IsSaveButtonEnabled, so dropping its
                // first four characters gives "IsSaveButtonEnabled" for the change notification.
                var propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                RaisePropertyChanged(propertyName);
            }
        }

        #endregion


        #region [Constructors]
        public ScanQrEKeyDialog()
        {
            InitializeComponent();
            ScanQrCodeCommand = new DelegateCommand(ScanQrCommandExecute, ScanQrCodeCommandCanExecute);

            var camera = CameraService.DefaultCamera;
            // When there is no camera, neither the preview painter nor the error-message painter
            // is attached, so the picture box stays blank.
            if (camera != null)
            {
                try
                {
                    camera.CaptureWidth = 640;
                    camera.CaptureHeight = 480;
                    SetFrameSource(new CameraFrameSource(camera));
                    _frameSource.Camera.CaptureWidth = 640;
                    _frameSource.Camera.CaptureHeight = 480;
                    _frameSource.Camera.Fps = 20;
                    _frameSource.NewFrame += OnImageCaptured;
                    PictureBox.Paint += DrawLatestImage;
                    _frameSource.StartFrameCapture();
                    Closing += StopWebCamOnClose;
                }
                catch (COMException)
                {
                    // If opening the camera fails with a COM error, the picture box paints a
                    // message instead of camera frames.
                    PictureBox.Paint += pictureBox_Paint;
                }
            }
        }
        #endregion

        #region [Private methods]
        private void pictureBox_Paint(object sender, PaintEventArgs e)
        {
            using (var mFont1 = new Font("Arial", 14))
            {
                var canvas = e.Graphics;
                var top = canvas.ClipBounds.Top;
                var bottom = canvas.ClipBounds.Bottom;
                var left = canvas.ClipBounds.Left;
                var right = canvas.ClipBounds.Right;
                var s1 = ScanQrCodeDialogStrings.CannotRetrieveWebCameraImage;
                // Insets the message box by 50 pixels on every side. For a 640x480 clip, the box
                // is 540x380 at (50,50).
                var rect1 = new Rectangle(50, 50, (int)(right - left - 100), (int)(bottom - top - 100));
                TextRenderer.DrawText(canvas, s1, mFont1, rect1, Color.Green, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
                canvas.DrawRectangle(Pens.Black, rect1);
            }
        }

        private void pictureBox_DrawCapture(object s, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            var rectangle = ComputeQrCodeRectangle();
            var reg = new Region(g.ClipBounds);
            reg.Exclude(rectangle);

            var myPen = new Pen(Color.FromArgb(255, 0, 153, 204), 2);

            g.FillRegion(new SolidBrush(Color.FromArgb(136, 0, 0, 0)), reg);
            g.DrawPolygon(Pens.LawnGreen, _caprurePoints);
            g.DrawRectangle(myPen, rectangle);
        }

        private Rectangle ComputeQrCodeRectangle()
        {
            // allX collects the Y coordinates and allY the X coordinates, so leftX and rightX come
            // from allY, and topY and bottomY come from allX.
            var allX = _caprurePoints.Select(p => p.Y).ToList();
            var allY = _caprurePoints.Select(p => p.X).ToList();
            var leftX = allY.Min();
            var rightX = allY.Max();
            var topY = allX.Min();
            var bottomY = allX.Max();
            var width = rightX - leftX;
            var height = bottomY - topY;
            // Squares the box using the larger side, then grows it by a quarter of that side on
            // each edge. Example: X from 100 to 200 and Y from 120 to 220 give a side of 100 and a
            // 150x150 rectangle at (75,95).
            width = height = Math.Max(width, height);
            return new Rectangle((int)(leftX - width / 4.0), (int)(topY - height / 4.0), (int)(width + width / 4.0 * 2), (int)(height + height / 4.0 * 2));
        }

        private bool ScanQrCodeCommandCanExecute()
        {
            return SerialNumber != null && Key != null;
        }

        private void ScanQrCommandExecute()
        {
            DialogResult = true;
            StopWebCam();
        }

        private void StopWebCam()
        {
            if (_stopped)
            {
                return;
            }
            _stopped = true;
            // Teardown runs on its own thread, so the caller does not wait for the camera to be
            // disposed.
            var th = new Thread(ThrashOldCamera);
            th.Start();
        }

        private void StopWebCamOnClose(object source, CancelEventArgs args)
        {
            StopWebCam();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no camera, _frameSource is null and this call throws. The empty catch lets
                // Cancel still stop and close the dialog.
                _frameSource.StopFrameCapture();
            }
            catch (Exception)
            {
            }

            StopWebCam();
            this.Close();
        }

        private void DrawLatestImage(object sender, PaintEventArgs e)
        {
            if (_latestFrame != null)
            {
                e.Graphics.DrawImage(_latestFrame, 0, 0, _latestFrame.Width, _latestFrame.Height);
            }
        }
        #endregion

        #region [Public methods]
        public void OnImageCaptured(IFrameSource frameSource, Frame frame, double fps)
        {
            // The decoder works on a copy that is disposed right after decoding. The original
            // frame image is kept for painting.
            var bitmap = new Bitmap(frame.Image);
            _latestFrame = frame.Image;
            PictureBox.Invalidate();

            var result = _barcodeReader.Decode(bitmap);
            bitmap.Dispose();
            if (result != null)
            {
                DrawResult(result);
                try
                {
                    UpdateData(result);
                    if (ScanningSucceed)
                    {
                        // Dispatcher.Invoke runs the control updates on the dialog's UI thread and
                        // blocks this callback until they finish.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            // Shows the bytes as two-digit uppercase hex joined by colons, for
                            // example {0x0A, 0x1B} becomes "0A:1B".
                            SerialNumberTextEdit.Text = string.Join(":", SerialNumber.Select(b => b.ToString("X2")));
                            KeyTextEdit.Text = string.Join(":", Key.Select(b => b.ToString("X2")));
                            EnableSaveButton();
                        }));
                    }
                    else
                    {
                        // If a decoded code's text does not match the expected format, the dialog
                        // closes with ScanningSucceed still false. Callers must therefore check
                        // ScanningSucceed, not only the dialog result.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            DialogResult = true;
                        }));
                    }
                }
                catch (Exception)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        DialogResult = true;
                    }));

                    ScanningSucceed = false;
                }
                // Every decoded code ends capture, whether it matched or not, so only the first
                // one found is used.
                StopWebCam();
            }
        }
        #endregion

        #region [Private helper methods]
        private void UpdateData(Result result)
        {
            // Expects "SN:" followed by four colon-separated hex bytes, a line break, then "KEY:"
            // followed by sixteen. Group 1 is the serial number and group 4 the key, because
            // groups 2 and 3 hold the repeated byte and the line break. The match is unanchored,
            // so surrounding text is allowed, and IgnoreCase accepts lowercase hex.
            const string pattern =
            @"SN:(([0-9A-F]{2}:){3}[0-9A-F]{2})(\n|\r\n)KEY:(([0-9A-F]{2}:){15}[0-9A-F]{2})";

            // Create a Regex 
            var rg = new Regex(pattern, RegexOptions.IgnoreCase);

            var eKeyPropertiesString = result.Text;

            var matchResult = rg.Match(eKeyPropertiesString);

            if (matchResult.Success)
            {
                ScanningSucceed = true;
                var serialNumberString = matchResult.Groups[1].Value;
                var keyString = matchResult.Groups[4].Value;

                // Example: "0A:1B:2C:3D" splits into four parts and parses to {0x0A, 0x1B, 0x2C,
                // 0x3D}.
                SerialNumber = serialNumberString.Split(':', '.', '/').Select(part => byte.Parse(part, NumberStyles.HexNumber)).ToArray();
                Key = keyString.Split(':', '.', '/').Select(part => byte.Parse(part, NumberStyles.HexNumber)).ToArray();

                return;
            }

            ScanningSucceed = false;
        }

        private void DrawResult(Result result)
        {
            _caprurePoints = result.ResultPoints.Select(p => new Point((int)p.X, (int)p.Y)).ToArray();
        
            PictureBox.Paint += pictureBox_DrawCapture;
        }

        private void EnableSaveButton()
        {
            SaveButton.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            UpdateLayout();
            InvalidateVisual();
        }

        private void SetFrameSource(CameraFrameSource cameraFrameSource)
        {
            _frameSource = cameraFrameSource;
        }

        private void ThrashOldCamera()
        {
            if (_frameSource != null)
            {
                // Unsubscribes first, so that no more frames reach OnImageCaptured while the
                // camera is being disposed.
                _frameSource.NewFrame -= OnImageCaptured;
                _frameSource.Camera.Dispose();
                SetFrameSource(null);
                PictureBox.Paint -= DrawLatestImage;
            }
        }
        #endregion
    }
}
