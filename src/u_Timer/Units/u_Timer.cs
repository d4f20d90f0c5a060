using System.Diagnostics;

namespace u_Timer.Units
{
  public sealed class u_Timer
  {
    /// <summary>
    /// Runs the System unit before Initialize.
    /// </summary>
    static u_Timer()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
        typeof(Borland.Delphi.Units.System).TypeHandle);
      u_Timer.Initialize();
      return;
    }
    /// <summary>
    /// Frames counted over the last whole second; 0 until the first second has gone by.
    /// </summary>
    public static int fps;
    internal static Stopwatch _Clock = Stopwatch.StartNew();
    internal static long _Last;
    internal static int _Frames;
    internal static int _Elapsed;

    public static void TimerInit()
    {
      _Last = _Clock.ElapsedMilliseconds;
      _Frames = 0;
      _Elapsed = 0;
    }

    /// <summary>
    /// Milliseconds since the previous call, or since TimerInit for the first one.
    /// </summary>
    public static long GetIntervalle()
    {
      long now = _Clock.ElapsedMilliseconds;
      long Result = now - _Last;
      _Last = now;
      return Result;
    }

    /// <summary>
    /// Called once a frame with that frame's interval; fps is refreshed once a second has gone by.
    /// </summary>
    public static void GetFPS(int intervalle)
    {
      _Frames = checked(_Frames + 1);
      _Elapsed = checked(_Elapsed + intervalle);
      if (_Elapsed >= 1000)
      {
        fps = _Frames * 1000 / _Elapsed;
        _Frames = 0;
        _Elapsed = 0;
      }
    }

    public static void Initialize()
    {
      return;
    }
  }
}
