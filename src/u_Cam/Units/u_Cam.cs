/*
 * Holds the camera state shared across the game as static fields: Campos and Look_at as Vector3
 * values and overviewactive as a flag. Loading the class first runs the class constructors of the
 * Delphi System unit, u_Chrono, u_Timer, u_Input, u_Car and u_Map, in that order. It then calls
 * Initialize, whose body is empty. Both vectors start at (0, 0, 0) because they are structs with
 * no initializer.
 */
using Borland.Delphi;
using Microsoft.DirectX;
using u_Input.Units;
using u_Timer.Units;
using u_Chrono.Units;

namespace u_Cam.Units
{
  public sealed class u_Cam
  {
    private sealed class UnitTypes
    {
      internal TGCam TGCam;
      public UnitTypes()
      {
      }
    }

    public static Vector3 Campos;
    public static Vector3 Look_at;
    public static bool overviewactive = false;

    static u_Cam()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Chrono.Units.u_Chrono).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Timer.Units.u_Timer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Input.Units.u_Input).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Car.Units.u_Car).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Map.Units.u_Map).TypeHandle);
      // Runs only after every dependency load above has returned, so the class has no setup beyond
      // that chain and overviewactive starting false.
      u_Cam.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
