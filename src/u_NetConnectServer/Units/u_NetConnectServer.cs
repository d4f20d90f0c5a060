/*
 * Readies System, then u_NetTypes, before the empty Initialize; u_NetTypes also runs System
 * itself, which costs nothing here since the CLR runs each static constructor only once.
 */
namespace u_NetConnectServer.Units
{
  public sealed class u_NetConnectServer
  {
    /// <summary>
    /// Runs the System and u_NetTypes units before Initialize.
    /// </summary>
    static u_NetConnectServer()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(u_NetTypes.Units.u_NetTypes).TypeHandle);
      u_NetConnectServer.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
