/*
 * Holds the track data as static fields: the MapArray and BoudinArray mapinside arrays, a
 * two-float Depart array, orientation, BoudinArrayLength, the CheckPoint set and the Accelerateurs
 * Vector3 array. Loading runs the class constructors of the Delphi System unit, u_mesh and
 * u_QuadTree, then the empty Initialize.
 */
using Borland.Delphi;
using u_mesh.Units;
using u_QuadTree.Units;
using Microsoft.DirectX;

namespace u_Map.Units
{
  public sealed class u_Map
  {
    private sealed class UnitTypes
    {
      internal TCheck TCheck;

      internal TCheckpoints TCheckpoints;

      internal mapinside mapinside;

      internal TGMap TGMap;

      public UnitTypes()
      {
      }
    }

    public static mapinside[] MapArray;
    public static mapinside[] BoudinArray;
    /// <summary>
    /// Depart is the only array allocated up front, holding two zero floats. MapArray, BoudinArray
    /// and Accelerateurs stay null until assigned, and BoudinArrayLength starts at 0 independently
    /// of BoudinArray.
    /// </summary>
    public static float[] Depart = new float[2];
    public static int orientation;
    public static int BoudinArrayLength;
    public static TCheckpoints CheckPoint;
    public static Vector3[] Accelerateurs;

    static u_Map()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_mesh.Units.u_mesh).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_QuadTree.Units.u_QuadTree).TypeHandle);
      u_Map.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
