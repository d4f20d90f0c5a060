/*
 * Groups the TTextInput type and keeps no static data. Loading the class runs the class
 * constructors of the Delphi System unit, SysUtils, u_Input, u_Timer and u_UI, in that order, then
 * the empty Initialize. u_Input leads to u_Main, which requests this class in turn, so when this
 * class is loaded first, that inner request returns at once while it is still mid-construction.
 */
using Borland.Delphi;
using u_Input.Units;
using u_Timer.Units;
using u_UI.Units;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace u_textinput.Units
{
  public sealed class u_textinput
  {
    private sealed class UnitTypes
    {
      internal TTextInput TTextInput;

      public UnitTypes()
      {
      }
    }

    static u_textinput()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Input.Units.u_Input).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Timer.Units.u_Timer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_UI.Units.u_UI).TypeHandle);
      u_textinput.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
