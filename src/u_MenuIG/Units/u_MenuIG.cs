/*
 * Groups TProc, an array of u_Button.TButton and TMenuIG, with no static data of its own. Loading
 * the class runs the class constructors of the Delphi System unit, u_Input, u_Button, u_UI,
 * u_Timer, u_TextEdit, u_gameoptions and IniFiles, in that order, then the empty Initialize.
 */
using Borland.Delphi;
using Borland.Vcl;
using u_Joystick.Units;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using u_Button.Units;

namespace u_MenuIG.Units
{
  public sealed class u_MenuIG
  {
    private sealed class UnitTypes
    {
      internal TProc TProc;

      /// <summary>
      /// The array field starts null; the constructor below allocates nothing.
      /// </summary>
      internal u_Button.TButton[] TButtons;

      internal TMenuIG TMenuIG;

      public UnitTypes()
      {
      }
    }

    static u_MenuIG()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      // u_Input reaches u_Main, which requests this class again. If this class was loaded first,
      // that inner request returns at once and u_Main carries on while u_MenuIG's later
      // dependencies and Initialize are still pending.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Input.Units.u_Input).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Button.Units.u_Button).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_UI.Units.u_UI).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Timer.Units.u_Timer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_TextEdit.Units.u_TextEdit).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_gameoptions.Units.u_gameoptions).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.IniFiles).TypeHandle);
      u_MenuIG.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
