// Stand-in for Touchless.Vision.Camera (webcam library): the cameras of the machine and a frame
// source over one of them. This machine has no camera driver, so no camera is ever found.
using System;
using System.Collections.Generic;
using Touchless.Vision.Contracts;

namespace Touchless.Vision.Camera
{
    /// <summary>A webcam and its capture settings.</summary>
    public class Camera
    {
        public int CaptureWidth { get; set; }
        public int CaptureHeight { get; set; }
        public int Fps { get; set; }

        /// <summary>Reads the device's description; there is no device driver here.</summary>
        public void GetCameraInfo()
        {
            throw new InvalidOperationException("No camera driver is available.");
        }
    }

    public static class CameraService
    {
        /// <summary>The cameras found on the machine: none without a camera driver.</summary>
        static readonly IList<Camera> AvailableCameras = new List<Camera>().AsReadOnly();

        /// <summary>The first available camera, or null when there is none.</summary>
        public static Camera DefaultCamera
        {
            get { return AvailableCameras.Count > 0 ? AvailableCameras[0] : null; }
        }
    }

    /// <summary>Delivers the frames of a camera through NewFrame while capturing.</summary>
    public class CameraFrameSource : IFrameSource
    {
        public CameraFrameSource(Camera camera)
        {
            Camera = camera;
        }

        public Camera Camera { get; }
        public event Action<IFrameSource, Frame, double> NewFrame;

        public bool StartFrameCapture()
        {
            // Capturing needs the camera driver, which this machine does not have.
            throw new InvalidOperationException("No camera driver is available.");
        }

        public void StopFrameCapture()
        {
        }
    }
}
