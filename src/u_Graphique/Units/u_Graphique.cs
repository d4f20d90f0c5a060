/*
 * Gathers static state used while rendering: nine boolean flags that all start false, a four-entry
 * vertex buffer and three effect handles. Its class constructor runs the class constructors of
 * u_Car, u_Cam, u_Frustum, u_Map, u_UI, u_Timer, u_mesh, u_Input, u_Highscores, u_Chrono, the
 * widget and menu units, u_NetGameServer, u_Networking and u_gameoptions. It also runs SysUtils,
 * IniFiles and u_NetTypes, in the listed order, and only then the empty Initialize. u_Input's
 * chain reaches u_Main, which requests this class again, so this type may already be
 * mid-construction when that happens.
 */
using Borland.Delphi;
using u_Car.Units;
using u_Cam.Units;
using u_Frustum.Units;
using u_Map.Units;
using u_UI.Units;
using u_Timer.Units;
using u_mesh.Units;
using u_Input.Units;
using u_Highscores.Units;
using u_Chrono.Units;
using u_Button.Units;
using u_TextEdit.Units;
using u_MenuIG.Units;
using u_checkedit.Units;
using u_NetGameServer.Units;
using u_MenuStack.Units;
using u_Networking.Units;
using u_listbox.Units;
using u_gameoptions.Units;
using Borland.Vcl.Units;
using Borland.Vcl;
using u_NetTypes.Units;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using Microsoft.DirectX;

namespace u_Graphique.Units
{
  public sealed class u_Graphique
  {
    private sealed class UnitTypes
    {
      internal System.Windows.Forms.Form TForm;

      internal TGraphique TGraphique;

      public UnitTypes()
      {
      }
    }

    /// <summary>
    /// The eight public flags are set false by their initializers, which run at the top of the
    /// class constructor before any dependency is loaded, so a dependency that reads them sees
    /// false.
    /// </summary>
    public static bool initnetworkServeur = false;
    public static bool initnetworkClient = false;
    public static bool releasenetwork = false;
    public static bool reinitCheckpoint = false;
    public static bool inHistory = false;
    public static bool inNextRace = false;
    public static bool hasloadedClient = false;
    public static bool inNetwork = false;
    /// <summary>
    /// Allocated once with four zeroed entries; TransformedTextured vertices carry
    /// already-transformed screen positions with an Rhw value plus texture coordinates, so whoever
    /// fills them must supply screen-space positions.
    /// </summary>
    internal static CustomVertex.TransformedTextured[] verts2
      = new CustomVertex.TransformedTextured[4];
    /// <summary>
    /// The three effect handles stay null until assigned; nothing in this class sets them.
    /// </summary>
    internal static EffectHandle drawtexture;
    internal static EffectHandle prectexture;
    internal static EffectHandle intensity;
    /// <summary>
    /// Internal rather than public, so only this assembly can reach it; it starts false like the
    /// flags above.
    /// </summary>
    internal static bool resetdevice
      = false;

    static u_Graphique()
    {
      // RunClassConstructor does nothing for a type whose constructor has already finished, and
      // returns at once for one already running on this thread, so this order matters only the
      // first time each dependency is touched.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Car.Units.u_Car).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Cam.Units.u_Cam).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Frustum.Units.u_Frustum).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Map.Units.u_Map).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_UI.Units.u_UI).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Timer.Units.u_Timer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_mesh.Units.u_mesh).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Input.Units.u_Input).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Highscores.Units.u_Highscores).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Chrono.Units.u_Chrono).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Button.Units.u_Button).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_TextEdit.Units.u_TextEdit).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_MenuIG.Units.u_MenuIG).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_checkedit.Units.u_checkedit).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetGameServer.Units.u_NetGameServer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_MenuStack.Units.u_MenuStack).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_Networking.Units.u_Networking).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_listbox.Units.u_listbox).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_gameoptions.Units.u_gameoptions).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.IniFiles).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetTypes.Units.u_NetTypes).TypeHandle);
      u_Graphique.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
