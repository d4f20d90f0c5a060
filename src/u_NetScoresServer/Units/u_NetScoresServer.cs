/*
 * Static setup of the scores server unit: System and u_NetTypes, then the empty Initialize; it
 * holds no state, unlike TNetScoresServer, whose sockets are opened by its own constructor.
 */
namespace u_NetScoresServer.Units
{
  public sealed class u_NetScoresServer
  {
    /// <summary>
    /// Runs the System and u_NetTypes units before Initialize.
    /// </summary>
    static u_NetScoresServer()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetTypes.Units.u_NetTypes).TypeHandle);
      u_NetScoresServer.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
