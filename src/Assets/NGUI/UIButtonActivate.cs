using UnityEngine;

/// <summary>
/// Example script showing how to activate or deactivate some game object on click.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// Does nothing without a target. state picks active or inactive.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
