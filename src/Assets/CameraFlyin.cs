/*
 * Moves the object's transform along a position spline while it faces a point on a look spline,
 * with flyFraction eased from 0 to 1 over 2 seconds. If a GameManager object exists, it
 * deactivates itself instead.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


	public class CameraFlyin : MonoBehaviour
	{
		public Spline posSpline;
		public Spline lookSpline;
		public float flyFraction;
		private Tweener flyTween;

		void Start()
		{
			GameObject gm = GameObject.Find("GameManager");
			if (gm != null) {
				gameObject.SetActive(false);
				return;
			}

			flyTween = HOTween.To(this, 2f, new TweenParms()
					.Prop("flyFraction", 1)
					.Ease(EaseType.EaseInOutCubic));
		}

		void Update()
		{
			transform.position = posSpline.GetPositionOnSpline(flyFraction);
			transform.LookAt(lookSpline.GetPositionOnSpline(flyFraction));
		}
	}
