/*
 * Keeps a health bar over a hero on screen. It fills by hp over hpTotal, flashes the second fill
 * image after HpFlashing, and swaps an attack-status sprite when the hero's normal-attack timer
 * reaches its interval. InitColor must run before Update reaches the fill images, and the object
 * destroys itself once its target is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroSliderUI : MonoBehaviour
{
    public Slider healthSlider;
    public Color changeColor;
    public Color[] greenColor;
    public Color[] redColor;
    public Sprite[] localGreens;
    public Sprite[] remoteReds;

    public Vector3 screenOffset = new Vector3(0, 30, 0);
    HeroCommon _target;
    float capsuleHeight;
    Transform _targetTransfrom;
    Vector3 _targetPosition;
    Image[] fill;

    Color[] currentColor;

    float flashTimer;
    bool isLocal;

    public Image attackStatus;
    public Sprite[] localSprites;
    public Sprite[] remoteSprites;


    void Awake()
    {
        // Parented into the battle canvas's slider container as soon as it is created.
        transform.SetParent(BattleCanvasController.instance.sliderUI);
    }

    public void SetTarget(HeroCommon target)
    {
        if (target == null)
        {
            return;
        }

        _target = target;
        _targetTransfrom = target.transform;
        // The CharacterController height is later added to the hero's position so the bar sits
        // above its head.
        capsuleHeight = target.GetComponent<CharacterController>().height;
    }

    void Update()
    {
        // flashTimer counts seconds since the last HpFlashing. The flash image fades from
        // changeColor to clear over one second, because Lerp clamps flashTimer at 1.
        flashTimer += Time.deltaTime;
        if (healthSlider != null && _target != null)
        {
            // The cast makes the division fractional, so a hero with 30 of 120 hp shows 0.25.
            healthSlider.value = (float)_target.hp / _target.hpTotal;

            fill[1].color = Color.Lerp(changeColor, Color.clear, flashTimer);
        }

        // A destroyed hero also compares equal to null, so the bar removes itself along with its
        // hero.
        if (_target == null)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs after the heroes have moved this frame, so the bar follows their final position.
    /// </summary>
    void LateUpdate()
    {
        if (_targetTransfrom != null)
        {
            _targetPosition = _target.transform.position;
            _targetPosition.y += capsuleHeight;
            // Projects the point above the head to screen space and adds screenOffset, 30 pixels
            // up by default.
            transform.position = Camera.main.WorldToScreenPoint(_targetPosition) + screenOffset;

            // Ready to attack once normal_Interval_Timer has reached interval; sprite index 1
            // marks ready and index 0 marks not ready.
            bool isAttackStatus = _target.normal_Interval_Timer >= _target.interval;
            if (isLocal)
            {
                attackStatus.sprite = isAttackStatus ? localSprites[1] : localSprites[0];
            }
            else
            {
                attackStatus.sprite = isAttackStatus ? remoteSprites[1] : remoteSprites[0];
            }
        }
    }

    public void HpFlashing()
    {
        flashTimer = 0;
    }

    public void InitColor(bool isLocal)
    {
        // Caches the images under Fill Area, which Update uses to flash.
        fill = transform.Find("Fill Area").GetComponentsInChildren<Image>();
        this.isLocal = isLocal;
        transform.Find("Background").GetComponent<Image>().sprite = isLocal ? localGreens[0] : remoteReds[0];
        transform.Find("Fill Area").Find("Fill").GetComponent<Image>().sprite = isLocal ? localGreens[1] : remoteReds[1];
    }
}
