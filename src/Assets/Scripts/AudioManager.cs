/*
 * Keeps a single audio object alive across scene loads. The first instance becomes the shared
 * audioInstance and is kept through loading, and any later copy destroys its own object. Music
 * starts on the menu track. ChangeSoundTracks swaps between the menu and game tracks and resets
 * the mixer's low-pass cutoff to 5000. The effect clips play as one-shots on their own source,
 * which leaves the music clip untouched.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public static AudioManager audioInstance { get; private set; }

    [SerializeField] private AudioMixer audioMixer;
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource sfxSource;
    [SerializeField] private AudioClip menuTrack;
    [SerializeField] private AudioClip gameTrack;
    [SerializeField] private AudioClip buttonSound;
    [SerializeField] private AudioClip typeSound;

    private void Awake()
    {
        if (audioInstance != null && audioInstance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            audioInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    private void Start()
    {
        musicSource.clip = menuTrack;
        musicSource.Play();
    }

    public void ChangeLowPass(float cutoff)
    {
        //400 muffles the sound while paused or fading, 5000 lets it through
        audioMixer.SetFloat("LowPassCutoff", cutoff);
    }

    public void ChangeSoundTracks()
    {
        // Any clip other than the menu track, including no clip at all, switches to the menu
        // track.
        if (musicSource.clip == menuTrack)
        {
            musicSource.clip = gameTrack;
        }
        else
        {
            musicSource.clip = menuTrack;
        }
        ChangeLowPass(5000);
        musicSource.Play();
    }

    public void PlayButtonSound()
    {
        sfxSource.PlayOneShot(buttonSound);
    }

    public void PlayTypeSound()
    {
        sfxSource.PlayOneShot(typeSound);
    }
}
