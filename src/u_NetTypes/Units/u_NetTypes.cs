namespace u_NetTypes.Units
{
  public sealed class u_NetTypes
  {
    /// <summary>
    /// Runs the System unit before Initialize.
    /// </summary>
    static u_NetTypes()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      u_NetTypes.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
