/*
 * Plays a hero's attack, move, idle and run clips on the object's own AudioSource. Attack always
 * restarts its clip. Move and run only restart when another clip is loaded or their own clip has
 * stopped.
 */
using UnityEngine;

public class HeroSourceEffect : MonoBehaviour
{
    AudioSource _audio;

    public AudioClip attackClip;
    public AudioClip moveClip;
    public AudioClip idleClip;
    public AudioClip runClip;
    private void Start()
    {
        _audio = GetComponent<AudioSource>();
        // AudioClipManager.Instance must exist before this Start, because mute follows its
        // soundSwitch.
        _audio.mute = AudioClipManager.Instance.soundSwitch;
    }
    public void AttackSourceEffect()
    {
        _audio.clip = attackClip;
        _audio.Play();
    }

    public void MoveSourceEffect()
    {
        if (_audio.clip != moveClip || (_audio.clip == moveClip && _audio.isPlaying == false))
        {
            _audio.clip = moveClip;
            _audio.Play();
        }
    }

    public void IdleSourceEffect()
    {
        // Only a loaded move clip gives way to idle; after run or attack the clip is left as it
        // is.
        if (_audio.clip == moveClip)
        {
            _audio.clip = idleClip;
            _audio.Play();
        }
    }
    public void RunSourceEffect()
    {
        if (_audio.clip != runClip || (_audio.clip == runClip && _audio.isPlaying == false))
        {
            _audio.clip = runClip;
            _audio.Play();
        }
    }
}
