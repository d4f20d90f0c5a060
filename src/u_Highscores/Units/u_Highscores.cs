/*
 * Groups the InHighScore, THighScore and THighScoreMulti types and carries no static data of its
 * own. Loading the class runs the class constructors of the Delphi System unit, SysUtils, u_UI,
 * u_NetTypes and u_gameoptions, in that order, then the empty Initialize.
 */
using Borland.Delphi;
using Borland.Vcl.Units;
using Borland.Vcl;


namespace u_Highscores.Units
{
  public sealed class u_Highscores
  {
    /// <summary>
    /// A private holder with one field per grouped type; its constructor sets nothing, so each
    /// field keeps its default.
    /// </summary>
    private sealed class UnitTypes
    {
      internal InHighScore InHighScore;

      internal THighScore THighScore;

      internal THighScoreMulti THighScoreMulti;

      public UnitTypes()
      {
      }
    }

    static u_Highscores()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Vcl.Units.SysUtils).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_UI.Units.u_UI).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetTypes.Units.u_NetTypes).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_gameoptions.Units.u_gameoptions).TypeHandle);
      u_Highscores.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
