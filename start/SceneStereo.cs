using System.Globalization;
using UnityEngine;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>A stereo at x 244 playing its own music (Interact: the options popup's Toggle Music, Change Music from
        /// a file, Reset Music), and the dog's owner and menu.</summary>
        static partial void Stereo()
        {
            var stereo = Make("Stereo", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(UniqueIdentifier), typeof(InteractableStereo));
            stereo.transform.position = new Vector3(244, -0.6f, 0);
            stereo.GetComponent<BoxCollider2D>().isTrigger = true;
            stereo.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            Set(stereo.GetComponent<UniqueIdentifier>(), "value", "stereo-on-the-way");
            var speaker = Add<AudioSource>("Stereo Speaker", stereo.transform);
            speaker.clip = AudioClip.Silent("stereo-music", 0);
            speaker.loop = true;
            speaker.gameObject.AddComponent<SpeakerHeard>();
            Set(stereo.GetComponent<InteractableStereo>(), "audioSources", new[] { speaker });
            Fill(stereo);

            Doggie();
        }

        /// <summary>Prints what a speaker plays as a player hears it change: its clip and volume, or silent.</summary>
        class SpeakerHeard : MonoBehaviour
        {
            string was = "silent";

            void OnEnable() => Print(true);
            void OnDisable() => Print(false);
            void Update() => Print(true);

            void Print(bool on)
            {
                var source = GetComponent<AudioSource>();
                string now = on && source.clip != null ? source.clip.name + " " + source.volume.ToString("0.00", CultureInfo.InvariantCulture) : "silent";
                if (now != was) Debug.Log("[audio] " + name + ": " + now);
                was = now;
            }
        }
    }
}
