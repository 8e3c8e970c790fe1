/*
 * Plays music and one-shot tones through a single AudioSource added in Awake. PlayMusic replaces
 * the looping clip, and PlayTone layers a one-shot sound over whatever is playing.
 */
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Looping music and one-shot tones; clips come from Resources "Audio/&lt;name&gt;".
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        private AudioSource audioSource;

        private void Awake()
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        public void PlayMusic(string clipName)
        {
            // Replaces any clip already looping, so only one music track plays at a time.
            audioSource.clip = LoadClip(clipName);
            audioSource.loop = true;
            audioSource.Play();
        }

        public void StopMusic()
        {
            audioSource.Stop();
        }

        public void PlayTone(string clipName)
        {
            // StopMusic, which stops the source, may also cut this sound off.
            audioSource.PlayOneShot(LoadClip(clipName));
        }

        private static AudioClip LoadClip(string clipName)
        {
            // Resources.Load returns null when no clip exists at the path.
            return Resources.Load<AudioClip>("Audio/" + clipName);
        }
    }
}
