using System.Linq;
using UnityEngine;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The parts of the way that have music and ambience of their own: from x, to x, and the clips'
        /// names (under Audio/Music and Audio/Ambient).</summary>
        static readonly (string Name, float From, float To, string Music, string Ambient)[] AudioZones =
        {
            ("Home", -50, 50, "home-music", "home-ambient"),
            ("Mountain Village", 50, 130, "mountain-village-music", "mountain-village-ambient"),
        };

        /// <summary>The music and ambience where the player walks: a zone (BaseChangeAudioNew) each for Home and
        /// Mountain Village along the way, the house's door and exit changing them as the player goes through, the
        /// water's under it, a journey on the map arriving with its place's; each track hears the zones' clips at its
        /// volume.</summary>
        static partial void Music()
        {
            foreach (var zone in AudioZones)
                AudioZone(zone.Name + " Audio", null, new Vector2((zone.From + zone.To) / 2, 2), zone.To - zone.From, zone.Music, zone.Ambient);
            var village = AudioZones[1];
            AudioDoor(GameObject.Find("House Door"), "house-music", "house-ambient");
            AudioDoor(GameObject.Find("House Exit"), village.Music, village.Ambient);
            // under the water (its ears in it) the player hears the water's own, and the village's again out of it
            var water = GameObject.Find("Water").GetComponent<Water>();
            water.enterWaterTracks = new[] { Clip("Music", "under-water-music"), Clip("Ambient", "under-water-ambient"), null, null, null };
            water.exitWaterTracks = new[] { Clip("Music", village.Music), Clip("Ambient", village.Ambient), null, null, null };
            foreach (var checkpoint in Object.FindObjectsOfType<Checkpoint>())
            {
                var zone = AudioZones.First(z => checkpoint.transform.position.x >= z.From && checkpoint.transform.position.x < z.To);
                checkpoint.checkpointData.audioTracks = new[] { Clip("Music", zone.Music), Clip("Ambient", zone.Ambient), null, null, null };
            }

            // the volume each track plays a clip at (the night's and the dark's are set with the tracks)
            var tracks = Object.FindObjectOfType<AudioHandler>().tracks;
            tracks[0].tracks.AddRange(MusicClips.Select(name => new AudioTrack(Clip("Music", name), ZoneMusicVolume)));
            foreach (var track in tracks.Skip(1))
                track.tracks.AddRange(AmbientClips.Select(name => new AudioTrack(Clip("Ambient", name), ZoneAmbientVolume)));
        }

        const float ZoneMusicVolume = 0.7f, ZoneAmbientVolume = 0.6f;
        internal static readonly string[] MusicClips = { "home-music", "mountain-village-music", "house-music", "mountain-mines-music", "under-water-music" };
        internal static readonly string[] AmbientClips = { "home-ambient", "mountain-village-ambient", "house-ambient", "mountain-mines-ambient", "under-water-ambient" };

        static AudioClip Clip(string folder, string name) => Resources.Load<AudioClip>("Audio/" + folder + "/" + name);

        /// <summary>The Mountain Mines' music and ambience, over its floor.</summary>
        internal static void MinesAudio(Transform mines) => AudioZone("Mines Audio", mines, new Vector2(0, 2), 40, "mountain-mines-music", "mountain-mines-ambient");

        /// <summary>A zone (a trigger over the way, out of raycasts' reach) that changes the music and the first
        /// ambient track to its own as the player enters it.</summary>
        static void AudioZone(string name, Transform parent, Vector2 middle, float width, string music, string ambient)
        {
            var zone = Make(name, parent, typeof(BoxCollider2D), typeof(BaseChangeAudioNew));
            zone.layer = LayerMask.NameToLayer("Ignore Raycast");
            zone.transform.localPosition = middle;
            var box = zone.GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(width, 8);
            Sounds(zone.GetComponent<BaseChangeAudioNew>(), music, ambient);
        }

        /// <summary>A door's own change of music and ambience, a second after F opens it.</summary>
        static void AudioDoor(GameObject door, string music, string ambient)
        {
            var change = door.AddComponent<BaseChangeAudioNew>();
            change.isScene = false;
            change.isDoor = true;
            Sounds(change, music, ambient);
        }

        static void Sounds(BaseChangeAudioNew change, string music, string ambient)
        {
            change.NewMusic = Clip("Music", music);
            change.NewAmb1 = Clip("Ambient", ambient);
        }
    }

    public static partial class Assets
    {
        /// <summary>The music and ambient clips by name, as the save reloads them (Audio/Music/..., Audio/Ambient/...).</summary>
        static partial void MusicAssets()
        {
            foreach (var (folder, names) in new[] { ("Music", Scenes.MusicClips.Append("night-music").Append("dark-music")), ("Ambient", Scenes.AmbientClips.Append("night-ambient")) })
                foreach (var name in names)
                {
                    string clip = name;
                    Resources.Register("Audio/" + folder + "/" + clip, () => AudioClip.Silent(clip, 0));
                }
        }
    }
}
