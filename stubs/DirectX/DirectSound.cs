// Replaces Managed DirectX 1.1 DirectSound (Microsoft.DirectX.DirectSound): a plain stand-in that plays nothing.
// Buffers keep the volume and frequency they are given, so callers can read them back.
using System;

namespace Microsoft.DirectX.DirectSound
{
    public enum CooperativeLevel { Normal }
    public enum BufferPlayFlags { Default, Looping }

    public class Device
    {
        public void SetCooperativeLevel(IntPtr window, CooperativeLevel level)
        {
        }
    }

    public class DevicesCollection
    {
    }

    public class BufferDescription
    {
        public bool ControlFrequency, ControlVolume;
    }

    public class SecondaryBuffer
    {
        // Hundredths of a decibel, -10000 (silent) to 0.
        public int Volume { get; set; }

        // Samples per second.
        public int Frequency { get; set; }

        // The file is not read.
        public SecondaryBuffer(string file, BufferDescription description, Device device)
        {
        }

        public void Play(int priority, BufferPlayFlags flags)
        {
        }
    }
}
