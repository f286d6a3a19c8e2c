/*
 * An Arms projectile whose explosion hides its mesh, destroys the jiguang object, plays the
 * jizhong particles and removes itself 2 seconds later.
 */
using UnityEngine;

public class buttle : Arms
{
    [Tooltip("爆炸效果")]
    public ParticleSystem jizhong;

    public GameObject jiguang;

    protected override void Explode()
    {
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        Destroy(jiguang);
        jizhong.Play();
        Destroy(gameObject, 2f);
        // The flag stops EventUpdate while the object waits out its 2-second delayed destroy.
        isDestroy = true;
    }
}
