namespace u_UI.Units
{
  public sealed class u_UI
  {
    /// <summary>
    /// Runs the System unit before Initialize.
    /// </summary>
    static u_UI()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      u_UI.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
