/*
 * Drives the background music and the heartbeat each frame. Heartbeat and music volumes follow the
 * lamp's intensity. Once the lamp runs dry, the music fades, the heartbeat drops to its low
 * setting and heavy breathing starts once. Unless music is muted, a finished track is replaced by
 * a random ambient song, and typing either of two key sequences switches to a random track from a
 * third list. KeySequence tracks progress through a key combo across frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicScript : MonoBehaviour
{
    public List<AudioClip> ambientSongs = new List<AudioClip>();
    public List<AudioClip> intenseSongs = new List<AudioClip>();
    public List<AudioClip> betterSoundtrack = new List<AudioClip>();

    public AudioSource musicSource, heartBeat, heavyBreath;
    public AudioClip heart;
    public Lamp lamp;
    public static MusicScript instance;

    /// <summary>
    /// Heartbeat and music volumes for each lamp intensity; by default LOW has the loudest
    /// heartbeat.
    /// </summary>
    public float heartLow = 0.7f, musicLow = 1;

    public float heartNormal = 0.25f, musicNormal = 1;

    public float heartHigh = 0.15f, musicHigh = 1;

    public void BeatHeart()
    {
        if (lamp.fill < 0)
        {
            heartBeat.volume = heartLow;
            // Music fades by 0.1 per second, so from full volume it falls silent after about 10
            // seconds.
            musicSource.volume = Mathf.Max(musicSource.volume - Time.deltaTime * 0.1f, 0);
            // This latch starts the heavy breathing once instead of restarting it every frame.
            if(!go)
            {
                go = true;
                heavyBreath.Play();
            }

            return;
        }
        if (lamp.current == Lamp.Intensity.LOW)
        {
            heartBeat.volume = heartLow;
            musicSource.volume = musicLow;
        }
        if (lamp.current == Lamp.Intensity.NORMAL)
        {
            heartBeat.volume = heartNormal;
            musicSource.volume = musicNormal;
        }
        if (lamp.current == Lamp.Intensity.HIGH)
        {
            heartBeat.volume = heartHigh;
            musicSource.volume = musicHigh;
        }
    }

    public void RandomSong(List<AudioClip> clips)
    {
        // Random.Range with int bounds excludes the maximum, so the index is valid; an empty list
        // makes clips[0] throw.
        int index = UnityEngine.Random.Range(0, clips.Count);
        musicSource.clip = clips[index];
        musicSource.Play();
    }

    [Serializable]
    public class KeySequence
    {
        public KeyCode[] sequence;
 
        private int _sequenceIndex;
        private bool _isDetected;
 
 
        public bool IsDetected()
        {
            return _isDetected;
        }
 
        public KeySequence()
        {
            sequence = new KeyCode[0];
        }
 
        public KeySequence(KeyCode[] seq)
        {
            // Copy sequence to allow manual construction
            sequence = new KeyCode[seq.Length];
            seq.CopyTo(sequence, 0);
        }
 
        /// <summary>
        /// Call once per frame. A matching key-down advances the index, any other key-down resets
        /// it, and reaching the end reports detection for that frame and restarts. Example with the
        /// sequence A, B: A then C resets to 0, while A then B detects.
        /// </summary>
        public bool Check()
        {
            if (sequence.Length > 0)
            {
                // If the expected key and another key go down in the same frame, the match wins.
                if (Input.GetKeyDown(sequence[_sequenceIndex]))
                {
                    _sequenceIndex++;
                }
                else if (Input.anyKeyDown)
                {
                    _sequenceIndex = 0;
                }
                _isDetected = (_sequenceIndex == sequence.Length);
                if (_isDetected)
                {
                    _sequenceIndex = 0;
                }
            }
            else
            {
                // no keys in sequence, set detected to false
                _isDetected = false;
            }
            return _isDetected;
        }
    }

    KeySequence germanEasterEgg, englishEasterEgg;

    private void Start()
    {
        // Keeps the first instance, and any later one destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        lamp = PlayerController.thePlayer.GetComponentInChildren<Lamp>();
        germanEasterEgg = new KeySequence(new KeyCode[]{KeyCode.LeftShift, KeyCode.Period , KeyCode.W, KeyCode.Q});
        englishEasterEgg = new KeySequence(new KeyCode[]{KeyCode.LeftShift, KeyCode.Semicolon , KeyCode.W, KeyCode.Q});

    }
    bool go = false;
    private void Update()
    {
        // The heartbeat runs even while music is muted; only song selection stops.
        BeatHeart();
        if(SettingsData.instance.muteMusic)
        {
            return;
        }
        // Because || short-circuits, the second sequence is not checked in a frame where the first
        // one completes.
        if(germanEasterEgg.Check() || englishEasterEgg.Check())
        {
            RandomSong(betterSoundtrack);
        }
        // Runs after the key-sequence check, so a song just started there is playing and is not
        // replaced in the same frame.
        if (!musicSource.isPlaying)
        {
            RandomSong(ambientSongs);
        }
    }
}
