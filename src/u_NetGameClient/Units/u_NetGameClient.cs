/*
 * Readies the runtime System unit and the u_NetTypes unit behind TNetScore and TNetPlayer, then
 * calls Initialize, which is empty, so loading this unit has no further effect.
 */
namespace u_NetGameClient.Units
{
  public sealed class u_NetGameClient
  {
    /// <summary>
    /// Runs the System and u_NetTypes units before Initialize.
    /// </summary>
    static u_NetGameClient()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetTypes.Units.u_NetTypes).TypeHandle);
      u_NetGameClient.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
