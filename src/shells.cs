using UnityEngine;
using FixMath.NET;

public class shells : Arms
{
    [Tooltip("爆炸效果")]
    public ParticleSystem particle;
    //音频
    private AudioSource _audio;
    //爆炸音
    [Tooltip("爆炸音")]
    public AudioClip explodeClip;

    public override void Initialize(HeroCommon heroCommon, Team enemyTeam, int at, float atDistance)
    {
        base.Initialize(heroCommon, enemyTeam, at, atDistance);

        // AudioSource is looked up only in this overload, so Explode throws if Initialize was
        // never called.
        _audio = GetComponent<AudioSource>();
        _audio.mute = AudioClipManager.Instance.soundSwitch;
    }

    protected override void Explode()
    {
        _audio.clip = explodeClip;
        _audio.Play();
        // The particle is detached, so the shell's destroy 2 seconds later does not take it
        // along.
        particle.transform.parent = null;
        particle.transform.localScale = Vector3.one;
        particle.Play();
        isDestroy = true;
        // The mesh is hidden and the object kept, so its explosion sound plays on; isDestroy stops
        // its EventUpdate work. The final destroy comes 2 seconds later.
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        Destroy(gameObject, 2f);
    }

}
