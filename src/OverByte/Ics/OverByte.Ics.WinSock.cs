/*
 * Mirrors the Windows Sockets start-up data block as a packed, sequential struct so it can be
 * marshaled to and from native code. Its two text fields are fixed-length char arrays.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;

namespace OverByte.Ics
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [TUnitName("OverByte.Ics.WinSock")]
    public struct TWSAData
    {
        public ushort wVersion;
        public ushort wHighVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 257)]
        public char[] szDescription;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 129)]
        public char[] szSystemStatus;
        public ushort iMaxSockets;
        public ushort iMaxUdpDg;
        public IntPtr lpVendorInfo;

        /// <summary>
        /// Allocates both arrays at the lengths given in their MarshalAs attributes.
        /// </summary>
        public void Initialize()
        {
            szSystemStatus = new char[129];
            szDescription = new char[257];
        }

        /// <summary>
        /// Copying a struct copies only its array references, so this gives the current value its
        /// own arrays. Later edits no longer show in the value it was copied from.
        /// </summary>
        public void CloneArrays()
        {
            szSystemStatus = (char[])szSystemStatus.Clone();
            szDescription = (char[])szDescription.Clone();
        }
    }
}
