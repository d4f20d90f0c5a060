// Replaces the ICS TWSocket (OverByte.Ics.WSocket) for UDP only: a working replacement on System.Net.Sockets.
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace OverByte.Ics
{
    public struct in_addr
    {
        // IPv4 address in network byte order, as WinSock keeps it.
        public uint S_addr;
    }

    public struct sockaddr_in
    {
        public in_addr sin_addr;
    }

    public class TWSocket
    {
        public string Addr;
        public string Port;
        public string Proto;

        private Socket _socket;
        private readonly byte[] _buffer = new byte[65536];
        private EndPoint _sender = new IPEndPoint(IPAddress.Any, 0);

        public TWSocket(object owner)
        {
        }

        // Throws when the port is in use, as ICS does. Mono sets SO_REUSEADDR by default, which would let a
        // second socket share the port silently; UDP ports are free again at once after Close anyway.
        public void Listen()
        {
            Socket socket = Open();
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
            socket.Bind(Target());
        }

        // UDP connect only sets the default destination: no handshake, no peer needed.
        public void Connect()
        {
            Open().Connect(Target());
        }

        public int Send(byte[] data, int len)
        {
            try
            {
                return _socket.Send(data, len, SocketFlags.None);
            }
            catch (SocketException)
            {
                // e.g. the peer's port was unreachable on an earlier datagram
                return -1;
            }
        }

        public int SendStr(string text)
        {
            byte[] data = new byte[text.Length];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)text[i];
            }
            return Send(data, data.Length);
        }

        public int Receive(out byte[] buf, int size)
        {
            int n = Read(size);
            buf = new byte[size];
            if (n > 0)
            {
                Array.Copy(_buffer, buf, n);
            }
            return n;
        }

        public int ReceiveFrom(out byte[] buf, int size, ref sockaddr_in from, ref int fromLen)
        {
            int addrSize = Marshal.SizeOf(typeof(sockaddr_in));
            if (fromLen < addrSize)
            {
                // recvfrom fails so (WSAEFAULT) when the address does not fit
                buf = new byte[size];
                return -1;
            }
            int n = Receive(out buf, size);
            if (n >= 0)
            {
                from.sin_addr.S_addr = BitConverter.ToUInt32(((IPEndPoint)_sender).Address.GetAddressBytes(), 0);
                fromLen = addrSize;
            }
            return n;
        }

        // One char per byte (Latin-1), so binary payloads pass unchanged.
        public string ReceiveStr()
        {
            int n = Read(_buffer.Length);
            char[] text = new char[Math.Max(n, 0)];
            for (int i = 0; i < text.Length; i++)
            {
                text[i] = (char)_buffer[i];
            }
            return new string(text);
        }

        public void Close()
        {
            if (_socket != null)
            {
                _socket.Close();
                _socket = null;
            }
        }

        public void Free()
        {
            Close();
        }

        private Socket Open()
        {
            Close();
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _socket.Blocking = false;
            return _socket;
        }

        // Addr may be an IPv4 address or a host name.
        private IPEndPoint Target()
        {
            IPAddress ip;
            if (!IPAddress.TryParse(Addr, out ip))
            {
                ip = Array.Find(Dns.GetHostAddresses(Addr), a => a.AddressFamily == AddressFamily.InterNetwork);
            }
            return new IPEndPoint(ip, int.Parse(Port));
        }

        // Takes one waiting datagram into _buffer; -1 when none waits, on any error, or when it is
        // longer than size (as WSAEMSGSIZE: the datagram is dropped).
        private int Read(int size)
        {
            try
            {
                int n = _socket.ReceiveFrom(_buffer, ref _sender);
                return n <= size ? n : -1;
            }
            catch (SocketException)
            {
                return -1;
            }
        }
    }
}
