/*
 * Shows a live webcam preview in a WinForms picture box and reads a QR code from each frame,
 * accepting only text made of sixteen hex byte pairs joined by colons. The constructor opens the
 * default camera and subscribes OnImageCaptured to new frames. Each frame is stored for
 * DrawLatestImage to paint and is then decoded. A successful decode stores the corner points for
 * the overlay painter, copies the text into AesCode and the text box, and stops the camera through
 * StopWebCam's one-shot flag. Decoded text that does not match sets DialogResult to true with
 * ScanningSucceed false, so callers must read ScanningSucceed and not rely on the dialog result
 * alone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using DrawingPoint = System.Drawing.Point;
using DrawingColor = System.Drawing.Color;
using WinFormsPictureBox = System.Windows.Forms.PictureBox;
using WinFormsPaintEventArgs = System.Windows.Forms.PaintEventArgs;

namespace ALROLIO.UI.Functionality.Common.ScanQrCodeDialog
{
	public partial class ScanQrCodeDialog
	{
	    public ICommand ScanQrCodeCommand { get; private set; }
		/// <summary>
		/// Set to true only on the accepted-code path of OnImageCaptured and to false when the
		/// decoded text is rejected; it stays false when no code was read.
		/// </summary>
		public bool ScanningSucceed { get; private set; }

		[Microsoft.Practices.Unity.Dependency]
	    public UINotificationsService UiNotificationsService { get; set; }
		
	    /// <summary>
	    /// Null when no camera exists and after ThrashOldCamera releases it.
	    /// </summary>
	    private Touchless.Vision.Camera.CameraFrameSource _frameSource;
        private readonly ZXing.BarcodeReader _barcodeReader = new ZXing.BarcodeReader();
        /// <summary>
        /// Guards StopWebCam so the camera is released on one background thread only, however many
        /// of the command, cancel, close or decode paths call it.
        /// </summary>
        private bool _stopped;
        /// <summary>
        /// Corner points of the last decoded code in frame pixels, set by DrawResult before the
        /// overlay painter is subscribed, so the painter never reads it as null.
        /// </summary>
        private DrawingPoint[] _caprurePoints;

        private string _aesCode = string.Empty;
        public string AesCode
        {
            get { return _aesCode; }
            set
            {
                _aesCode = value;
                // Inside a setter the current method is named set_AesCode, so dropping the first
                // four characters yields AesCode, the property name to announce.
                string propertyName = MethodInfo.GetCurrentMethod().Name.Substring(4);
                // The notification is marshalled through the dispatcher because UpdateData assigns
                // this property from the frame callback, outside the Dispatcher.Invoke block
                // there.
                Dispatcher.Invoke(new Action(() => RaisePropertyChanged(propertyName)));
            }
        }

        private bool _isSaveButtonEnabled;

        /// <summary>
        /// Replaced on every NewFrame callback and painted by DrawLatestImage.
        /// </summary>
        private Image _latestFrame;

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

        public ScanQrCodeDialog()
        {
            InitializeComponent();
            // CanExecute requires a non-empty AesCode, so the scan command only allows execution
            // after a code has been accepted.
            ScanQrCodeCommand = new DelegateCommand(ScanQrCommandExecute, ScanQrCodeCommandCanExecute);

            // With no default camera, nothing is subscribed to Paint and the preview box stays
            // blank.
            var camera = Touchless.Vision.Camera.CameraService.DefaultCamera;
            if (camera != null)
            {
                try
                {
                    // Capture size is set on the camera before it is wrapped and again through the
                    // frame source: 640 by 480 at 20 frames per second.
                    camera.CaptureWidth = 640;
                    camera.CaptureHeight = 480;
                    SetFrameSource(new Touchless.Vision.Camera.CameraFrameSource(camera));
                    _frameSource.Camera.CaptureWidth = 640;
                    _frameSource.Camera.CaptureHeight = 480;
                    _frameSource.Camera.Fps = 20;
                    // DrawLatestImage is registered before any overlay that DrawResult adds later,
                    // so on each repaint the frame is drawn first and the highlight is drawn on
                    // top of it.
                    _frameSource.NewFrame += OnImageCaptured;
                    PictureBox.Paint += DrawLatestImage;


                    _frameSource.StartFrameCapture();
                    // Closing is hooked only after capture has started, so a failed start leaves
                    // nothing to stop on close.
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
        /// Fallback painter used when opening the camera throws a COMException. It draws the
        /// localized message centred and wrapped inside a box at 50,50 whose width and height are
        /// 100 less than the clip, so a 640 by 480 clip gives a box of 540 by 380.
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
        /// Darkens everything outside the padded square with a semi-transparent black fill, then
        /// outlines the raw corner polygon in green and the square in blue.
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
        /// Takes the bounding box of the corner points, widens the shorter side to match the longer
        /// one, and pads a quarter of that side on every edge. Points (100,100), (200,100) and
        /// (100,180) give a 100 by 80 box, a side of 100, and a rectangle at 75,75 sized 150 by
        /// 150.
        /// </summary>
        private Rectangle ComputeQrCodeRectangle()
        {
            var ys = _caprurePoints.Select(p => p.Y).ToList();
            var xs = _caprurePoints.Select(p => p.X).ToList();


            int minX = xs.Min();
            int maxX = xs.Max();

            int minY = ys.Min();
            int maxY = ys.Max();

            int width = maxX - minX;
            int height = maxY - minY;

            width = height = Math.Max(width, height);

            return new Rectangle((int)(minX - width / 4d), (int)(minY - height / 4d),
                                 (int)(width + width / 4d * 2), (int)(height + height / 4d * 2));
        }

        private bool ScanQrCodeCommandCanExecute() => !string.IsNullOrEmpty(AesCode);

        /// <summary>
        /// Setting DialogResult closes the dialog, which also fires StopWebCamOnClose; the _stopped
        /// flag makes that second StopWebCam call do nothing.
        /// </summary>
        private void ScanQrCommandExecute()
        {
            DialogResult = true;
            StopWebCam();
        }

        private void StopWebCam()
        {
            if (!_stopped)
            {
                _stopped = true;
                // Camera disposal runs on a new thread, so the caller returns without waiting for
                // it.
                new Thread(ThrashOldCamera).Start();
            }
        }

        private void StopWebCamOnClose(object source, CancelEventArgs args)
        {
            StopWebCam();
        }
		
		private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Any exception while stopping capture, including when no frame source was created, is
            // swallowed so the dialog still closes.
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
            // Decoding works on a copy of the frame that is disposed right after, while the
            // original frame image is kept for painting.
            var barcodeBitmap = new Bitmap(frame.Image);

            _latestFrame = frame.Image; // <- keep latest frame
            PictureBox.Invalidate(); // <- force redraw

            var result = _barcodeReader.Decode(barcodeBitmap);
            barcodeBitmap.Dispose();

            // A null result means no code was found in this frame; capture continues and the next
            // frame is tried.
            if (result != null)
            {
                DrawResult(result);

                try
                {
                    UpdateData(result);

                    // Text box and success flag are updated on the UI thread; this block is
                    // skipped when UpdateData throws for a bad format.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        AesCodeTextEdit.Text = AesCode;
                        EnableSaveButton();
                        ScanningSucceed = true;
                    }));
                }
                catch (Exception)
                {
                    // A rejected code still ends the dialog with a true result, leaving
                    // ScanningSucceed false to report the failure.
                    Dispatcher.Invoke(new Action(() => DialogResult = true));
                    ScanningSucceed = false;
                }

                StopWebCam();
            }
        }

        private void UpdateData(ZXing.Result result)
        {
            var input = result.Text;
            // Accepts exactly sixteen two-digit hex groups in either letter case, separated by
            // colons and anchored at both ends, which is 47 characters in all.
            var regex = new Regex("^([0-9A-Fa-f]{2}:){15}[0-9A-Fa-f]{2}$");

            if (regex.IsMatch(input))
            {
                AesCode = input;
            }
            else
            {
                throw new ArgumentException("wrong aes code format");
            }
        }

        private void DrawResult(ZXing.Result result)
        {
            _caprurePoints = result.ResultPoints.Select(p => new DrawingPoint((int)p.X, (int)p.Y)).ToArray();
            // Once the overlay painter is added here, every later repaint draws the highlight over
            // the latest frame.
            PictureBox.Paint += pictureBox_DrawCapture;
        }

        private void EnableSaveButton()
        {
            // Moves keyboard focus from SaveButton to the next element downward, then forces a
            // layout pass and a redraw.
            SaveButton.MoveFocus(new TraversalRequest(FocusNavigationDirection.Down));
            UpdateLayout();
            InvalidateVisual();
        }

        private void SetFrameSource(Touchless.Vision.Camera.CameraFrameSource cameraFrameSource)
        {
            _frameSource = cameraFrameSource;
        }

        /// <summary>
        /// Runs on the thread started by StopWebCam: it unsubscribes the frame handler, disposes
        /// the camera, clears the frame source and stops painting new frames.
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
    }
}
