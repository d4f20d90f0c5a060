// Replaces the ICS unit classes (OverByte.Ics.WinSock and friends): plain stand-ins that exist for the
// game's unit start-up list, plus a working inet_ntoa.
namespace OverByte.Ics.Units
{
    public sealed class WinSock
    {
        public static string inet_ntoa(OverByte.Ics.in_addr addr)
        {
            return new System.Net.IPAddress(addr.S_addr).ToString();
        }
    }

    public sealed class WSockBuf
    {
    }

    public sealed class WSocket
    {
    }

    public sealed class WSocketServer
    {
    }
}

namespace Overbyte.Ics.Units
{
    public sealed class Component
    {
    }
}
