// Replaces Managed DirectX 1.1 DirectInput (Microsoft.DirectX.DirectInput).
// The keyboard is a working replacement fed by the game window's real key messages.
// The joystick is a plain stand-in: no device is ever attached.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
    // Values equal System.Windows.Forms.Keys, so a key code maps by a cast.
    public enum Key
    {
        Back = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        LeftArrow = 37, UpArrow, RightArrow, DownArrow,
        Delete = 46,
        D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 112, F2, F3, F4,
        F12 = 123,
        Period = 190
    }

    [Flags]
    public enum CooperativeLevelFlags { Foreground = 1, Exclusive = 2, Background = 4 }
    public enum DeviceDataFormat { Keyboard, Joystick }
    public enum DeviceClass { GameControl }
    public enum EnumDevicesFlags { AttachedOnly }
    public enum ParameterHow { ById }

    public static class SystemGuid
    {
        public static readonly Guid Keyboard = Guid.NewGuid();
    }

    // The keys that were down when the snapshot was taken.
    public class KeyboardState
    {
        private readonly HashSet<Key> _down;

        public KeyboardState(params Key[] down)
        {
            _down = new HashSet<Key>(down);
        }

        public bool this[Key key]
        {
            get { return _down.Contains(key); }
        }
    }

    public struct JoystickState
    {
        public int X, Y;

        public byte[] GetButtons()
        {
            return new byte[128];
        }
    }

    public struct DeviceInstance
    {
        public Guid InstanceGuid;
    }

    public struct DeviceObjectInstance
    {
        public int ObjectId;
    }

    public struct InputRange
    {
        public InputRange(int min, int max)
        {
        }
    }

    public class DeviceProperties
    {
        public void SetRange(ParameterHow how, int objectId, InputRange range)
        {
        }
    }

    public static class Manager
    {
        public static IEnumerable<DeviceInstance> GetDevices(DeviceClass type, EnumDevicesFlags flags)
        {
            return new DeviceInstance[0];
        }
    }

    public class Device : IMessageFilter
    {
        private readonly bool _keyboard;
        // Keys down, by scan code: under Mono a key-up may carry another key code than its key-down
        // (keypad Decimal goes down as Decimal and up as Delete), the scan code is the same.
        private readonly Dictionary<int, Key> _down = new Dictionary<int, Key>();
        private Control _window;

        public Device(Guid guid)
        {
            _keyboard = guid == SystemGuid.Keyboard;
        }

        public IEnumerable<DeviceObjectInstance> Objects
        {
            get { return new DeviceObjectInstance[0]; }
        }

        public DeviceProperties Properties
        {
            get { return new DeviceProperties(); }
        }

        public JoystickState CurrentJoystickState
        {
            get { return new JoystickState(); }
        }

        // A keyboard starts following the key messages of the window; its keys are released
        // when the window loses focus.
        public void SetCooperativeLevel(IntPtr window, CooperativeLevelFlags flags)
        {
            _window = Control.FromHandle(window);
            if (_keyboard && _window != null)
            {
                Application.AddMessageFilter(this);
                if (_window is Form form)
                {
                    form.Deactivate += (sender, e) => _down.Clear();
                }
            }
        }

        public void SetDataFormat(DeviceDataFormat format)
        {
        }

        public void Acquire()
        {
        }

        public void Poll()
        {
        }

        public KeyboardState GetCurrentKeyboardState()
        {
            return new KeyboardState(_down.Values.ToArray());
        }

        // Dialog keys (arrows, Tab, Return, Escape) reach the filter too.
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // WM_KEYDOWN 0x100, WM_KEYUP 0x101 and their WM_SYSKEY forms 0x104, 0x105.
            int msg = m.Msg & ~4;
            if ((msg == 0x100 || msg == 0x101) && Control.FromChildHandle(m.HWnd)?.TopLevelControl == _window)
            {
                Keys code = (Keys)m.WParam.ToInt32();
                if (code >= Keys.NumPad0 && code <= Keys.NumPad9)
                {
                    code = code - Keys.NumPad0 + Keys.D0;
                }
                else if (code == Keys.Decimal)
                {
                    code = Keys.OemPeriod;
                }
                int scan = (int)(m.LParam.ToInt64() >> 16) & 0xFF;
                if (msg == 0x100)
                {
                    _down[scan] = (Key)code;
                }
                else
                {
                    _down.Remove(scan);
                }
            }
            return false;
        }
    }
}
