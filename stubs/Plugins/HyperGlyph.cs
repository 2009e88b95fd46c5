// Stand-in for the HyperGlyph gesture recogniser plug-in (HyperGlyph, GestureSet), written from the
// game's calls. A small working template matcher: the stroke is resampled to a fixed number of points,
// turned so that its first point lies along +x from the centroid, scaled into a unit box (keeping the
// proportions of a nearly straight stroke), and centred; then it is compared, forwards and reversed,
// with each gesture of the set by mean point distance. The best name wins if its score (1 for a perfect
// match) reaches the threshold; otherwise the result's glyphname is empty.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GestureSet : ScriptableObject
{
	[Serializable]
	public class Gesture
	{
		public string name;
		public List<Vector2> points = new List<Vector2>();
	}

	public List<Gesture> gestures = new List<Gesture>();
}

public class HyperGlyphResult
{
	public string glyphname = "";
	public float score;
}

public static class HyperGlyph
{
	private const int SampleCount = 64;
	private const int MinimumStrokePoints = 5;
	private const float Threshold = 0.8f;
	private const float OneDimensionalRatio = 0.3f;

	private static readonly List<KeyValuePair<string, Vector2[]>> templates = new List<KeyValuePair<string, Vector2[]>>();

	public static void Init(GestureSet gestureSet)
	{
		templates.Clear();
		if (gestureSet != null && gestureSet.gestures != null)
		{
			foreach (GestureSet.Gesture gesture in gestureSet.gestures)
			{
				Vector2[] shape = gesture != null ? Normalise(gesture.points) : null;
				if (shape != null)
				{
					templates.Add(new KeyValuePair<string, Vector2[]>(gesture.name ?? "", shape));
				}
			}
		}
		Debug.Log("[hyperglyph] Init: " + templates.Count + " gestures");
	}

	public static HyperGlyphResult Recognize(List<Vector2> points)
	{
		HyperGlyphResult result = new HyperGlyphResult();
		if (points == null || points.Count < MinimumStrokePoints || templates.Count == 0)
		{
			return result;
		}
		Vector2[] forwards = Normalise(points);
		if (forwards == null)
		{
			return result;
		}
		List<Vector2> reversedPoints = new List<Vector2>(points);
		reversedPoints.Reverse();
		Vector2[] backwards = Normalise(reversedPoints);
		float best = float.MaxValue;
		string bestName = "";
		foreach (KeyValuePair<string, Vector2[]> template in templates)
		{
			float distance = Math.Min(MeanDistance(forwards, template.Value), MeanDistance(backwards, template.Value));
			if (distance < best)
			{
				best = distance;
				bestName = template.Key;
			}
		}
		result.score = 1f - best / (0.5f * Mathf.Sqrt(2f));
		if (result.score >= Threshold)
		{
			result.glyphname = bestName;
			Debug.Log("[hyperglyph] Recognize: " + bestName + " (score " + result.score.ToString("0.00") + ")");
		}
		return result;
	}

	private static Vector2[] Normalise(List<Vector2> points)
	{
		if (points == null || points.Count < 2)
		{
			return null;
		}
		Vector2[] shape = Resample(points, SampleCount);
		if (shape == null)
		{
			return null;
		}
		Vector2 centroid = Centroid(shape);
		float angle = Mathf.Atan2(shape[0].y - centroid.y, shape[0].x - centroid.x);
		float cos = Mathf.Cos(-angle);
		float sin = Mathf.Sin(-angle);
		for (int i = 0; i < shape.Length; i++)
		{
			float x = shape[i].x - centroid.x;
			float y = shape[i].y - centroid.y;
			shape[i] = new Vector2(x * cos - y * sin, x * sin + y * cos);
		}
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		foreach (Vector2 p in shape)
		{
			minX = Math.Min(minX, p.x);
			minY = Math.Min(minY, p.y);
			maxX = Math.Max(maxX, p.x);
			maxY = Math.Max(maxY, p.y);
		}
		float width = maxX - minX;
		float height = maxY - minY;
		float longest = Math.Max(width, height);
		if (longest <= 0f)
		{
			return null;
		}
		bool oneDimensional = Math.Min(width, height) / longest < OneDimensionalRatio;
		float scaleX = oneDimensional ? 1f / longest : 1f / width;
		float scaleY = oneDimensional ? 1f / longest : 1f / height;
		for (int i = 0; i < shape.Length; i++)
		{
			shape[i] = new Vector2(shape[i].x * scaleX, shape[i].y * scaleY);
		}
		centroid = Centroid(shape);
		for (int i = 0; i < shape.Length; i++)
		{
			shape[i] = new Vector2(shape[i].x - centroid.x, shape[i].y - centroid.y);
		}
		return shape;
	}

	private static Vector2[] Resample(List<Vector2> points, int count)
	{
		float length = 0f;
		for (int i = 1; i < points.Count; i++)
		{
			length += Distance(points[i - 1], points[i]);
		}
		if (length <= 0f)
		{
			return null;
		}
		float step = length / (count - 1);
		Vector2[] result = new Vector2[count];
		result[0] = points[0];
		int filled = 1;
		float carried = 0f;
		Vector2 previous = points[0];
		for (int i = 1; i < points.Count && filled < count; i++)
		{
			Vector2 current = points[i];
			float segment = Distance(previous, current);
			while (segment > 0f && carried + segment >= step && filled < count)
			{
				float t = (step - carried) / segment;
				Vector2 q = new Vector2(previous.x + t * (current.x - previous.x), previous.y + t * (current.y - previous.y));
				result[filled++] = q;
				previous = q;
				segment = Distance(previous, current);
				carried = 0f;
			}
			carried += segment;
			previous = current;
		}
		while (filled < count)
		{
			result[filled++] = points[points.Count - 1];
		}
		return result;
	}

	private static Vector2 Centroid(Vector2[] shape)
	{
		float x = 0f, y = 0f;
		foreach (Vector2 p in shape)
		{
			x += p.x;
			y += p.y;
		}
		return new Vector2(x / shape.Length, y / shape.Length);
	}

	private static float MeanDistance(Vector2[] a, Vector2[] b)
	{
		float sum = 0f;
		for (int i = 0; i < a.Length; i++)
		{
			sum += Distance(a[i], b[i]);
		}
		return sum / a.Length;
	}

	private static float Distance(Vector2 a, Vector2 b)
	{
		float dx = a.x - b.x;
		float dy = a.y - b.y;
		return Mathf.Sqrt(dx * dx + dy * dy);
	}
}
