/*
 * Distributes each frame's mouse and touch input to listeners held in a static list ordered by
 * descending priority. Update first fills the shared mouse snapshot and offers it down the list
 * until a listener returns true. It then does the same for each active touch separately.
 */
using UnityEngine;
using System.Collections.Generic;

public class NTInput : SingletonBehaviour<NTInput>
{
    /// <summary>
    /// The list is static, so it is shared by every instance and outlives any single one.
    /// </summary>
    static List <InputListener> listeners = new List<InputListener>();

    static MouseInput mouse = new MouseInput();

    public void Register(InputListener listener)
    {
        // is it actually alive?
        if(listeners == null) return;

        if(listener != null)
        {
            AddListener(listener);
        }
    }

    public void Unregister(InputListener listener)
    {
        // is it actually alive?
        if(listeners == null) return;

        if(listener != null)
        {
            listeners.Remove(listener);
        }
    }

    void Update()
    {
        // is it actually alive?
        if(listeners == null) return;

        // update our synthetic mouse stuff
        UpdateMouseInput();
        // A listener that returns true consumes the input, and lower-priority listeners do not see
        // it.
        foreach(InputListener listener in listeners)
        {
            if(listener.HandleMouse(mouse))
            {
                break;
            }
        }

        // Each touch is offered down the list separately, so a listener consuming one touch does
        // not block the others.
        for(int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            // HANDLE TOUCH INPUT
            foreach(InputListener listener in listeners)
            {
                if(listener.HandleTouch(t))
                {
                    break;
                }
            }
        }
    }

    private void UpdateMouseInput()
    {
        for(int i = 0; i < 3; i++)
        {
            mouse.button[i] = Input.GetMouseButton(i);
            mouse.buttonUp[i] = Input.GetMouseButtonUp(i);
            mouse.buttonDown[i] = Input.GetMouseButtonDown(i);
        }
        mouse.mousePosition = Input.mousePosition;
    }

    private void AddListener(InputListener newListener)
    {
        // The new listener is inserted before the first with strictly lower priority, so equal
        // priorities keep registration order. With [5, 3], adding 4 gives [5, 4, 3] and adding 3
        // gives [5, 3, 3].
        for(int i = 0; i < listeners.Count; i++)
        {
            if(newListener.GetPriority() > listeners[i].GetPriority())
            {
                listeners.Insert(i, newListener);
                return;
            }
        }
        listeners.Add(newListener);
    }
}
