namespace u_gameoptions.Units
{
  public sealed class u_gameoptions
  {
    /// <summary>
    /// Runs the System unit before Initialize.
    /// </summary>
    static u_gameoptions()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      u_gameoptions.Initialize();
      return;
    }
    /// <summary>
    /// The options every unit reads, filled from Option.ini; a field, so its members can be
    /// passed by ref.
    /// </summary>
    public static TOptions GameOptions;

    public static void Initialize()
    {
      return;
    }
  }
}
