/*
 * This test checks the stereo's options popup. It writes a short silent WAV into the data folder
 * and feeds two paths through standard input. The first is the written song, which must load and
 * play. The second is a file that does not exist, which must leave no clip and keep the popup
 * open. Reset then restores the default clip. The original Console.In is put back in finally, so
 * later tests read from the normal input.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StereoTests
    {
        /// <summary>A tenth of a second of a 16-bit mono WAV.</summary>
        static void Wav(string path)
        {
            // The data is 44100 samples a second times 2 bytes times 0.1 seconds, which is 8820
            // bytes, all zero, so it is silent.
            var data = new byte[8820];
            using var w = new BinaryWriter(File.Create(path));
            // The RIFF size counts everything after its first 8 bytes: the 36 header bytes that
            // remain plus the data.
            w.Write("RIFF".ToCharArray()); w.Write(36 + data.Length); w.Write("WAVEfmt ".ToCharArray());
            // The fmt chunk is 16 bytes long: PCM format 1, one channel, 44100 Hz, a byte rate of
            // 88200 (44100 × 2), a block align of 2, and 16 bits.
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(data.Length); w.Write(data);
        }

        [Fact]
        public void TheStereoPlaysAFilesMusicAndAPathThatIsNotThereLoadsNone()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            Player.GameObject.transform.position = new Vector3(243.5f, -0.1f, 0);
            play.Run(0.2f);
            // The data folder may not exist yet, and the WAV is written into it.
            Directory.CreateDirectory(play.Data);
            string song = Path.Combine(play.Data, "song.wav");
            Wav(song);
            var speaker = GameObject.Find("Stereo Speaker").GetComponent<AudioSource>();
            var typed = Console.In;
            // the file dialog reads the path from standard input
            Console.SetIn(new StringReader(song + "\n" + Path.Combine(play.Data, "none.wav") + "\n"));
            try
            {
                // Interact opens its options: Toggle Music, Change Music, Reset Music
                play.Type("e wait:0.5 point:Options/1 click wait:1");
                Assert.Equal("song", speaker.clip.name);
                Assert.True(speaker.isPlaying);
                Assert.Contains("[audio] Stereo Speaker: song 1.00", play.Log);
                Assert.False(OptionsPopupWindow.IsActiveAndVisible);

                // Option 0 toggles the music off, so the last audio line reports silence.
                play.Type("e wait:0.5 point:Options/0 click wait:0.5");
                Assert.Equal("[audio] Stereo Speaker: silent", play.Log.Last(l => l.StartsWith("[audio] Stereo")));

                // the missing file: no clip comes of it, and the popup waits for one
                play.Type("e wait:0.5 point:Options/1 click wait:1");
                Assert.Contains("Cannot connect to destination host", play.Log);
                Assert.Null(speaker.clip);
                Assert.True(OptionsPopupWindow.IsActiveAndVisible);
                // Option 2 resets to the default clip, stereo-music.
                play.Type("point:Options/2 click wait:0.5");
                Assert.Equal("stereo-music", speaker.clip.name);
                Assert.Equal("[audio] Stereo Speaker: stereo-music 1.00", play.Log.Last(l => l.StartsWith("[audio] Stereo")));
            }
            finally { Console.SetIn(typed); }
        }
    }
}
