/*
 * Relays player positions over UDP on port 42692. UpdatePlayers merges a list of players into
 * _Players by IP and, for each new IP, appends a connected send socket to _SendSockets.
 * ReceiveData drains 7-byte datagrams and decodes each into the matching player's position and
 * angle. SendData forwards each player's state to every other player, then sends a caller-supplied
 * state to all of them. PrepareToSend and ParseReceived define the wire format: big-endian
 * fixed-point magnitudes plus a sign-flag byte, with two extra bytes for vehicle and ID in the
 * 9-byte outgoing form.
 */
using System;
using Borland.Delphi;
using Microsoft.DirectX;
using OverByte.Ics;
using u_NetTypes;

namespace u_NetGameServer
{

    //*************************************************************************
    //
    //   TNetGameServer
    //   receives and sends server packages
    //
    //*************************************************************************
    [TUnitName("u_NetGameServer")]
    public class TNetGameServer
       : object, IDisposable
    {
        protected internal bool Disposed_ = false;

        internal TWSocket _ReceiveSocket = null;

        internal byte[] _ReceiveBuffer = null;
        internal byte[] _SendBuffer = null;


        internal sockaddr_in _SenderAddrBuffer = new sockaddr_in();

        internal string _SenderAddress = "";

        /// <summary>
        /// Grows together with _Players when a new IP appears; no entry is removed before Dispose.
        /// </summary>
        internal TWSocket[] _SendSockets = null;

        /// <summary>
        /// Starts null; every use checks for null, and Array.Resize turns null into a one-element
        /// array.
        /// </summary>
        internal TNetPlayer[] _Players = null;

        public TNetGameServer()
        {
            _ReceiveSocket = new TWSocket(null);

            _ReceiveSocket.Addr = "0.0.0.0";
            _ReceiveSocket.Port = "42692";
            _ReceiveSocket.Proto = "udp";
            _ReceiveSocket.Listen();


            _SendSockets = new TWSocket[0];

            // Incoming packets are 7 bytes and carry no vehicle or ID, unlike the 9-byte outgoing
            // form.
            _ReceiveBuffer = new byte[7];


            _SendBuffer = new byte[9];

        }

        //*************************************************************************
        //
        //   TNetGameServer
        //   receives and sends server packages
        //
        //*************************************************************************

        public void UpdatePlayers(TNetPlayer[] Players)

        {
            int j = 0;
            int i, max, jEnd;

            bool Found = false;

            // A null list gives jEnd = -1, so the loop body never runs.
            jEnd = (Players != null ? Players.Length : 0) - 1;
            for (j = 0; j <= jEnd; j++)

            {
                Found = false;

                max = (_Players != null ? _Players.Length : 0) - 1;
                for (i = 0; i <= max; i++)
                {
                    if (Players[j].IP == _Players[i].IP)

                    {
                        Found = true;

                        // The checked cast throws OverflowException if the vehicle is outside
                        // 0..255. For known players only the vehicle is updated here; position and
                        // angle come from ReceiveData.
                        _Players[i].Vehicle = checked((byte)Players[j].Vehicle);
                        break;
                    }
                }

                if (Found == false)

                {
                    System.Array.Resize(ref _Players, (_Players != null ? _Players.Length : 0) + 1);

                    _Players[_Players.Length - 1].IP = Players[j].IP;

                    _Players[_Players.Length - 1].Vehicle = checked((byte)Players[j].Vehicle);

                    System.Array.Resize(ref _SendSockets, (_SendSockets != null ? _SendSockets.Length : 0) + 1);

                    // Each new socket targets the player's IP on the same port this server listens
                    // on.
                    _SendSockets[_SendSockets.Length - 1] = new TWSocket(null);

                    _SendSockets[_SendSockets.Length - 1].Addr = Players[j].IP;

                    _SendSockets[_SendSockets.Length - 1].Port = "42692";

                    _SendSockets[_SendSockets.Length - 1].Proto = "udp";

                    _SendSockets[_SendSockets.Length - 1].Connect();
                }

            }
        }

        public void ReceiveData()

        {
            int SenderAddrSize = 16;
            int i;

            // Only exact 7-byte reads are processed; any other return value ends the loop.
            while (_ReceiveSocket.ReceiveFrom(out _ReceiveBuffer, 7, ref _SenderAddrBuffer, ref SenderAddrSize) == 7)
            {
                _SenderAddress = OverByte.Ics.Units.WinSock.inet_ntoa(_SenderAddrBuffer.sin_addr);

                i = 0;
                // A sender that matches no one ends the scan past the last index and is skipped.
                while (i < (_Players != null ? _Players.Length : 0) && _Players[i].IP != _SenderAddress)
                    i++;

                // The match is decoded straight into the array element through ref parameters.
                if (i < (_Players != null ? _Players.Length : 0))
                    ParseReceived(_ReceiveBuffer, ref _Players[i].Position, ref _Players[i].Angle);
            }
        }

        public void SendData(Vector3 Position, Quaternion Angle, int Vehicle)

        {
            int i, iHigh;
            int j = 0;
            int jHigh;

            iHigh = (_Players != null ? _Players.Length : 0) - 1;

            for (i = 0; i <= iHigh; i++)

            {
                // Each player's own state is tagged with its index i as its ID.
                _SendBuffer = PrepareToSend(_Players[i].Position, _Players[i].Angle, _Players[i].Vehicle, i);

                jHigh = (_SendSockets != null ? _SendSockets.Length : 0) - 1;
                for (j = 0; j <= jHigh; j++)
                {
                    // Socket address is compared with the player's IP so a player is not sent its
                    // own state.
                    if (_SendSockets[j].Addr != _Players[i].IP)
                        _SendSockets[j].Send(_SendBuffer, 9);
                }
            }

            // The passed state gets an ID equal to the player count, one past the last index: with
            // three players it goes out as ID 3.
            _SendBuffer = PrepareToSend(Position, Angle, Vehicle, (_Players != null ? _Players.Length : 0));

            jHigh = (_SendSockets != null ? _SendSockets.Length : 0) - 1;
            for (j = 0; j <= jHigh; j++)
            {
                _SendSockets[j].Send(_SendBuffer, 9);
            }
        }

        public TNetPlayer[] GetPlayers()

        {
            return _Players;
        }

        //*************************************************************************
        //
        //   TNetGameServer
        //   receives and sends server packages
        //
        //*************************************************************************

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                int i, max;

                max = (_SendSockets != null ? _SendSockets.Length : 0) - 1;
                for (i = 0; i <= max; i++)

                {
                    _SendSockets[i].Close();
                    _SendSockets[i].Free();
                    _SendSockets[i] = null;
                }

                // Leaves an empty array rather than one holding freed, nulled entries.
                _SendSockets = new TWSocket[0];

                _ReceiveSocket.Close();
                _ReceiveSocket.Free();
                _ReceiveSocket = null;

                Disposed_ = true;
            }
        }

        internal void ParseReceived(byte[] ReceivedData, ref Vector3 Position, ref Quaternion Angle)

        {
            // Bytes 0-1 and 2-3 are big-endian magnitudes in 1/64 units: bytes 1 and 64 give 320,
            // which decodes to 5.0.
            Position.X = (float)(ReceivedData[0] * 256 + ReceivedData[1]) / 64;
            Position.Z = (float)(ReceivedData[2] * 256 + ReceivedData[3]) / 64;
            // Angle bytes are in 1/128 units, so 64 gives 0.5. Only Angle.Y and Angle.W are
            // written, and only Position.X and Position.Z; the other components keep their values.
            Angle.Y = (float)(ReceivedData[4] / 128d);
            Angle.W = (float)(ReceivedData[5] / 128d);

            // The test is true when the lowest bit is set. Bits 0 to 3 of byte 6 negate X, Z,
            // Angle.Y and Angle.W in that order. Byte 6 is shifted right in place, so the caller's
            // buffer is changed.
            if ((ReceivedData[6] >> 1) * 2 != ReceivedData[6])
                Position.X = -Position.X;
            ReceivedData[6] = checked((byte)(ReceivedData[6] >> 1));

            if ((ReceivedData[6] >> 1) * 2 != ReceivedData[6])
                Position.Z = -Position.Z;
            ReceivedData[6] = checked((byte)(ReceivedData[6] >> 1));

            if ((ReceivedData[6] >> 1) * 2 != ReceivedData[6])
                Angle.Y = -Angle.Y;
            ReceivedData[6] = checked((byte)(ReceivedData[6] >> 1));

            if ((ReceivedData[6] >> 1) * 2 != ReceivedData[6])
                Angle.W = -Angle.W;
        }



        internal byte[] PrepareToSend(Vector3 Position, Quaternion Angle, int Vehicle, int ID)
        {
            ushort posx;
            ushort posz;
            short angley;
            short anglew;
            byte[] result = new byte[9];

            // The absolute value is scaled and the sign goes into byte 6. The two bytes hold
            // 0..65535, which means |X| and |Z| below about 1024 (65535 / 64).
            posx = (ushort)Borland.Vcl.Units.Math.Floor(System.Math.Abs((double)Position.X) * 64);
            posz = (ushort)Borland.Vcl.Units.Math.Floor(System.Math.Abs((double)Position.Z) * 64);
            angley = (short)Borland.Vcl.Units.Math.Floor(System.Math.Abs((double)Angle.Y) * 128);
            anglew = (short)Borland.Vcl.Units.Math.Floor(System.Math.Abs((double)Angle.W) * 128);

            // High byte goes first, then the low byte: 5.0 scales to 320 and is written as 1 and
            // 64.
            result[0] = (byte)(posx / 256);
            result[1] = (byte)(posx % 256);
            result[2] = (byte)(posz / 256);
            result[3] = (byte)(posz % 256);
            // Only the low byte of each scaled angle is kept, so magnitudes of 2.0 and above wrap
            // around; 0.5 becomes 64.
            result[4] = (byte)angley;
            result[5] = (byte)anglew;
            result[6] = 0;

            // Flag values 1, 2, 4 and 8 match the bit order ParseReceived reads. For example,
            // Angle.Y = -0.5 adds 4 to byte 6 and leaves byte 4 at 64.
            if (Position.X < 0)
                    result[6] = checked((byte)(result[6] + 1));
            if (Position.Z < 0)
                    result[6] = checked((byte)(result[6] + 2));
            if (Angle.Y < 0)
                    result[6] = checked((byte)(result[6] + 4));
            if (Angle.W < 0)
                    result[6] = checked((byte)(result[6] + 8));

            // Bytes 7 and 8 use unchecked casts, so only the low 8 bits of Vehicle and ID are
            // sent.
            result[7] = (byte)Vehicle;

            result[8] = (byte)ID;
            return result;
        }

        public void Free()
        { TObjectHelper.Free(this);
        }

        public object FieldAddress(string AName)
        { return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        { TObjectHelper.Dispatch(this, ref Message);
        }
    }

}
