/*
 * Each frame writes the rounded value of a HUDNumber into the first UILabel found on this object
 * or its children.
 */
using UnityEngine;

public class HUDNumberLabel : MonoBehaviour
{
    public HUDNumber Number;
    private UILabel label;

    void Awake()
    {
        label = GetComponentInChildren<UILabel>();
    }

    void Update()
    {
        label.text = Number.IntValue.ToString();
    }
}
