/*
 * Holds the fade duration, the material alpha property name, and pairs mapping normal shaders to
 * fade-out shaders.
 */
using System;


using System.Linq;

using UnityEngine;



public class FadeCharacterParameters : ScriptableObject
{
    public float FadeTime;
    public string AlphaVariableName = "_Alpha";
    public ShaderReplacement[] ShaderReplacements;

    public ShaderReplacement FindShaderReplacement(Shader normalShader)
    {
        // Returns null when no pair matches, and that renderer's shader is then left unchanged.
        return ShaderReplacements.FirstOrDefault(sr => sr.NormalShader == normalShader);
    }

    [Serializable]
    public class ShaderReplacement
    {
        public Shader NormalShader;
        public Shader FadeOutShader;
    }
}
