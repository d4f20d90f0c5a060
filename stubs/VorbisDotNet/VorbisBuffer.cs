// Replaces VorbisDotNet's VorbisBuffer: decodes the .ogg with NVorbis and runs the track's real length as a
// clock. Nothing is heard, because the DirectSound stand-in plays nothing; Stopped fires once at the end.
using System;
using System.Threading;
using NVorbis;

namespace VorbisDotNet
{
    // The game passes (VorbisCaps)18; no named flag is used.
    public enum VorbisCaps
    {
    }

    public class StoppedEventArgs : EventArgs
    {
    }

    public delegate void StoppedEventHandler(object sender, StoppedEventArgs e);

    public class VorbisBuffer : IDisposable
    {
        // Hundredths of a dB; kept only, as nothing is heard.
        public int Volume;

        public event StoppedEventHandler Stopped;

        private readonly TimeSpan _length;
        private readonly object _lock = new object();
        private Timer _timer;
        private bool _started;

        // Throws when the file is missing or holds no Vorbis stream.
        public VorbisBuffer(string file, Microsoft.DirectX.DirectSound.Device device, bool streaming, VorbisCaps caps)
        {
            using (VorbisReader reader = new VorbisReader(file))
            {
                _length = reader.TotalTime;
            }
        }

        // Starts the track once; later calls never restart it. The game only passes loop = false.
        public void Play(bool loop)
        {
            lock (_lock)
            {
                if (!_started)
                {
                    _started = true;
                    _timer = new Timer(End, null, _length, Timeout.InfiniteTimeSpan);
                }
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _started = true;
                _timer?.Dispose();
                _timer = null;
            }
        }

        private void End(object state)
        {
            lock (_lock)
            {
                // null once disposed: no Stopped after Dispose
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                    Stopped?.Invoke(this, new StoppedEventArgs());
                }
            }
        }
    }
}
