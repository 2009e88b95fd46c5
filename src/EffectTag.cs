/*
 * Empty asset type whose instances act as effect keys, compared by reference.
 */
using UnityEngine;

public class EffectTag : ScriptableObject
{

}
