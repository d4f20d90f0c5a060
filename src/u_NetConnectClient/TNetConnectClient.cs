/*
 * Performs a UDP handshake with the server at the given IP. A one-byte vehicle request goes out on
 * port 42691, and the reply string is awaited on a local listener bound to the same port on all
 * interfaces. Connect does not block and is meant to be polled; it repeats the request about every
 * two seconds until a non-empty reply arrives. Once Connect has returned true, the reply holds
 * '#'-separated fields, and GetMap and GetEnv slice out the first two. Dispose closes both
 * sockets, while the TObject region only forwards class queries to TObjectHelper.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using MetaTNetConnectClient = Borland.Delphi.TClass;
using Borland.Delphi;
using OverByte.Ics;


namespace u_NetConnectClient
{
    [TUnitName("u_NetConnectClient")]
    public partial class TNetConnectClient : IDisposable
    {
        protected internal bool Disposed_;
        internal TWSocket _SendSocket;
        internal TWSocket _ReceiveSocket;
        /// <summary>
        /// Tick count at construction; resend deadlines are measured from it, not from the last
        /// send.
        /// </summary>
        internal int _BeginTickCount;
        /// <summary>
        /// Number of requests sent so far; request n+1 becomes due once more than n*2000 ms have
        /// passed since construction.
        /// </summary>
        internal int _Tries;
        internal byte[] _SendBuffer;
        /// <summary>
        /// Last string read by Connect; GetMap and GetEnv parse it, so it only means something
        /// after Connect has returned true.
        /// </summary>
        internal string _ReceiveBuffer;
        internal bool _Connected;

        public TNetConnectClient(string IP)
            : base()
        {

            _SendSocket = new TWSocket(null);
            _SendSocket.Addr = IP;
            _SendSocket.Port = "42691";
            _SendSocket.Proto = "udp";
            _SendSocket.Connect();
            _ReceiveSocket = new TWSocket(null);
            _ReceiveSocket.Addr = "0.0.0.0";
            _ReceiveSocket.Port = "42691";
            _ReceiveSocket.Proto = "udp";
            _ReceiveSocket.Listen();
            _BeginTickCount = Environment.TickCount;
            _Tries = 0;
            // The whole request payload is one byte: the vehicle number.
            _SendBuffer = new byte[1];
            _Connected = false;
            _ReceiveBuffer = "";

        }

        public bool Connect(int Vehicle)
        {
            // Receive informations from server
            _ReceiveBuffer = _ReceiveSocket.ReceiveStr();

            // Any non-empty read counts as the server's answer; its content is not checked here.
            if (_ReceiveBuffer != null && _ReceiveBuffer.Length > 0) {
                return true;
            } else {
                // Still not connected, send the request again if time elapsed
                if (Environment.TickCount - _BeginTickCount - _Tries * 2000 > 0) {
                    _Tries += 1;
                    // The cast keeps only the low 8 bits, so vehicle numbers above 255 wrap.
                    _SendBuffer[0] = (byte)Vehicle;
                    _SendSocket.Send(_SendBuffer, 1);
                }
            }
            return false;
        }


        public string GetMap()
        {
            // Example: "a#b" gives "a"; a reply without '#' comes back whole.
            return _ReceiveBuffer.Split('#')[0];
        }

        public string GetEnv()
        {
            // Throws IndexOutOfRangeException when the reply has no '#'.
            return _ReceiveBuffer.Split('#')[1];
        }

        public virtual void Dispose()
        {
            // The flag makes a second Dispose do nothing; without it the nulled sockets would be
            // dereferenced.
            if (!Disposed_) {
                _ReceiveSocket.Close();
                _ReceiveSocket.Free();
                _ReceiveSocket = null;
                _SendSocket.Close();
                _SendSocket.Free();
                _SendSocket = null;
                Disposed_ = true;
            }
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
        public static string ClassName(MetaTNetConnectClient Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(MetaTNetConnectClient Self, [In()]string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(TClass))]
        public static TClass ClassParent(MetaTNetConnectClient Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(MetaTNetConnectClient Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(MetaTNetConnectClient Self, TClass AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(MetaTNetConnectClient Self, [In()]string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(MetaTNetConnectClient Self, System.Reflection.MemberInfo ACode)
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
