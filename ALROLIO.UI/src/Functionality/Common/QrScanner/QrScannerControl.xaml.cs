/*
 * Shows a webcam feed on a Windows Forms drawing surface, decodes QR codes from each frame with
 * ZXing, and raises a bubbling ScanCompleted routed event when a code is found. Start builds a
 * frame source from SelectedCamera and the scan area size. OnFrameCaptured shows each frame and
 * tries to decode it; on success it records the code's corner points, stops capture and raises the
 * event through the dispatcher. The Set methods store state and invalidate the surface, and the
 * paint handler draws what is present. The control stops itself when it unloads.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Touchless.Vision.Camera;
using Touchless.Vision.Contracts;
using ALROLIO.Localization.LocalizationFiles.UI;
using ZXing;
using Point = System.Drawing.Point;

namespace ALROLIO.UI.Functionality.Common.QrScanner
{
	/// <summary>
	///   Interaction logic for QrScannerControl.xaml
	/// </summary>
	public partial class QrScannerControl
	{
		/// <summary>
		/// Restricted to QR codes, so the decoder does not try other barcode formats.
		/// </summary>
		private readonly BarcodeReader _barcodeReader;
        /// <summary>
        /// Both size properties default to 0. Their change callbacks copy the value onto the
        /// drawing surface, and Start also uses them as the camera capture size.
        /// </summary>
        public static readonly DependencyProperty ScanAreaWidthProperty = DependencyProperty.Register(nameof(ScanAreaWidth), typeof(int), typeof(QrScannerControl), new PropertyMetadata(0, ScanAreaWidthChanged));
        public static readonly DependencyProperty ScanAreaHeightProperty = DependencyProperty.Register(nameof(ScanAreaHeight), typeof(int), typeof(QrScannerControl), new PropertyMetadata(0, ScanAreaHeightChanged));
        public static readonly RoutedEvent ScanCompletedEvent = EventManager.RegisterRoutedEvent(nameof(ScanCompleted), RoutingStrategy.Bubble, typeof(EventHandler<ScanCompletedEventArgs>),typeof(QrScannerControl));

		CameraFrameSource _frameSource;
		Image _currentFrame;
	    /// <summary>
	    /// Guards Start and Stop so repeated calls do nothing. OnFrameCaptured also ignores frames
	    /// that arrive before capture is marked started or after Stop.
	    /// </summary>
	    bool _started;

		/// <summary>
		/// Paint state: each value is drawn only when non-null, in the order frame, error message,
		/// capture overlay, so the overlay ends up on top.
		/// </summary>
		string _error;
		Point[] _capturedPoints;
		Rectangle _qrRect;

		public QrScannerControl()
		{
		    _barcodeReader = new BarcodeReader
		    {
		        Options = {PossibleFormats = new[] {BarcodeFormat.QR_CODE}}
		    };

		    InitializeComponent();

			//Assign paint handler for box
			pbScanArea.Paint += pbScanArea_Paint;
		    Unloaded += QrScannerControl_Unloaded;
		}

        private void QrScannerControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        public int ScanAreaWidth
	    {
	        get => (int) GetValue(ScanAreaWidthProperty);
	        set => SetValue(ScanAreaWidthProperty, value);
	    }

	    private static void ScanAreaWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	    {
	        ((QrScannerControl) d).OnScanAreaWidthChanged(e);
	    }

	    private void OnScanAreaWidthChanged(DependencyPropertyChangedEventArgs e)
	    {
	        pbScanArea.Width = (int) e.NewValue;
	    }

        public int ScanAreaHeight
	    {
	        get => (int) GetValue(ScanAreaHeightProperty);
	        set => SetValue(ScanAreaHeightProperty, value);
	    }

	    private static void ScanAreaHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	    {
	        ((QrScannerControl) d).OnScanAreaHeightChanged(e);
	    }

        private void OnScanAreaHeightChanged(DependencyPropertyChangedEventArgs e)
        {
            pbScanArea.Height = (int) e.NewValue;
        }

        public event RoutedEventHandler ScanCompleted
		{
			add =>     AddHandler(ScanCompletedEvent, value);
		    remove => RemoveHandler(ScanCompletedEvent, value);
		}

		private void RaiseScanCompleted(Result result)
		{
		    RaiseEvent(new ScanCompletedEventArgs(this, result));
		}

		public Camera SelectedCamera
		{
			get { return (Camera)GetValue(SelectedCameraProperty); }
			set { SetValue(SelectedCameraProperty, value); }
		}

		// Using a DependencyProperty as the backing store for SelectedCamera.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SelectedCameraProperty = DependencyProperty.Register("SelectedCamera", typeof(Camera), typeof(QrScannerControl), new PropertyMetadata(null));

		void DrawMessage(Graphics graphics, string message)
		{
			using (var font = new Font("Arial", 14))
			{
				float pbAreaTop = graphics.ClipBounds.Top;
				float pbAreaBottom = graphics.ClipBounds.Bottom;
				float pbAreaLeft = graphics.ClipBounds.Left;

				// The box is inset by 50 pixels on each side. For a clip of 0,0 to 640,480 this
				// gives a rectangle at 50,50 sized 540 by 380.
				var pbAreaWidth = (int)(graphics.ClipBounds.Right - pbAreaLeft - 100);
				var pbAreaHeight = (int)(pbAreaBottom - pbAreaTop - 100);

				var rect = new Rectangle(50, 50, pbAreaWidth, pbAreaHeight);
				TextRenderer.DrawText(graphics, message, font, rect, Color.DarkGreen, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
				graphics.DrawRectangle(Pens.Black, rect);
			}
		}

		void DrawCurrentFrame(Graphics graphics)
		{
			// The frame is drawn at its native size from the top-left corner, so a frame larger
			// than the surface is clipped, not scaled.
			graphics.DrawImage(_currentFrame, 0, 0, _currentFrame.Width, _currentFrame.Height);
		}

		void DrawCapture(Graphics graphics)
		{
			//Identify the region around the qr code and exclude it from the dimmed area.
			using (var region = new Region(graphics.ClipBounds))
			using (var qrRectPen = new Pen(Color.FromArgb(255, 0, 153, 204), 2))
			using (var dimBrush = new SolidBrush(Color.FromArgb(136, 0, 0, 0)))
			{
				// Everything outside the padded QR rectangle is dimmed with black at alpha 136 of
				// 255. The detected points are then outlined, and the padded square is framed with
				// a 2-pixel pen.
				region.Exclude(_qrRect);
				graphics.FillRegion(dimBrush, region);
				graphics.DrawPolygon(Pens.LawnGreen, _capturedPoints);
				graphics.DrawRectangle(qrRectPen, _qrRect);
			}
		}

		void SetError(string error)
		{
			_error = error;
			pbScanArea.Invalidate();
		}

		void SetCurrentFrame(Image frame)
		{
			_currentFrame = frame;
			pbScanArea.Invalidate();
		}

		void SetCapture(ResultPoint[] points)
		{
			_capturedPoints = points.Select(p => new Point((int)p.X, (int)p.Y)).ToArray();
			_qrRect = ComputeQrCodeRectangle();
			pbScanArea.Invalidate();
		}

		Rectangle ComputeQrCodeRectangle()
		{
			// At least one point is needed, because Min and Max throw on an empty list.
			var yCodeCoordinates = _capturedPoints.Select(p => p.Y).ToList();
			var xCodeCoordinates = _capturedPoints.Select(p => p.X).ToList();
			
			var minX = xCodeCoordinates.Min();
			var maxX = xCodeCoordinates.Max();
			var minY = yCodeCoordinates.Min();
			var maxY = yCodeCoordinates.Max();

			var width = maxX - minX;
			var height = maxY - minY;

			//get the max width of the square
			width = height = Math.Max(width, height);

			return new Rectangle((int)(minX - width / 4.0), (int)(minY - height / 4.0), (int)(width + (width / 4.0) * 2), (int)(height + (height / 4.0) * 2));

		}

		void OnFrameCaptured(IFrameSource source, Frame frame, double fps)
		{
			if (!_started)
				return;

			// The decoder works on a copy that is disposed after this frame; the original frame
			// image is kept for painting.
			using (var bitmap = new Bitmap(frame.Image))
			{
				SetCurrentFrame(frame.Image);
				var result = _barcodeReader.Decode(bitmap);
				if (result != null)
				{
					SetCapture(result.ResultPoints);
					// Stop runs before the event so that no further frames are decoded. The event
					// is queued through the dispatcher, so handlers run asynchronously on the
					// control's thread.
					Stop();
					Dispatcher.BeginInvoke(new Action(() => RaiseScanCompleted(result)));
				}
			}
		}

		void pbScanArea_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (_currentFrame != null)
				DrawCurrentFrame(e.Graphics);

			if (_error != null)
				DrawMessage(e.Graphics, _error);

			if (_capturedPoints != null)
				DrawCapture(e.Graphics);
		}

		public void Start()
		{
			if (_started)
				return;

			//Reset the capture points
			_capturedPoints = null;

			//Also reset the error messages
			_error = null;

			try
			{
				// Retrieve the selected camera from the user interface and set it as the camera to use
				var camera = SelectedCamera;

				// A missing camera is shown as text on the surface instead of throwing, and the
				// control stays stopped.
				if (camera == null)
				{
					SetError(ScanQrCodeDialogStrings.CameraNotFound);
					return;
				}

				camera.GetCameraInfo();

				// Create a frame source using the selected camera
				_frameSource = new CameraFrameSource(camera) { Camera = { CaptureWidth = ScanAreaWidth, CaptureHeight = ScanAreaHeight, Fps = 20 } };
                // The frame handler is attached before capture starts. _started is set only after
                // StartFrameCapture returns, so a COMException leaves the control stopped and
                // Start can be called again.
                _frameSource.NewFrame += OnFrameCaptured;
                // Start the feed
                _frameSource.StartFrameCapture();

                _started = true;
			}
			catch (COMException)
			{
				SetError(ScanQrCodeDialogStrings.CannotRetrieveWebCameraImage);
			}
		}

		public void Stop()
		{
			if (!_started)
				return;

			if (_frameSource != null)
			{
				// The source is copied to a local because the field is cleared at once. Unhooking
				// and stopping run on a background task, so Stop returns without waiting, and any
				// exception from stopping is discarded.
				var fs = _frameSource;
				Task.Factory.StartNew(() =>
				{
					fs.NewFrame -= OnFrameCaptured;
                    try
                    {
                        fs.StopFrameCapture();
                    }
                    catch (Exception) {}
				});
				_frameSource = null;
			}

			_started = false;
		}
	}

	/// <summary>
	/// Routed arguments that carry the decoded ZXing result, raised with ScanCompletedEvent and the
	/// scanner control as source.
	/// </summary>
	public sealed class ScanCompletedEventArgs : RoutedEventArgs
	{
		public ScanCompletedEventArgs(object source, Result result) : base(QrScannerControl.ScanCompletedEvent, source)
		{
			Result = result;
		}

		public Result Result { get; private set; }
	}
}
