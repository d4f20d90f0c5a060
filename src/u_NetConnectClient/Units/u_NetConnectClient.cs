/*
 * Needs only the runtime's System unit; unlike the game and scores client units, it does not
 * initialize u_NetTypes before its empty Initialize.
 */
namespace u_NetConnectClient.Units
{
  public sealed class u_NetConnectClient
  {
    /// <summary>
    /// Runs the System unit before Initialize.
    /// </summary>
    static u_NetConnectClient()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      u_NetConnectClient.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
