/*
 * Initializes System and u_NetTypes, the unit declaring the TNetScore record of pseudo and time,
 * then runs the empty Initialize; nothing here touches sockets or score tables.
 */
namespace u_NetScoresClient.Units
{
  public sealed class u_NetScoresClient
  {
    /// <summary>
    /// Runs the System and u_NetTypes units before Initialize.
    /// </summary>
    static u_NetScoresClient()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetTypes.Units.u_NetTypes).TypeHandle);
      u_NetScoresClient.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
