/*
 * Plays named sound clips through one AudioSource that Awake adds, and a static getter returns the
 * most recently awoken player. PlaySound takes the first clip whose name matches, sets the pitch
 * and plays it; an unknown name leaves clip and pitch unchanged.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

    static AudioPlayer _instance;
    public AudioClip[] Clips;
    private AudioSource _audioSource;

    void Awake()
    {
        _instance = this;
        _audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
    }

    public static AudioPlayer GetInstance()
    {
        return _instance;
    }

    public void PlaySound(string name, float pitch)
    {
        foreach(AudioClip clip in Clips)
        {
            if(clip.name == name)
            {
                _audioSource.clip = clip;
                _audioSource.pitch = pitch;
                _audioSource.Play();
                return;
            }
        }
    }
}
