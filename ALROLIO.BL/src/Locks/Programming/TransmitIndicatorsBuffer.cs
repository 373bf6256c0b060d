/*
 * Keeps a rolling history of at most `_size` frames of indicator points in a `ConcurrentQueue` and
 * exposes the newest as `CurrentFrame`. `AddValue` writes into the current frame. In fixed mode a
 * full frame makes `SetPoint` throw `OverflowException`, which is caught and answered by a new
 * frame whose steps continue from the old one. In resize mode `AddPoint` is used instead; it wraps
 * back to the frame's start, so no further frame is created. Each new frame is pre-filled with the
 * template's value.
 */
using System.Collections.Concurrent;
using ALROLIO.Common;
using ALROLIO.Common.Modules.Common;

namespace ALROLIO.BL.Locks.Programming
{
    public class TransmitIndicatorsBuffer : NotificationObject, ITransmitIndicatorsBuffer
    {
        private readonly ConcurrentQueue<TransmitIndicatorsFrame> _frames;
        private readonly int _size;
        private readonly int _frameSize;
        private readonly TransmitIndicatorValue _valueTemplate;
        private readonly bool _resizeFrame;
        private ITransmitIndicatorsFrame _currentFrame;

        public TransmitIndicatorsBuffer(int size, int frameSize, TransmitIndicatorValue valueTemplate, bool resizeFrame = false)
        {
            _frames = new ConcurrentQueue<TransmitIndicatorsFrame>();
            _size = size;
            _frameSize = frameSize;
            _valueTemplate = valueTemplate;
            _resizeFrame = resizeFrame;
            // The first frame is created here, so `CurrentFrame` is set from construction on.
            NewFrame(_frameSize, 0, _valueTemplate.Value);
        }

        internal TransmitIndicatorsFrame NewFrame(int size, int startPoint, double initialValue)
        {
            TransmitIndicatorsFrame newFrame = new TransmitIndicatorsFrame(size, startPoint, initialValue);
            // Keeps the queue at `_size`: with a size of 3 and three frames held, the oldest is
            // dequeued before the fourth is added.
            if (_frames.Count == _size)
            {
                TransmitIndicatorsFrame toDequeue;
                _frames.TryDequeue(out toDequeue);
            }
            _frames.Enqueue(newFrame);
            CurrentFrame = newFrame;
            return newFrame;
        }

        public ITransmitIndicatorValue AddValue(double value)
        {
            if (CurrentFrame == null)
            {
                NewFrame(_frameSize, 0, _valueTemplate.Value);
            }

            if (_resizeFrame)
            {
                // In resize mode the frame wraps and overwrites old points, so no overflow reaches
                // this method.
                return CurrentFrame.AddPoint(value);
            }

            try
            {
                return CurrentFrame.SetPoint(value);
            }
            catch (System.OverflowException)
            {
                // The new frame starts at the old frame's `CurrentStep`: a 10-point frame starting
                // at 0 ends with `CurrentStep` 11, so the next frame starts at 11.
                NewFrame(_frameSize, CurrentFrame.CurrentStep, _valueTemplate.Value);
                // The retry writes to the fresh frame at position 0; only a `_frameSize` of 0
                // makes it overflow again, and that exception reaches the caller.
                return CurrentFrame.SetPoint(value);
            }
        }

        public ITransmitIndicatorsFrame CurrentFrame
        {
            get { return _currentFrame; }
            private set
            {
                _currentFrame = value;
                RaisePropertyChanged("CurrentFrame");
            }
        }
    }
}
