using Core.Server;
using UnityEngine;

namespace UnitySlot
{
    /// <summary>
    /// Plays the game's sounds by clip name through the scene's SoundPlayer (found by its tag).
    /// A scene without a SoundPlayer, or a clip the scene does not have, is silently skipped.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager instance;

        public static SoundManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SoundManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Music clips (names with "music" or "background", or ending ":back", e.g. "bonus:music",
        /// "freespin:background", "bonus:back") play only while music is on, the others only while
        /// sound is on.
        /// </summary>
        public void Play(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            var session = SessionData.Instance;
            if (!(IsMusic(name) ? session.IsPlayMusic : session.IsPlaySound))
            {
                return;
            }

            var player = FindPlayer();
            if (player != null)
            {
                player.Play(name);
            }
        }

        /// <summary>
        /// Stops whatever the settings, so a clip started before a setting changed can still end.
        /// </summary>
        public void Stop(string name)
        {
            var player = FindPlayer();
            if (player != null && !string.IsNullOrEmpty(name))
            {
                player.Stop(name);
            }
        }

        public bool IsClipExists(string name)
        {
            var player = FindPlayer();
            return player != null && player.Exists(name);
        }

        private static bool IsMusic(string name)
        {
            return name.Contains("music") || name.Contains("background") || name.EndsWith(":back");
        }

        private static SoundPlayer FindPlayer()
        {
            var holder = GameObject.FindGameObjectWithTag(SoundPlayer.Tag);
            return holder != null ? holder.GetComponent<SoundPlayer>() : null;
        }
    }
}
