/*
 * Holds eight shared effect handles and the crazylight flag. Every handle is null and the flag
 * false until assigned. Loading runs the Delphi System unit's and u_Cam's class constructors, then
 * the empty Initialize.
 */
using Borland.Delphi;
using Microsoft.DirectX.Direct3D;
using u_Cam.Units;
using Microsoft.DirectX;

namespace u_mesh.Units
{
  public sealed class u_mesh
  {
    private sealed class UnitTypes
    {
      internal TMesh TMesh;

      public UnitTypes()
      {
      }
    }

    internal static EffectHandle view;
    internal static EffectHandle world;
    internal static EffectHandle projection;
    internal static EffectHandle positionhandle;
    internal static EffectHandle @base;
    internal static EffectHandle bump;
    internal static EffectHandle ambient;
    internal static EffectHandle diffuse;
    internal static bool crazylight;

    static u_mesh()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Cam.Units.u_Cam).TypeHandle);
      u_mesh.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
