/*
 * Exchanges per-frame player state with a server over UDP port 42692. Our position and heading go
 * out as 7-byte packets, and 9-byte packets for each player come back on a local listener bound to
 * all interfaces. PrepareToSend and ParseReceived are the two halves of one fixed-point encoding,
 * so a change to one must be mirrored in the other and by the server. ReceiveData drains pending
 * packets into a player array indexed by each packet's last byte, and GetPlayers exposes that
 * array. Dispose sends a final all-zero packet before closing both sockets.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using MetaTNetGameClient = Borland.Delphi.TClass;
using Borland.Delphi;
using OverByte.Ics;
using OverByte.Ics.Units;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;
using System.Runtime.InteropServices;


namespace u_NetGameClient
{
    [TUnitName("u_NetGameClient")]
    public partial class TNetGameClient : IDisposable
    {
        protected internal bool Disposed_;
        internal TWSocket _SendSocket;
        internal byte[] _SendBuffer;
        internal TWSocket _ReceiveSocket;
        /// <summary>
        /// Holds the latest 9-byte packet: the 7 encoded bytes, the vehicle number in byte 7 and
        /// the player index in byte 8.
        /// </summary>
        internal byte[] _ReceiveBuffer;
        /// <summary>
        /// Null until the first packet arrives, then grown and never shrunk, so its length is one
        /// more than the highest player index seen.
        /// </summary>
        internal u_NetTypes.TNetPlayer[] _Players;

        public TNetGameClient(string IP)
            : base()
        {

            _SendSocket = new TWSocket(null);
            _SendSocket.Addr = IP;
            _SendSocket.Port = "42692";
            _SendSocket.Proto = "udp";
            _SendSocket.Connect();
            _SendBuffer = new byte[7];
            _ReceiveSocket = new TWSocket(null);
            _ReceiveSocket.Addr = "0.0.0.0";
            _ReceiveSocket.Port = "42692";
            _ReceiveSocket.Proto = "udp";
            _ReceiveSocket.Listen();
            _ReceiveBuffer = new byte[9];

        }

        public void SendData(Vector3 Position, Quaternion Angle)
        {
            // Sends our data to server
            _SendBuffer = PrepareToSend(Position, Angle);
            // Only the 7 encoded bytes are sent; this client sends no vehicle number here.
            _SendSocket.Send(_SendBuffer, 7);

        }

        public void ReceiveData()
        {
            // Receive data from server until nothing to read anymore
            while (_ReceiveSocket.Receive(out _ReceiveBuffer, 9) == 9) {
                // Example: with 3 players known, a packet for index 5 resizes the array to 6, and
                // the new slots 3 and 4 keep default values until their own packets arrive.
                if (_ReceiveBuffer[8] >= (_Players == null ? 0 : _Players.Length)) {
                    Array.Resize(ref _Players, _ReceiveBuffer[8] + 1);
                }
                // Decodes by ref straight into the stored entry, so fields the packet does not
                // carry keep their earlier values.
                ParseReceived(_ReceiveBuffer, ref _Players[_ReceiveBuffer[8]].Position, ref _Players[_ReceiveBuffer[8]].Angle, ref _Players[_ReceiveBuffer[8]].Vehicle);
            }
        }

        /// <summary>
        /// Returns the live array, not a copy. Array.Resize allocates a new array, so a reference
        /// taken earlier does not see players added later.
        /// </summary>
        public u_NetTypes.TNetPlayer[] GetPlayers()
        {
            // Return Players
            return _Players;
        }

        public virtual void Dispose()
        {
            if (!Disposed_) {
                // Sends a footer
                byte Index;
                // All 7 bytes are zeroed; ParseReceived would decode this as X, Z, Angle.Y and
                // Angle.W all 0.
                for (Index = 0; Index <= 6; Index++) {
                    _SendBuffer[Index] = 0;
                }
                _SendSocket.Send(_SendBuffer, 7);

                _SendSocket.Close();
                _SendSocket.Free();
                _SendSocket = null;
                _ReceiveSocket.Close();
                _ReceiveSocket.Free();
                _ReceiveSocket = null;
                Disposed_ = true;
            }
        }

        internal byte[] PrepareToSend(Vector3 Position, Quaternion Angle)
        {
            // we suppose that : -2000 <= Position.X , Position.Z <= 2000
            //                   -2 * PI <= Angle.Y <= 2 * PI
            //                    -1 <= Angle.W <= 1
            // NOTE : we must send Position.X and Position.Z's SIGNS because
            //       (-4).ToString("X2") == "FC" which is really different from (4).
            //       So we work with absolute values.

            ushort i_RoundedX;
            // Magnitude is kept in 1/64 steps and the sign moves to byte 6. Example: X = -3.5
            // gives 224, sent as bytes 0 and 224 with bit 0 of byte 6 set. Floor drops the
            // remainder, so 3.51 also decodes as 3.5.
            i_RoundedX = (ushort)Borland.Vcl.Units.Math.Floor(System.Math.Abs(Position.X) * 64);
            ushort i_RoundedZ;
            i_RoundedZ = (ushort)Borland.Vcl.Units.Math.Floor(System.Math.Abs(Position.Z) * 64);
            short i_RoundedYaw;
            // Angles use 1/128 steps; example: Angle.Y = 0.5 gives 64.
            i_RoundedYaw = (short)Borland.Vcl.Units.Math.Floor(System.Math.Abs(Angle.Y) * 128);
            short i_RoundedW;
            i_RoundedW = (short)Borland.Vcl.Units.Math.Floor(System.Math.Abs(Angle.W) * 128);

            byte[] Buffer = new byte[7];
            // Big-endian: the high byte goes first.
            Buffer[0] = (byte)(i_RoundedX / 256);
            Buffer[1] = (byte)(i_RoundedX % 256);
            Buffer[2] = (byte)(i_RoundedZ / 256);
            Buffer[3] = (byte)(i_RoundedZ % 256);
            // Only the low byte of each angle value is kept.
            Buffer[4] = (byte)i_RoundedYaw;
            Buffer[5] = (byte)i_RoundedW;

            // Sign flags are 1 for X, 2 for Z, 4 for Angle.Y and 8 for Angle.W; for example, X < 0
            // with Angle.Y < 0 gives 5.
            Buffer[6] = 0;
            if (Position.X < 0)
                Buffer[6] += 1;
            if (Position.Z < 0)
                Buffer[6] += 2;
            if (Angle.Y < 0)
                Buffer[6] += 4;
            if (Angle.W < 0)
                Buffer[6] += 8;

            return Buffer;

        }

        internal void ParseReceived(byte[] ReceivedData, ref Vector3 Position, ref Quaternion Angle, ref int Vehicle)
        {
            // Reverses PrepareToSend: bytes 0 and 224 give 224 / 64 = 3.5. Only X, Z, Angle.Y and
            // Angle.W are written; the other components keep their previous values.
            Position.X = (float)((ReceivedData[0] * 256 + ReceivedData[1]) / 64.0);
            Position.Z = (float)((ReceivedData[2] * 256 + ReceivedData[3]) / 64.0);
            Angle.Y = (float)(ReceivedData[4] / 128.0);
            Angle.W = (float)(ReceivedData[5] / 128.0);

            // Check signs
            if (2 * (ReceivedData[6] / 2) != ReceivedData[6]) {
                Position.X = -Position.X;
            }
            ReceivedData[6] = (byte)(ReceivedData[6] / 2);
            if (2 * (ReceivedData[6] / 2) != ReceivedData[6]) {
                Position.Z = -Position.Z;
            }
            ReceivedData[6] = (byte)(ReceivedData[6] / 2);
            if (2 * (ReceivedData[6] / 2) != ReceivedData[6]) {
                Angle.Y = -Angle.Y;
            }
            ReceivedData[6] = (byte)(ReceivedData[6] / 2);
            if (2 * (ReceivedData[6] / 2) != ReceivedData[6]) {
                Angle.W = -Angle.W;
            }
            // Byte 7 carries the vehicle number, which this client's outgoing packets leave out.
            Vehicle = ReceivedData[7];

        }

        #region TObject Methods
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(TClass))]
        public TClass ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(MetaTNetGameClient Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(MetaTNetGameClient Self, [In()]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(TClass))]
        public static TClass ClassParent(MetaTNetGameClient Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(MetaTNetGameClient Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(MetaTNetGameClient Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(MetaTNetGameClient Self, [In()]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(MetaTNetGameClient Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In()]string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        #endregion

    }
}
