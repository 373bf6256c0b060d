/*
 * Shows a webcam preview dialog that reads a transponder QR code and parses its type, serial
 * number and key. The constructor opens the default camera at 640x480 and 20 fps and routes its
 * frames to OnImageCaptured. That method repaints the preview, tries to decode each frame and, on
 * the first decoded code, draws an overlay around it and parses the text. The parsed fields are
 * then filled in on the UI thread. StopWebCam, which can be reached from save, cancel, close or a
 * successful decode, starts a single background thread that detaches and disposes the camera.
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
using ALROLIO.UI.Common;
using Touchless.Vision.Camera;
using Touchless.Vision.Contracts;
using ALROLIO.Localization.LocalizationFiles.UI;
using ZXing;
using Point = System.Drawing.Point;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeDialog
{
    public partial class ScanQrTransponderDialog
    {
        #region [Fields]
        private CameraFrameSource _frameSource;
        /// <summary>
        /// Ensures that StopWebCam's teardown thread is started only on its first call.
        /// </summary>
        private bool _stopped;
        private readonly BarcodeReader _barcodeReader = new BarcodeReader();
        private Point[] _caprurePoints;
        private bool _isSaveButtonEnabled;
        private Image _latestFrame;
        #endregion

        #region [Public properties]
        public ICommand ScanQrCodeCommand { get; private set; }

        /// <summary>
        /// UpdateData sets this flag, and the dispatched UI update sets it again after a match.
        /// </summary>
        public bool ScanningSucceed { get; private set; }

        /// <summary>
        /// Parsed from the one or two hex digits after "TYPE:", so it ranges from 0x00 to 0xFF.
        /// </summary>
        public byte Type { get; private set; }

        /// <summary>
        /// Holds the ten bytes of the SN field. Together with Key, it must be non-null before
        /// ScanQrCodeCommand can execute.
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
                // GetCurrentMethod returns set_IsSaveButtonEnabled, and Substring(4) removes the
                // "set_" prefix to give the notified property name.
                var propertyName = MethodBase.GetCurrentMethod().Name.Substring(4);
                RaisePropertyChanged(propertyName);
            }
        }

        #endregion


        #region [Constructors]
        public ScanQrTransponderDialog()
        {
            InitializeComponent();
            ScanQrCodeCommand = new DelegateCommand(ScanQrCommandExecute, ScanQrCodeCommandCanExecute);

            var camera = CameraService.DefaultCamera;
            // A missing camera leaves no painter attached and no capture running, and _frameSource
            // stays null.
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
                    // A COM failure during camera setup switches the picture box to a framed
                    // message in place of the live preview.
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
                // Leaves a 50-pixel margin on every side. An 800x600 clip gives a 700x500 box.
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
            // The list names are swapped: allX holds Y values and allY holds X values. The min and
            // max calls below follow that.
            var allX = _caprurePoints.Select(p => p.Y).ToList();
            var allY = _caprurePoints.Select(p => p.X).ToList();
            var leftX = allY.Min();
            var rightX = allY.Max();
            var topY = allX.Min();
            var bottomY = allX.Max();
            var width = rightX - leftX;
            var height = bottomY - topY;
            // Example: X from 40 to 100 and Y from 60 to 140 give a width of 60 and a height of
            // 80. The side becomes 80, and adding a quarter on each edge gives a 120x120 rectangle
            // at (20,40).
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
            // Disposal happens on a new thread, so neither the UI thread nor the capture callback
            // waits for it.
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
                // Throws when no camera was opened, because _frameSource is null. The exception is
                // ignored so that closing still proceeds.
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
            // Decodes a disposable copy of the frame while keeping the original image for
            // DrawLatestImage.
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
                        // Dispatcher.Invoke is synchronous, so the fields are filled in before
                        // StopWebCam runs below.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            // Example: a type of 5 is shown as "05".
                            TypeTextEdit.Text = Type.ToString("X2");
                            SerialNumberTextEdit.Text = string.Join(":", SerialNumber.Select(b => b.ToString("X2")));
                            KeyTextEdit.Text = string.Join(":", Key.Select(b => b.ToString("X2")));
                            EnableSaveButton();
                            ScanningSucceed = true;
                        }));
                    }
                    else
                    {
                        // A code in another format closes the dialog with ScanningSucceed false.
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
                // Capture stops after the first decoded code, even if its text did not match.
                StopWebCam();
            }
        }
        #endregion

        #region [Private helper methods]
        private void UpdateData(Result result)
        {
            // Expects "TYPE:" with one or two hex digits, a line break, "SN:" with ten
            // colon-separated hex bytes, another line break, then "KEY:" with sixteen. The wanted
            // groups are 1, 3 and 6, because groups 2 and 5 are line breaks and groups 4 and 7 are
            // the repeated bytes.
            const string pattern =
            @"TYPE:([0-9A-F]{1,2})(\n|\r\n)SN:(([0-9A-F]{2}:){9}[0-9A-F]{2})(\n|\r\n)KEY:(([0-9A-F]{2}:){15}[0-9A-F]{2})";

            // Create a Regex 
            var rg = new Regex(pattern, RegexOptions.IgnoreCase);

            var eKeyPropertiesString = result.Text;

            var matchResult = rg.Match(eKeyPropertiesString);

            if (matchResult.Success)
            {
                ScanningSucceed = true;
                var typeString = matchResult.Groups[1].Value;
                var serialNumberString = matchResult.Groups[3].Value;
                var keyString = matchResult.Groups[6].Value;

                // Example: "A" parses to 0x0A and "1F" to 0x1F.
                Type = byte.Parse(typeString, NumberStyles.HexNumber);

                SerialNumber = serialNumberString.Split(':', '.', '/').Select(part => byte.Parse(part, NumberStyles.HexNumber)).ToArray();
                Key = keyString.Split(':', '.', '/').Select(part => byte.Parse(part, NumberStyles.HexNumber)).ToArray();

                return;
            }

            // SerialNumber, Key and Type keep whatever values they had before a failed match.
            ScanningSucceed = false;
        }

        private void DrawResult(Result result)
        {
            _caprurePoints = result.ResultPoints.Select(p => new Point((int)p.X, (int)p.Y)).ToArray();
            // Adds the overlay painter, so later repaints draw the darkened surround and outline
            // on top of the frame.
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
                // Detaches the frame handler before disposing the camera, so that no more frames
                // are processed.
                _frameSource.NewFrame -= OnImageCaptured;
                _frameSource.Camera.Dispose();
                SetFrameSource(null);
                PictureBox.Paint -= DrawLatestImage;
            }
        }
        #endregion
    }
}
