/*
 * Exchanges one car's position and heading between two peers over UDP on port 42666. The
 * constructor listens on all local addresses and connects a second socket to the given peer.
 * SendData packs a TDataToSend into 7 bytes with PrepareToSend and sends them, while ReceiveData
 * reads 7 bytes and unpacks them with ParseRecieved. _PrecData holds the last decoded value,
 * starting at the origin with identity rotation. Destroy frees both sockets once, guarded by
 * Disposed_.
 */
using System;
using System.Runtime.InteropServices;
using OverByte.Ics;

using Microsoft.DirectX;

using Borland.Delphi;
using Borland.Vcl;

namespace u_Networking {
  /// <summary>
  /// One car's state as it travels in a 7-byte packet: only Position.X/Z and Angle.Y/W are sent.
  /// </summary>
  [TUnitName("u_Networking")]
  public struct TDataToSend {
    /// <summary>
    /// Only X and Z travel, so a received Position always has Y = 0.
    /// </summary>
    public Vector3 Position;
    /// <summary>
    /// Only Y and W travel, so received X and Z are 0: a rotation about the Y axis.
    /// </summary>
    public Quaternion Angle;
  }

  [TUnitName("u_Networking")]
  public class TNetwork : IDisposable {
    internal string _IP;
    internal TWSocket _ServSocket;
    internal TWSocket _ClientSocket;
    /// <summary>
    /// Returned unchanged by ReceiveData when Receive reports a negative result.
    /// </summary>
    internal TDataToSend _PrecData;
    internal byte[] _SendBuffer;
    internal byte[] _ReceiveBuffer;
    protected internal bool Disposed_;
    [TIdentifier("Init")]
    public TNetwork(string IP, [In, DefaultParameterValue(InitTag.Init)] InitTag tag) {
      _IP = IP;
      _ServSocket = new TWSocket(null);
      _ServSocket.Addr = "0.0.0.0";
      _ServSocket.Port = "42666";
      _ServSocket.Proto = "udp";
      _ServSocket.Listen();
      _ClientSocket = new TWSocket(null);
      _ClientSocket.Addr = IP;
      _ClientSocket.Port = "42666";
      _ClientSocket.Proto = "udp";
      _ClientSocket.Connect();
      _PrecData.Position = new Vector3(0f, 0f, 0f);
      _PrecData.Angle = Quaternion.Identity;
    }

    public TNetwork() {
    }

    public TDataToSend ReceiveData() {
      Array.Resize(ref _ReceiveBuffer, 7);
      if (_ServSocket.Receive(out _ReceiveBuffer, 7) >= 0) {
        _PrecData = ParseRecieved(_ReceiveBuffer);
      }
      return _PrecData;
    }

    public void SendData(TDataToSend Data) {
      _SendBuffer = PrepareToSend(Data);
      _ClientSocket.Send(_SendBuffer, 7);
    }

    internal TDataToSend ParseRecieved(byte[] RecievedData) {
      TDataToSend result = default(TDataToSend);
      // A big-endian 16-bit magnitude in steps of 1/64; for example, bytes 1 and 64 give (256 +
      // 64) / 64 = 5.0.
      result.Position.X = (float)((RecievedData[0] * 256 + RecievedData[1]) / 64.0);
      result.Position.Z = (float)((RecievedData[2] * 256 + RecievedData[3]) / 64.0);
      // Angle bytes are magnitudes in steps of 1/128; for example, 64 gives 0.5.
      result.Angle.Y = (float)(RecievedData[4] / 128.0);
      result.Angle.W = (float)(RecievedData[5] / 128.0);
      // An odd byte 6 means the low flag is set. Each shift then moves the next flag down, in the
      // order X, Z, angle Y, angle W. For example, 5 negates X and angle Y. Byte 6 of the caller's
      // buffer is overwritten by these shifts.
      if ((RecievedData[6] >> 1) * 2 != RecievedData[6]) {
        result.Position.X = -result.Position.X;
      }
      RecievedData[6] = (byte)(RecievedData[6] >> 1);
      if ((RecievedData[6] >> 1) * 2 != RecievedData[6]) {
        result.Position.Z = -result.Position.Z;
      }
      RecievedData[6] = (byte)(RecievedData[6] >> 1);
      if ((RecievedData[6] >> 1) * 2 != RecievedData[6]) {
        result.Angle.Y = -result.Angle.Y;
      }
      RecievedData[6] = (byte)(RecievedData[6] >> 1);
      if ((RecievedData[6] >> 1) * 2 != RecievedData[6]) {
        result.Angle.W = -result.Angle.W;
      }
      return result;
    }

    internal byte[] PrepareToSend(TDataToSend DataToSend) {
      // Only the magnitude is encoded here, and the sign goes to byte 6. Two unsigned bytes hold
      // up to 65535/64, about 1024 units.
      ushort posx = (ushort)Borland.Vcl.Units.Math.Floor(System.Math.Abs((double)DataToSend.Position.X) * 64.0);
      ushort posz = (ushort)Borland.Vcl.Units.Math.Floor(System.Math.Abs((double)DataToSend.Position.Z) * 64.0);
      // 1.0 scales to 128, and only the low 8 bits of the result reach byte 4 or 5.
      short angley = (short)Borland.Vcl.Units.Math.Floor(System.Math.Abs((double)DataToSend.Angle.Y) * 128.0);
      short anglew = (short)Borland.Vcl.Units.Math.Floor(System.Math.Abs((double)DataToSend.Angle.W) * 128.0);
      byte[] result = new byte[7];
      // High byte first: X = -5.0 gives posx 320, stored as bytes 1 and 64, with its sign carried
      // in byte 6.
      result[0] = (byte)(posx / 256);
      result[1] = (byte)(posx % 256);
      result[2] = (byte)(posz / 256);
      result[3] = (byte)(posz % 256);
      result[4] = (byte)angley;
      result[5] = (byte)anglew;
      // One sign bit per component (1, 2, 4, 8), matching the order that ParseRecieved reads from
      // the low bit up; for example, negative Z and W give 10.
      result[6] = 0;
      if (DataToSend.Position.X < 0f) {
        result[6] = (byte)(result[6] + 1);
      }
      if (DataToSend.Position.Z < 0f) {
        result[6] = (byte)(result[6] + 2);
      }
      if (DataToSend.Angle.Y < 0f) {
        result[6] = (byte)(result[6] + 4);
      }
      if (DataToSend.Angle.W < 0f) {
        result[6] = (byte)(result[6] + 8);
      }
      return result;
    }

    internal virtual void Destroy() {
      // Disposed_ makes repeated Destroy or Dispose calls free the sockets only once.
      if (!Disposed_) {
        TObjectHelper.Free(_IP);
        _ServSocket.Free();
        _ClientSocket.Free();
        Disposed_ = true;
      }
    }

    void IDisposable.Dispose() {
      Destroy();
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
    /// Runs the class constructor of Units.u_Networking before this type is used, so its static
    /// state is ready for any instance.
    /// </summary>
    static TNetwork() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Units.u_Networking).TypeHandle);
    }

    public enum InitTag : byte {
      Init = 0
    }
  }
}
