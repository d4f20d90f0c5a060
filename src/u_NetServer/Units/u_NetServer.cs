/*
 * Pulls in the server network units: touching this type runs the static constructors of
 * u_NetConnectServer, u_NetGameServer and u_NetScoresServer, and each of these in turn runs System
 * and u_NetTypes; since the CLR runs a static constructor at most once, repeated requests are
 * free.
 */
namespace u_NetServer.Units
{
  public sealed class u_NetServer
  {
    /// <summary>
    /// Runs the System, u_NetConnectServer, u_NetGameServer and u_NetScoresServer units before Initialize.
    /// </summary>
    static u_NetServer()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetConnectServer.Units.u_NetConnectServer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetGameServer.Units.u_NetGameServer).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetScoresServer.Units.u_NetScoresServer).TypeHandle);
      u_NetServer.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
