// Stand-in for the Everyplay replay recording service: it records nothing and only keeps whether a
// recording is running, whether one has been made, and how often playback was asked for.
public static class Everyplay
{
    public static bool IsRecording { get; private set; }
    public static bool HasRecording { get; private set; }
    public static int PlaybackCount { get; private set; }

    public static void StartRecording()
    {
        IsRecording = true;
    }

    public static void StopRecording()
    {
        if (IsRecording)
        {
            IsRecording = false;
            HasRecording = true;
        }
    }

    public static void PlayLastRecording()
    {
        if (HasRecording)
        {
            PlaybackCount++;
        }
    }
}
