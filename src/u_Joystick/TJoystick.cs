/*
 * Reads one attached game controller through DirectInput and prints its pressed buttons and stick
 * direction as text. The constructor picks the device, binds it to the given form in exclusive
 * background mode, sets the joystick data format and gives some device objects a -1000..1000
 * range. GetState acquires and polls the device into _State, and _DoJoyAction calls it first, then
 * prints from that state. Button bytes are stored in a shared field of Units.u_Joystick.
 * Exceptions in these steps are swallowed, leaving the device null or the previous state in place.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Microsoft.DirectX.DirectInput;

using Borland.Delphi;
using Borland.Vcl;

namespace u_Joystick {
  [TUnitName("u_Joystick")]
  public class TJoystick {
    internal Device _FDevice;
    internal JoystickState _State;
    [TIdentifier("Init")]
    public TJoystick(System.Windows.Forms.Form Windows, [In, DefaultParameterValue(InitTag.Init)] InitTag tag) {
      try {
        // Each attached controller replaces the previous one, which is freed, so only the last
        // enumerated device is kept.
        foreach (DeviceInstance j in Manager.GetDevices(DeviceClass.GameControl, EnumDevicesFlags.AttachedOnly)) {
          TObjectHelper.Free(_FDevice);
          _FDevice = new Device(j.InstanceGuid);
        }
        // With no controller attached _FDevice stays null, so GetState leaves _State untouched.
        if (_FDevice != null) {
          _FDevice.SetCooperativeLevel(Windows.Handle, CooperativeLevelFlags.Exclusive | CooperativeLevelFlags.Background);
          _FDevice.SetDataFormat(DeviceDataFormat.Joystick);
          foreach (DeviceObjectInstance i in _FDevice.Objects) {
            // Only objects whose id has one of its two low bits set get the range.
            if ((i.ObjectId & 3) != 0) {
              // A range centred on 0 lets _DoJoyAction tell direction by sign alone; for example,
              // Y = 400 takes the first Y branch.
              _FDevice.Properties.SetRange(ParameterHow.ById, i.ObjectId, new InputRange(-1000, 1000));
            }
          }
        }
      } catch (Exception) {
      }
    }

    public TJoystick() {
    }

    public void GetState() {
      try {
        if (_FDevice != null) {
          // Acquire comes before each read because state can only be read from an acquired device;
          // on failure the previous _State is kept.
          _FDevice.Acquire();
          _State = _FDevice.CurrentJoystickState;
        }
      } catch (Exception) {
      }
    }

    internal void _DoJoyAction() {
      GetState();
      try {
        Units.u_Joystick.buttons = _State.GetButtons();
        // A byte bound: for a 32-button array last is 31 and count is 32, so the loop visits
        // indexes 0 to 31.
        byte last = (byte)(((Units.u_Joystick.buttons == null) ? 0 : Units.u_Joystick.buttons.Length) - 1);
        byte i = 0;
        if (i <= last) {
          byte count = (byte)(last + 1);
          do {
            // The high bit (128) of a DirectInput button byte marks it as pressed.
            if ((Units.u_Joystick.buttons[i] & 128) != 0) {
              TextOutput.Output.WriteWideString("bouton ", 0).WriteInteger(i, 0).WriteWideString(" pressed", 0).WriteLn();
            }
            i = (byte)(i + 1);
          } while (i != count);
        }
        // Each axis prints at most one word, so a diagonal prints two lines, and an axis at
        // exactly 0 prints nothing.
        if (_State.Y > 0) {
          TextOutput.Output.WriteWideString("bas", 0).WriteLn();
        } else if (_State.Y < 0) {
          TextOutput.Output.WriteWideString("haut", 0).WriteLn();
        }
        if (_State.X > 0) {
          TextOutput.Output.WriteWideString("droite", 0).WriteLn();
        } else if (_State.X < 0) {
          TextOutput.Output.WriteWideString("gauche", 0).WriteLn();
        }
      } catch (Exception) {
      }
    }

    [Browsable(true)]
    public JoystickState State {
      get {
        return _State;
      }
    }

    [Browsable(true)]
    public Device FDevice {
      get {
        return _FDevice;
      }
    }

    public void Free() {
      TObjectHelper.Free(this);
    }

    public object FieldAddress([In] string AName) {
      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message) {
      TObjectHelper.Dispatch(this, ref Message);
    }

    /// <summary>
    /// Runs the class constructor of Units.u_Joystick first, so its static fields, such as buttons,
    /// are set up before any instance uses them.
    /// </summary>
    static TJoystick() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.u_Joystick).TypeHandle);
    }

    public enum InitTag : byte {
      Init = 0
    }
  }
}
