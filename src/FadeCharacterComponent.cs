/*
 * Fades a character out and destroys it. StartFadeOut swaps each child renderer's shader for its
 * configured fade variant and turns the component on. Update then lowers alpha every frame and
 * destroys the object once alpha drops below zero.
 */
using UnityEngine;



public class FadeCharacterComponent : MonoBehaviour, FadeCharacterInterface
{
    [SerializeField] private FadeCharacterParameters m_Parameters;

    private Renderer[] m_Renderers;
    private float m_Alpha;

    public void StartFadeOut()
    {
        enabled = true;
        m_Alpha = 1;

        m_Renderers = gameObject.GetComponentsInChildren<Renderer>();

        m_Renderers.ForEach(ReplaceShader);
    }

    private void ReplaceShader(Renderer renderer)
    {
        var replacement = m_Parameters.FindShaderReplacement(renderer.material.shader);

        if (replacement != null)
            renderer.material.shader = replacement.FadeOutShader;
    }

    void Awake()
    {
        // Stays disabled, so Update doesn't run, until StartFadeOut turns it on.
        enabled = false;
    }

    void Update()
    {
        // With FadeTime 2, alpha falls by half each second, so the object is destroyed after about
        // two seconds.
        m_Alpha -= Time.deltaTime / m_Parameters.FadeTime;

        //Disappeared
        if (m_Alpha < 0)
        {
            Destroy(gameObject);
            return;
        }

        m_Alpha = Mathf.Clamp01(m_Alpha);

        foreach (var renderer in m_Renderers)
        {
            if (renderer == null)
                continue;

            renderer.material.SetFloat(m_Parameters.AlphaVariableName, m_Alpha);
        }
    }
}
