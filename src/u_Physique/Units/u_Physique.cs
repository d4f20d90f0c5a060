/*
 * Groups the TPhysique type and keeps no static data of its own. Loading the class runs the class
 * constructors of the Delphi System unit, u_Car, u_Map, u_Chrono, Math and u_mesh, in that order,
 * then the empty Initialize. u_Car already loads u_mesh, so the last request finds it finished and
 * does nothing.
 */
using Borland.Delphi;
using u_mesh.Units;
using u_Chrono.Units;
using u_Map.Units;
using u_Car.Units;
using Borland.Vcl;
using Microsoft.DirectX;
using Borland.Vcl.Units;
using System;


namespace u_Physique.Units
{
  public sealed class u_Physique
  {
    private sealed class UnitTypes
    {
      internal TPhysique TPhysique;
      public UnitTypes()
      {
      }
    }

    static u_Physique()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Car.Units.u_Car).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Map.Units.u_Map).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Chrono.Units.u_Chrono).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.Math).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_mesh.Units.u_mesh).TypeHandle);
      u_Physique.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
