/*
 * Places a shadow object on the ground under its parent's render bounds and fades and shrinks it
 * as the parent rises: fully shown at ground level, at the 0.01 minimum once 8 or more units up,
 * and hidden below -0.3. It skips work while the parent's rigidbody sleeps.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	public Transform parentTransform;
	public float parentHeight;
	public float editorScale;
	public float maxShadow = 0.8f;
	public bool doesFollowGround;
	public float adjustHeightForSlopeFactor;
	
	public Shadow () {
	}
	
	void Awake () {
		editorScale = transform.localScale.x;
	}
	
	void Start () {
		// The base scale must be read before UpdateShadow overwrites localScale; otherwise the
		// size would compound each frame.
		editorScale = transform.localScale.x;
		UpdateShadow ();
	}
	
	void Update () {
		if (parentTransform.gameObject.rigidbody.IsSleeping ()) {
			return;
		}
		
		UpdateShadow ();
	}
	
	void UpdateShadow () {
		float groundHeight = 0f;
		
		float adjustHeightForSlope = 0f;
		
		Vector3 pos = transform.position;
		pos.x = parentTransform.gameObject.renderer.bounds.center.x;
		pos.z = parentTransform.gameObject.renderer.bounds.center.z;
		pos.y = groundHeight + 0.01f + adjustHeightForSlope;
		transform.position = pos;
		
		
		
		float heightOverGround = parentTransform.position.y - parentHeight - groundHeight;
		// For example, a height of 2 gives visibility 0.75, so alpha is 0.75 × maxShadow and size
		// is about scale × (0.289 + 0.666).
		float visibility = 1f - heightOverGround / 8f;
		if (heightOverGround < -0.3) {
			visibility = 0f;
		}
		else if (visibility < 0.01f) {
			visibility = 0.01f;
		}
		else if (visibility > 1f) {
			visibility = 1f;
		}
		renderer.material.color = 
				new Color (1f, 1f, 1f, visibility * maxShadow);
		
		float size = Mathf.Sqrt (visibility) * editorScale / 3f + (editorScale * 0.666f);
		transform.localScale = new Vector3 (size, size, size);
	}
}
