// Stand-in for the audio toolkit's AudioController: with no sound device, Play writes the name.
public static class AudioController {
    public static void Play (string audioID) => System.Console.WriteLine("audio: " + audioID);
}
