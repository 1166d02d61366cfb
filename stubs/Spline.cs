// Stand-in for the Spline component (a spline asset from the Unity Asset Store): its child transforms,
// in child order, are the nodes of a smooth curve (Catmull-Rom) that passes through each of them.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
	// param 0: the first node, 1: the last; the curve spends an equal share of param on each segment.
	public Vector3 GetPositionOnSpline(float param)
	{
		List<Vector3> nodes = new List<Vector3>();
		foreach (Transform child in transform) nodes.Add(child.position);
		if (nodes.Count == 0) return transform.position;
		if (nodes.Count == 1) return nodes[0];

		int segments = nodes.Count - 1;
		float s = Mathf.Clamp01(param) * segments;
		int i = Mathf.Min(Mathf.FloorToInt(s), segments - 1);
		float u = s - i;
		Vector3 p0 = nodes[Mathf.Max(i - 1, 0)], p1 = nodes[i], p2 = nodes[i + 1], p3 = nodes[Mathf.Min(i + 2, segments)];
		float u2 = u * u, u3 = u2 * u;
		return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
	}
}
