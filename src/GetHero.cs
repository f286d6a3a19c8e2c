/*
 * Shows a purchased hero's sprite with a sound and keeps a light effect spinning.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetHero : MonoBehaviour
{
    public Image heroImage;
    public Transform lightEffect;
    public AudioClip buy_succuess;

    public void GetHeroShow(int id)
    {
        gameObject.SetActive(true);
        heroImage.sprite = HeroTotal.instance.heroSprites[id];
        AudioClipManager.Play(buy_succuess);
    }

    private void Update()
    {
        // One degree per frame about z, so the spin speed follows the frame rate.
        lightEffect.Rotate(new Vector3(0, 0, 1), 1.0f);
    }
}
