/*
 * Groups the TMenuStack type and keeps no static data. Loading it runs the Delphi System unit's
 * class constructor, then u_MenuIG's with its longer chain, before the empty Initialize.
 */
using Borland.Delphi;
using u_MenuIG.Units;

namespace u_MenuStack.Units
{
  public sealed class u_MenuStack
  {
    private sealed class UnitTypes
    {
      internal TMenuStack TMenuStack;

      public UnitTypes()
      {
      }
    }

    static u_MenuStack()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_MenuIG.Units.u_MenuIG).TypeHandle);
      u_MenuStack.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
