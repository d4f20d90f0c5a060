/*
 * Holds the shared input state: the last KeyboardState stored and seven boolean flags. Five of the
 * flags are set false by initializers, and two are left at their default, which is also false.
 * Loading the class runs only the Delphi System unit's and u_Main's class constructors, then the
 * empty Initialize.
 */
using Borland.Delphi;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectInput;
using u_Chrono.Units;
using u_NetTypes.Units;
using u_MenuStack.Units;
using u_listinput.Units;
using u_UI.Units;
using u_Button.Units;
using Borland.Vcl;
using u_listbox.Units;
using u_checkinput.Units;
using u_textinput.Units;
using u_checkedit.Units;
using u_Networking.Units;
using u_gameoptions.Units;
using u_Main.Units;
using Borland.Vcl.Units;
using Microsoft.DirectX.Direct3D;
using u_MenuIG.Units;

namespace u_Input.Units
{
  public sealed class u_Input
  {
    private sealed class UnitTypes
    {
      internal TInput TInput;

      public UnitTypes()
      {
      }
    }


    public static KeyboardState KeyState;
    public static bool quitter = false;
    public static bool screenshot = false;
    public static bool recommencer;
    public static bool tab = false;
    public static bool menu = false;
    public static bool begining;
    public static bool launchgame = false;

    static u_Input()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      // u_Main's class constructor requests this class in turn. When u_Main is loaded first, this
      // call returns at once because u_Main is already mid-construction on the same thread, so
      // u_Input finishes while u_Main's later dependencies have not yet run.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Main.Units.u_Main).TypeHandle);
      u_Input.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
