/*
 * Groups the TMenu type and holds no static data. Loading the class runs the class constructors of
 * the Delphi System unit and SysUtils, in that order, and then calls Initialize, whose body is
 * empty, so the class adds no setup of its own.
 */
using Borland.Delphi;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Borland.Vcl.Units;
using Borland.Vcl;

namespace u_Menu.Units
{
  public sealed class u_Menu
  {
    private sealed class UnitTypes
    {
      internal TMenu TMenu;
      public UnitTypes()
      {
      }
    }

    static u_Menu()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
      u_Menu.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
