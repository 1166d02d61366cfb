using UnityEngine;

/// <summary>
/// Simple enable-button functionality is here. Goes well with UIHighlightColor.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	/// <summary>
	/// Color that will be applied to the target when the button gets disabled.
	/// </summary>

	public Color disabledColor = Color.grey;

	/// <summary>
	/// Whether the button is currently enabled.
	/// </summary>

	public bool isEnabled
	{
		get
		{
			// With no collider the button reads as disabled. The collider's enabled flag is the
			// only stored state.
			Collider c = collider;
			return c && c.enabled;
		}
		set
		{
			Collider c = collider;
			if (!c) return;

			// Only a real change re-tweens, so repeated sets don't restart the fade.
			if (c.enabled != value)
			{
				c.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// If the button is disabled, apply the disabled color right away.
	/// </summary>

	protected override void OnEnable()
	{
		// A disabled button skips the base setup and snaps straight to the disabled color.
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	/// <summary>
	/// Change the color of the button.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
			// Immediate mode writes the final color and stops the tween, so no fade shows.
			if (immediate) { tc.color = c; tc.enabled = false; }
		}
	}

	/// <summary>
	/// Process the mouse hover event.
	/// </summary>

	protected override void OnHover (bool isOver) { if (isEnabled) base.OnHover(isOver); }

	/// <summary>
	/// Process the mouse press event.
	/// </summary>

	protected override void OnPress (bool isPressed) { if (isEnabled) base.OnPress(isPressed); }
}
