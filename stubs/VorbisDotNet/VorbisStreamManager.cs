// Replaces VorbisDotNet's VorbisStreamManager: a plain stand-in. Each VorbisBuffer keeps its own clock,
// so there is no shared streaming service to start or stop.
namespace VorbisDotNet
{
    public static class VorbisStreamManager
    {
        public static void Initialize(bool enable)
        {
        }

        public static void Terminate()
        {
        }
    }
}
