/*
 * Turns raw touch callbacks into hold start and end events for registered listeners. A touch begin
 * schedules StartHold after MinDuration seconds. Moving too far or lifting first cancels that
 * call, and nothing is reported. Once a hold has started, m_IsHolding makes the next too-far move
 * or lift send OnHoldEnded once.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Input/Hold Detector")]
public class HoldDetector : SingletonBehaviour<HoldDetector>, TouchInputListener
{
    [InspectorTooltip("How long user has to touch screen for it to be considered a hold.")]
    public float MinDuration = 0.1f;

    [InspectorTooltip("How far the finger can move across the screen for it to still register as a hold.")]
    public float MaxMovement = 0.2f;

    Vector2 m_TouchStartPosition;
    bool m_IsHolding = false;

    List<HoldListener> m_Listeners = new List<HoldListener>();

    public void OnTouchBegan(Vector2 screenPosition)
    {
        // Drops a hold still pending from an earlier touch, so only the newest touch can start
        // one.
        CancelInvoke();

        m_TouchStartPosition = screenPosition;

        Invoke("StartHold", MinDuration);
    }

    public void OnTouchMoved(Vector2 screenPosition)
    {
        // Movement is a fraction of the shorter screen side: on a 1080x1920 screen a 300-pixel
        // move gives 300/1080 ≈ 0.28, past the default 0.2.
        float dist = Vector2.Distance(m_TouchStartPosition, screenPosition) / Mathf.Min(Screen.height, Screen.width);

        if (dist > MaxMovement)
        {
            CancelInvoke();

            if (m_IsHolding)
            {
                m_Listeners.ForEach((listener) =>
                {
                    listener.OnHoldEnded(screenPosition);
                });

                m_IsHolding = false;
            }
        }
    }

    public void OnTouchEnded(Vector2 screenPosition)
    {
        CancelInvoke();

        // Lifting before MinDuration only cancels the pending call, so listeners hear nothing.
        if (m_IsHolding)
        {
            m_Listeners.ForEach((listener) =>
            {
                listener.OnHoldEnded(screenPosition);
            });

            m_IsHolding = false;
        }
    }

    private void StartHold()
    {
        m_Listeners.ForEach((listener) =>
        {
            // Listeners get where the touch began, not where the finger is now.
            listener.OnHoldStarted(m_TouchStartPosition);
        });

        m_IsHolding = true;
    }

    private void Awake()
    {
        if (InputFacade.Instance != null)
        {
            InputFacade.RegisterListener(this);
        }
    }

    private void OnDestroy()
    {
        if (InputFacade.Instance != null)
        {
            InputFacade.UnRegisterListener(this);
        }
    }

    public static void RegisterListener(HoldListener sl)
    {
        // Needs the singleton instance to exist, since there is no null check here.
        Instance.m_Listeners.Add(sl);
    }

    public static void UnRegisterListener(HoldListener sl)
    {
        if (Instance != null)
        {
            Instance.m_Listeners.Remove(sl);
        }
    }
}
