/*
 * Keeps background music playing across scenes through one lazily created MusicManager and up to
 * two persistent sources. "Background Music" holds the current track and "Background Music Fade
 * In" holds the next one during a crossfade. Update moves volume from the old source to the new
 * one until the new one reaches maxVolume, then promotes it; otherwise it advances through
 * musicTracks, wrapping to the start. The static SetVolume and GetVolume go through the instance
 * property, which creates the manager on first use.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

    public AudioClip[] musicTracks;
    public float crossFadeTime = 1.5f;
    public float maxVolume = 0.75f;

    private GameObject musicObj;
    private GameObject fadeInObj;

    private int currentTrack;

    /// <summary>
    /// Set by the first Awake; every static call reaches state through this.
    /// </summary>
    private static MusicManager _instance;

    public static void SetVolume(float newVolume) {
        instance.maxVolume = newVolume;

        AudioSource fadeOutSource = null;
        AudioSource fadeInSource = null;

        if(instance.musicObj != null) {
            fadeOutSource = instance.musicObj.GetComponent<AudioSource>();
        }

        if(instance.fadeInObj != null) {
            fadeInSource = instance.fadeInObj.GetComponent<AudioSource>();
        }

	    if(fadeOutSource != null && fadeOutSource.isPlaying) {
            // The current source takes the new level when that lowers it, or when no crossfade is
            // running; during a crossfade a rise is left to Update.
            if(fadeOutSource.volume > newVolume || fadeInSource == null || !fadeInSource.isPlaying) {
                fadeOutSource.volume = newVolume;
            }
	    }

        if(fadeInSource != null && fadeInSource.isPlaying) {
            // The fade-in source is only ever lowered here, because Update keeps raising it toward
            // maxVolume.
            if(fadeInSource.volume > newVolume) {
                fadeInSource.volume = newVolume;
            }
        }
    }

    public static float GetVolume() {
	    return instance.maxVolume;
    }

    private static MusicManager instance {
        get {
            if(!_instance) {
                // Adding the component runs its Awake right away, which assigns _instance before
                // the return below.
                new GameObject("MusicManager", typeof(MusicManager));
            }

            return _instance;
        }
    }

    private void Awake() {
        // A second manager destroys its own GameObject, leaving the first one in charge.
        if(_instance) {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);
        _instance = this;
    }

    private GameObject CreateMusicSource(string sourceName) {
        GameObject source = new GameObject(sourceName);

        AudioSource audioSource = (AudioSource)source.AddComponent("AudioSource");
        audioSource.minDistance = 1;
        audioSource.maxDistance = 1;
	    // New sources start at maxVolume; ChangeMusic zeroes a fade-in source before playing it.
	    audioSource.volume = maxVolume;
        audioSource.bypassEffects = true;
        audioSource.loop = false;

        DontDestroyOnLoad(source);

        return source;
    }

    private void Start() {
        StartMusic();
    }

    private void Update() {
        if(musicObj != null) {
            AudioSource audio = musicObj.GetComponent<AudioSource>();

            if(fadeInObj != null) {
                AudioSource fadeIn = fadeInObj.GetComponent<AudioSource>();

                // The step scales with frame time: maxVolume 0.75, crossFadeTime 1.5 and a 0.02 s
                // frame give 0.01 per frame, so about 75 frames or 1.5 s.
                float incVol = maxVolume * Time.deltaTime / crossFadeTime;
                
                // The fade ends as soon as either side would pass its limit. The old source is
                // stopped and destroyed, and the new one is set exactly to maxVolume. It is
                // renamed so StartMusic's lookup finds it after a scene load.
                if(fadeIn.volume + incVol >= maxVolume || audio.volume - incVol <= 0.0f) {
                    audio.Stop();
                    Destroy(musicObj);

                    musicObj = fadeInObj;
                    fadeInObj = null;

                    fadeIn.volume = maxVolume;

                    musicObj.name = "Background Music";
                }
                else {
                    audio.volume -= incVol;
                    fadeIn.volume += incVol;
                }
            }
            else {
                // Moves on when the source has stopped, or when playback time has reached the clip
                // length and there is more than one track.
                if(!audio.isPlaying || (audio.time >= audio.clip.length && musicTracks.Length > 1)) {
                    int nextTrack = currentTrack + 1;

                    if(nextTrack >= musicTracks.Length) {
                        nextTrack = 0;
                    }

                    AudioClip newTrack = musicTracks[nextTrack];

                    currentTrack = nextTrack;

                    // A stopped source is reused directly without a fade; one still playing hands
                    // over through a crossfade.
                    if(!audio.isPlaying) {
                        audio.clip = newTrack;
                        audio.Play();
                    }
                    else {
                        ChangeMusic(newTrack, true);
                    }
                }
            }
        }
    }

    public void StartMusic() {
        // Picks up sources that survived a scene load, so music continues; a new source is made
        // only when none exists and tracks are assigned.
        musicObj = GameObject.Find("Background Music");
        fadeInObj = GameObject.Find("Background Music Fade In");

        if(musicObj == null && musicTracks != null && musicTracks.Length > 0) {
            currentTrack = 0;
            musicObj = CreateMusicSource("Background Music");

            AudioSource audioSource = musicObj.GetComponent<AudioSource>();

            audioSource.clip = musicTracks[currentTrack];
            audioSource.Play();
        }
    }

    public void StopMusic() {
        if(musicObj != null) {
            AudioSource audio = musicObj.GetComponent<AudioSource>();

            audio.Stop();
            Destroy(musicObj);
            musicObj = null;
        }

        if(fadeInObj != null) {
            AudioSource audio = fadeInObj.GetComponent<AudioSource>();

            audio.Stop();
            Destroy(fadeInObj);
            fadeInObj = null;
        }
    }

    public void ChangeMusic(AudioClip audioClip, bool crossfade) {
        // If the current source exists but is not playing, the call does nothing.
        if(musicObj != null) {
            AudioSource audio = musicObj.GetComponent<AudioSource>();

            if(audio.isPlaying) {
                if(crossfade) {
                    if(fadeInObj == null) {
                        fadeInObj = CreateMusicSource("Background Music Fade In");

                        AudioSource newAudio = fadeInObj.GetComponent<AudioSource>();

                        newAudio.volume = 0.0f;
                        newAudio.clip = audioClip;
                        newAudio.Play();
                    }
                    else {
                        AudioSource newAudio = fadeInObj.GetComponent<AudioSource>();

                        // A second crossfade request restarts the fade-in source with the new clip
                        // but keeps its current volume.
                        newAudio.Stop();
                        newAudio.clip = audioClip;
                        newAudio.Play();
                    }
                }
                else {
                    // Without crossfade the clip is swapped in place on the current source.
                    audio.Stop();
                    audio.clip = audioClip;
                    audio.Play();
                }
            }
        }
        else {
            // With no current source, one is created at maxVolume and plays at once.
            musicObj = CreateMusicSource("Background Music");

            AudioSource audio = musicObj.GetComponent<AudioSource>();

            audio.clip = audioClip;
            audio.Play();
        }
    }
}
