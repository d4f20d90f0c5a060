/*
 * Same dependencies as the game client unit: System, then u_NetTypes, after which the empty
 * Initialize runs; the CLR guarantees each of these static constructors runs at most once.
 */
namespace u_NetGameServer.Units
{
  public sealed class u_NetGameServer
  {
    /// <summary>
    /// Runs the System and u_NetTypes units before Initialize.
    /// </summary>
    static u_NetGameServer()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetTypes.Units.u_NetTypes).TypeHandle);
      u_NetGameServer.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
