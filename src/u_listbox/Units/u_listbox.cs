/*
 * Groups the TListBox type and keeps no static data. Loading the class runs the class constructors
 * of the Delphi System unit, u_Button, u_UI and u_listinput, in that order, and then the empty
 * Initialize. u_listinput's own chain loads u_Input and u_Timer, so both are ready before this
 * class finishes loading.
 */
using Borland.Delphi;
using u_UI.Units;
using u_Button.Units;
using Borland.Vcl;
using Microsoft.DirectX;
using u_listinput.Units;

namespace u_listbox.Units
{
  public sealed class u_listbox
  {
    private sealed class UnitTypes
    {
      internal TListBox TListBox;

      public UnitTypes()
      {
      }
    }

    static u_listbox()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Button.Units.u_Button).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_UI.Units.u_UI).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_listinput.Units.u_listinput).TypeHandle);
      u_listbox.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
