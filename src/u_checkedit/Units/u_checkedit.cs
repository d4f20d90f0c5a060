/*
 * Groups the TCheckEdit type and keeps no static data. Loading the class runs the class
 * constructors of the Delphi System unit, u_Button, u_UI and u_checkinput, in that order, then the
 * empty Initialize. u_checkinput's own chain reaches u_Input and through it u_Main, so the first
 * load of this class can pull in much of the program.
 */
using Borland.Delphi;
using u_Button.Units;
using u_UI.Units;
using u_checkinput.Units;
using Borland.Vcl;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace u_checkedit.Units
{
  public sealed class u_checkedit
  {
    private sealed class UnitTypes
    {
      internal TCheckEdit TCheckEdit;

      public UnitTypes()
      {
      }
    }

    static u_checkedit()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Button.Units.u_Button).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_UI.Units.u_UI).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_checkinput.Units.u_checkinput).TypeHandle);
      u_checkedit.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
