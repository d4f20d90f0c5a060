namespace u_Button.Units
{
  public sealed class u_Button
  {
    /// <summary>
    /// Runs the System unit before Initialize.
    /// </summary>
    static u_Button()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      u_Button.Initialize();
      return;
    }

    public static void Initialize()
    {
      return;
    }
  }
}
