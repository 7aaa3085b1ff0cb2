/*
 * Plays sound files through the Windows MCI command-string interface. PlaySound looks for the path
 * with an .mp3 extension, then .wav, and opens the first file found under an alias equal to the
 * bare path. It records that path in LoadedFiles so later calls go straight to playback. Every
 * play starts from the beginning and may repeat. StopSound stops the same alias, and
 * SetGlobalVolume sets the wave-out volume for the process.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;

namespace PriroLin.Client.Classes;

public static class AudioManager
{
    /// <summary>
    /// Used as a set of opened aliases, with each path as both key and value, so a later call for
    /// the same path skips the file search and the open command.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> LoadedFiles = new();

    private static class NativeMethods
    {
        [DllImport("winmm", EntryPoint = "mciSendString", CharSet = CharSet.Unicode)]
        internal static extern int mciSendString(string command, string buffer, uint bufferSize, IntPtr hwndCallback);

        [DllImport("winmm", EntryPoint = "waveOutSetVolume")]
        internal static extern int waveOutSetVolume(IntPtr hwo, uint volume);
    }

    public static void PlaySound(string path, bool loop = false)
    {
        if (!LoadedFiles.ContainsKey(path))
        {
            var fileFound = false;
            // For a path of "click", "click.mp3" is tried first and "click.wav" only if the .mp3
            // is absent.
            var ext = ".mp3";
            if (File.Exists(path + ext))
            {
                fileFound = true;
            }

            if (!fileFound)
            {
                ext = ".wav";
                if (File.Exists(path + ext))
                {
                    fileFound = true;
                }
            }

            if (fileFound)
            {
                // Both extensions are opened with the mpegvideo device type; the alias is the path
                // without extension, which is the string the play and stop commands use.
                SoundCommand("open " + path + ext + " type mpegvideo alias " + path);
                _ = LoadedFiles.TryAdd(path, path);
            }
        }

        // When neither file exists nothing was recorded, so the call ends silently without sending
        // any command.
        if (!LoadedFiles.ContainsKey(path))
        {
            return;
        }

        if (loop)
        {
            // The alias is stopped first so any running playback is halted before the repeating
            // play starts.
            _ = SoundCommand("stop " + path);
            _ = SoundCommand("play " + path + " from 0 repeat");
        }
        else
        {
            _ = SoundCommand("play " + path + " from 0");
        }
    }

    public static void StopSound(string path)
    {
        _ = SoundCommand("stop " + path);
    }

    /// <summary>
    /// waveOutSetVolume takes the left channel in the low 16 bits and the right in the high 16
    /// bits, so the all-ones default is full volume on both channels.
    /// </summary>
    public static void SetGlobalVolume(uint volume = 0xFFFFFFFF)
    {
        _ = NativeMethods.waveOutSetVolume(IntPtr.Zero, volume);
    }

    /// <summary>
    /// Returns the MCI error code, which every caller in this class discards; no reply buffer is
    /// requested.
    /// </summary>
    private static int SoundCommand(string command)
    {
        return NativeMethods.mciSendString(command, null, 0, IntPtr.Zero);
    }
}
