/*
 * Holds one shared matrix, MatrixInter, reachable anywhere in the assembly; as an unassigned
 * Matrix struct it starts with every element zero, not as the identity. Loading the class runs the
 * Delphi System unit's and u_mesh's class constructors, then an empty Initialize.
 */
using Borland.Delphi;
using u_mesh.Units;
using Microsoft.DirectX;

namespace u_Car.Units
{
  public sealed class u_Car
  {
    private sealed class UnitTypes
    {
      internal TCar TCar;
      public UnitTypes()
      {
      }
    }

    internal static Matrix MatrixInter;

    static u_Car()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_mesh.Units.u_mesh).TypeHandle);
      u_Car.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
