using UnityEngine;

[AddComponentMenu("HUD/Numbers/Filled Sprite")]
//Sets a sprites fill amount to the ratio between two HUDNumber's
public class HUDNumberFilledSprite : MonoBehaviour
{
    public HUDNumber Number;
    public HUDNumber MaxNumber;
    private UISprite FilledSprite;

    void Awake()
    {
        FilledSprite = GetComponentInChildren<UISprite>();
    }

    void Update()
    {
        // Clamp01 keeps the fill within 0 to 1; with a max of 0 the division gives infinity or NaN
        // before clamping.
        FilledSprite.fillAmount = Mathf.Clamp01(Number.FloatValue / MaxNumber.FloatValue);
    }
}
