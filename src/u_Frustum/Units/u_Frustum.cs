/*
 * Stores a six-entry Plane array and two matrices as static state. Its class constructor allocates
 * the array, then runs the Delphi System unit's class constructor and the empty Initialize.
 */
using Borland.Delphi;
using u_QuadTree.Units;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;


namespace u_Frustum.Units
{
  public sealed class u_Frustum
  {
    private sealed class UnitTypes
    {
      internal TGFrustum TGFrustum;
      internal PosInFrust PosInFrust;

      public UnitTypes()
      {
      }
    }

    public static Plane[] ViewFrustum;
    internal static Matrix viewProjection;
    internal static Matrix viewProjection1;

    static u_Frustum()
    {
      // The array is created here rather than by an initializer; each Plane is a struct, so all
      // six start with zero coefficients until filled.
      u_Frustum.ViewFrustum = new Plane[6];
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      u_Frustum.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
