/*
 * Pulls in the client network units: touching this type runs the static constructors of
 * u_NetConnectClient, u_NetGameClient and u_NetScoresClient, and through the last two u_NetTypes;
 * the CLR runs each static constructor once, so System, reached along every chain, initializes a
 * single time.
 */
namespace u_NetClient.Units
{
  public sealed class u_NetClient
  {
    /// <summary>
    /// Runs the System, u_NetConnectClient, u_NetGameClient and u_NetScoresClient units before Initialize.
    /// </summary>
    static u_NetClient()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetConnectClient.Units.u_NetConnectClient).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetGameClient.Units.u_NetGameClient).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetScoresClient.Units.u_NetScoresClient).TypeHandle);
      u_NetClient.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
