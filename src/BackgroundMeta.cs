/*
 * Plain serializable data: an optional background object, sub-pieces each with id, width and
 * geometry, and a favoured position.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BackgroundMeta
{
	public bool useBackground;
	public GameObject backgroundObject;

	[System.Serializable]
	public class SubBackgroundMeta
	{
		public int id;
		public float width;
		public GameObject geometry;
	}
	public SubBackgroundMeta[] subObjects;
	public Vector3 favouredPosition;

}
