/*
 * Sits at the top of the load order shown. Loading it runs the class constructors of u_Graphique,
 * u_Physique, u_Sound, u_Timer, u_Input, u_Car, u_Map, u_Cam, u_Menu, u_Joystick, u_Highscores,
 * u_Networking, u_Chrono, u_MenuIG, u_textinput, u_gameoptions, u_NetClient, u_NetServer and
 * u_NetTypes. It also runs the Delphi System, Math and SysUtils units, all in the listed order.
 * Each of those first loads its own dependencies, so by the time Initialize runs, the static state
 * of the units reached has its initial values. Its own state is the intervalle value and the
 * scorenotsent flag.
 */
using System;

using Borland.Delphi;
using u_Graphique.Units;
using u_Physique.Units;
using u_Sound.Units;
using u_Timer.Units;
using u_Input.Units;
using u_Car.Units;
using Borland.Vcl.Units;
using u_Map.Units;
using u_Cam.Units;
using u_Menu.Units;
using u_Joystick.Units;
using u_Highscores.Units;
using u_Networking.Units;
using u_Chrono.Units;
using u_MenuIG.Units;
using u_textinput.Units;
using u_gameoptions.Units;
using u_NetClient.Units;
using u_NetServer.Units;
using Microsoft.DirectX;
using Borland.Vcl;
using u_NetTypes.Units;

namespace u_Main.Units
{
  public sealed class u_Main
  {
    private sealed class UnitTypes
    {
      internal TMain TMain;
      public UnitTypes()
      {
      }
    }

    /// <summary>
    /// intervalle has no initializer and starts at 0; scorenotsent is set false at the top of the
    /// class constructor, before any dependency runs.
    /// </summary>
    public static long intervalle;
    public static bool scorenotsent = false;

    static u_Main()
    {
      // u_Graphique, u_Input, u_Cam, u_MenuIG and u_textinput each lead back here through their
      // own dependency calls. Those inner requests return at once because this constructor is
      // already running, so they see u_Main's fields at their initial values while its later
      // dependencies may not yet be loaded.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.Math).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Graphique.Units.u_Graphique).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Physique.Units.u_Physique).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Sound.Units.u_Sound).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Timer.Units.u_Timer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Input.Units.u_Input).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Car.Units.u_Car).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Map.Units.u_Map).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Cam.Units.u_Cam).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Menu.Units.u_Menu).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Joystick.Units.u_Joystick).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Highscores.Units.u_Highscores).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Networking.Units.u_Networking).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Chrono.Units.u_Chrono).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_MenuIG.Units.u_MenuIG).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_textinput.Units.u_textinput).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_gameoptions.Units.u_gameoptions).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetClient.Units.u_NetClient).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetServer.Units.u_NetServer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetTypes.Units.u_NetTypes).TypeHandle);
      // Runs only after every dependency load above has returned; its body is empty.
      u_Main.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
