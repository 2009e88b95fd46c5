/*
 * Watches each touch path for a circle drawn with the finger and reports it through
 * OnCircleGesture. Touch begin starts a fresh point list and every move appends to it. The whole
 * path is then re-run through the recognizer loaded in Start. After a match, collection stops
 * until the next touch begins, so one touch fires the callback at most once.
 */
using UnityEngine;
using System.Collections.Generic;

public class HyperGlyphCircleDetector : SingletonBehaviour<HyperGlyphCircleDetector>, TouchInputListener
{
    public GestureSet CircleGestureSet;
    public System.Action OnCircleGesture;

    private List<Vector2> m_Points = new List<Vector2>();
    private bool m_StartedGesture = false;

    public void OnTouchBegan(Vector2 screenPosition)
    {
        m_Points.Clear();
        m_StartedGesture = true;
        m_Points.Add(screenPosition);
    }
    
    public void OnTouchMoved(Vector2 screenPosition)
    {
        if (!m_StartedGesture)
        {
            return;
        }

        m_Points.Add(screenPosition);
        // Recognition runs on the full path at every move, so the cost grows with the length of
        // the stroke.
        var result = HyperGlyph.Recognize(m_Points);
    
        if(result.glyphname == "Circle")
        {
            m_StartedGesture = false;
            
            if (OnCircleGesture != null)
            {
                OnCircleGesture.Invoke();
            }
        }
    }

    /// <summary>
    /// Points are kept after the finger lifts and are discarded only when the next touch begins.
    /// </summary>
    public void OnTouchEnded(Vector2 screenPosition)
    {
    }
    
    void Start()
    {
        // The recognizer is set up before this object registers for input, so the first touch can
        // already be matched.
        HyperGlyph.Init(CircleGestureSet);
        
        if (InputFacade.Instance != null)
        {
            InputFacade.RegisterListener(this);
        }
    }

    void OnDestroy()
    {
        if (InputFacade.Instance != null)
        {
            InputFacade.UnRegisterListener(this);
        }
    }
}
