/*
 * Groups the TDataToSend and TNetwork types and keeps no static data. Loading the class first runs
 * the Delphi System unit's class constructor. It then runs the ICS socket units Component,
 * WinSock, WSockBuf, WSocket and WSocketServer, then SysUtils and Math. Finally it calls the
 * unqualified Initialize, which resolves to this class's empty method.
 */
using System;

using Borland.Delphi;
using Overbyte.Ics.Units;
using System.Windows.Forms;
using OverByte.Ics.Units;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace u_Networking.Units
{
  public sealed class u_Networking
  {
    private sealed class UnitTypes
    {
      internal TDataToSend TDataToSend;
      internal TNetwork TNetwork;

      public UnitTypes()
      {
      }
    }
    static u_Networking()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      // Component comes from Overbyte.Ics.Units while the next four come from OverByte.Ics.Units.
      // C# namespaces are case-sensitive, so these are two distinct namespaces, and each spelling
      // must stay as written.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Overbyte.Ics.Units.Component).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(OverByte.Ics.Units.WinSock).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(OverByte.Ics.Units.WSockBuf).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(OverByte.Ics.Units.WSocket).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(OverByte.Ics.Units.WSocketServer).TypeHandle);

      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.Math).TypeHandle);

      Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
