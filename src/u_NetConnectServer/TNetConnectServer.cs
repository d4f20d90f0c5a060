/*
 * Answers UDP discovery requests on port 42691 and keeps a list of the hosts that sent them. Each
 * call to CheckConnections drains every pending one-byte datagram and replies to the sender's
 * address on the same port with the map and environment text. It then adds or refreshes that
 * sender's entry, keyed by IP, using the received byte as its vehicle. GetClientList exposes the
 * accumulated array, and Dispose releases the listening socket.
 */
using System;
using Borland.Delphi;
using OverByte.Ics;
using u_NetTypes;

namespace u_NetConnectServer
{

    //*************************************************************************
    //
    //   class TNetConnectServer
    //
    //*************************************************************************
    [TUnitName("u_NetConnectServer")]
    public class TNetConnectServer
       : object, IDisposable
    {
        /// <summary>
        /// Set by Dispose so that a second call does nothing.
        /// </summary>
        protected internal bool Disposed_ = false;

        internal TWSocket _ReceiveSocket = null;

        internal TWSocket _SendSocket = null;

        internal byte[] _ReceiveBuffer = null;


        /// <summary>
        /// Each ReceiveFrom fills this with the latest sender's address; _SenderAddr holds its
        /// dotted text form.
        /// </summary>
        internal sockaddr_in _SenderAddrBuffer = new sockaddr_in();

        internal string _SenderAddr = "";

        internal TNetPlayer[] _Clients = null;

        public TNetConnectServer()
        {
            _ReceiveSocket = new TWSocket(null);
            _ReceiveSocket.Addr = "0.0.0.0";
            _ReceiveSocket.Port = "42691";
            _ReceiveSocket.Proto = "udp";
            _ReceiveSocket.Listen();

            // Each request carries a single byte, which is read as the sender's vehicle.
            _ReceiveBuffer = new byte[1];

            _Clients = new TNetPlayer[0];
        }


        //*************************************************************************
        //
        //   TNetConnectServer
        //
        //*************************************************************************

        public bool CheckConnections(string Map, string Env)

        {
            bool result;

            int i = 0;

            // Byte size of a sockaddr_in, passed by ref so ReceiveFrom can report the address
            // length.
            int SenderAddrSize = 16;

            bool Found = false;

            result = false;

            // A return of zero or less ends the loop, so the method returns false when nothing was
            // waiting.
            while (_ReceiveSocket.ReceiveFrom(out _ReceiveBuffer, 1, ref _SenderAddrBuffer, ref SenderAddrSize) > 0)

            {
                result = true;

                _SenderAddr = OverByte.Ics.Units.WinSock.inet_ntoa(_SenderAddrBuffer.sin_addr);

                // A new socket is made for each datagram and freed before the next one, so
                // _SendSocket is normally null between calls.
                _SendSocket = new TWSocket(null);
                _SendSocket.Addr = _SenderAddr;

                _SendSocket.Port = "42691";

                _SendSocket.Proto = "udp";
                _SendSocket.Connect();

                // The reply joins the two strings with '#': Map "hills" and Env "night" give
                // "hills#night".
                _SendSocket.SendStr(Map + "#" + Env);

                _SendSocket.Close();

                _SendSocket.Free();
                _SendSocket = null;

                Found = false;

                // After a break, i still holds the matching index, which the else branch uses.
                for (i = 0; i <= _Clients.Length - 1; i++)
                {
                    if (_Clients[i].IP == _SenderAddr)
                    {
                        Found = true;
                        break;
                    }
                }

                if (Found == false)
                {
                    // Array.Resize allocates a new array, so an array already returned by
                    // GetClientList won't show the added entry.
                    System.Array.Resize(ref _Clients, _Clients.Length + 1);

                    _Clients[_Clients.Length - 1].IP = _SenderAddr;

                    _Clients[_Clients.Length - 1].Vehicle = _ReceiveBuffer[0];
                }
                else
                {
                    _Clients[i].Vehicle = _ReceiveBuffer[0];
                    // A repeat request keeps the entry but resets its X and Z position to zero.
                    _Clients[i].Position.X = 0;
                    _Clients[i].Position.Z = 0;
                }
            }

            return result;
        }

        //*************************************************************************
        //
        //   TNetConnectServer
        //
        //*************************************************************************

        public TNetPlayer[] GetClientList()

        {
            // The internal array itself is returned, so element changes made by either side are
            // shared.
            return _Clients;

        }



        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                _ReceiveSocket.Close();

                _ReceiveSocket.Free();
                _ReceiveSocket = null;

                // Only CheckConnections sets this, and it frees the socket before returning, so it
                // is usually already null here.
                if (_SendSocket != null)
                {
                    _SendSocket.Close();
                    _SendSocket.Free();
                    _SendSocket = null;
                }
                Disposed_ = true;
            }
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
