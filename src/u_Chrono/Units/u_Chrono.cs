/*
 * Holds three static values, endgame, texteaafficher and tempsaafficher, which other code sets and
 * reads. Loading the class runs the class constructors of the Delphi System unit, u_UI and
 * SysUtils, in that order, before calling the empty Initialize.
 */
using Borland.Delphi;
using u_UI.Units;
using Borland.Vcl.Units;
using Microsoft.DirectX.Direct3D;


namespace u_Chrono.Units
{
  public sealed class u_Chrono
  {
    private sealed class UnitTypes
    {
      internal TChrono TChrono;

      public UnitTypes()
      {
      }
    }

    static u_Chrono()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_UI.Units.u_UI).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
      u_Chrono.Initialize();
      return;
    }
    /// <summary>
    /// These three fields are declared after the constructor but have no initializers, so they
    /// start as false, null and 0 whatever their position.
    /// </summary>
    public static bool endgame;
    public static string texteaafficher;
    public static int tempsaafficher;


    public static void Initialize()
    {
      return;
    }
  }
}
