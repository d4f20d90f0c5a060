/*
 * Keeps one shared flag, hastoreloadsound, which is set false at the top of the class constructor.
 * Loading the class then runs the Delphi System unit's and SysUtils's class constructors and calls
 * the empty Initialize.
 */
using Borland.Delphi;
using Borland.Vcl.Units;
using Microsoft.DirectX;
using VorbisDotNet;

namespace u_Sound.Units
{
  public sealed class u_Sound
  {
    private sealed class UnitTypes
    {
      internal TSound TSound;
      public UnitTypes()
      {
      }
    }

    public static bool hastoreloadsound = false;

    static u_Sound()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
      u_Sound.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
