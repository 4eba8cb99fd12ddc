using System;
using UnityEngine;
using Xunit;

// The engine stand-in and the scripts keep static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the few objects that its scripts need, as a scene holds them, on a fresh engine.
public abstract class SceneTest
{
	protected SceneTest() => Engine.Reset();

	protected static GameObject Make(string tag, params Type[] components) => new GameObject(tag, components) { tag = tag };

	protected static GameObject Child(GameObject parent, Vector3 at = default, string tag = "Untagged")
	{
		GameObject child = Make(tag);
		child.transform.SetParent(parent.transform);
		child.transform.localPosition = at;
		return child;
	}

	protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");
}
