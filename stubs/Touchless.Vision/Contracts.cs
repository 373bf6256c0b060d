// Stand-in for Touchless.Vision.Contracts (webcam library): a source of frames and a frame.
using System.Drawing;

namespace Touchless.Vision.Contracts
{
    /// <summary>Something that delivers captured frames.</summary>
    public interface IFrameSource
    {
        bool StartFrameCapture();
        void StopFrameCapture();
    }

    /// <summary>One captured image.</summary>
    public class Frame
    {
        public Frame(Bitmap image)
        {
            Image = image;
        }

        public Bitmap Image { get; }
    }
}
