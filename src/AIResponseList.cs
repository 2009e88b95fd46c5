/*
 * Unity asset holding an editable list of chance-weighted attack responses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class AIResponseList : ScriptableObject{
	public List<AIResponse> Responses;
}
