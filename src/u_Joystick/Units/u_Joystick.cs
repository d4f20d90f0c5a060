/*
 * Keeps one static byte array, buttons, which is null until assigned; loading the class runs only
 * the Delphi System unit's class constructor and then the empty Initialize.
 */
using Borland.Delphi;
using Microsoft.DirectX.DirectInput;

namespace u_Joystick.Units
{
  public sealed class u_Joystick
  {
    private sealed class UnitTypes
    {
      internal TJoystick TJoystick;

      public UnitTypes()
      {
      }
    }

    internal static byte[] buttons;

    static u_Joystick()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      u_Joystick.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
