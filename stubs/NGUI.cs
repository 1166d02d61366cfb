// Stand-in for the parts of NGUI (Tasharen's UI library) the game uses: labels, the popup list,
// localization, button colours with their colour tween, and NGUITools. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	string mText = "";

	public Color color = Color.white;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	// Receives `functionName(selection)` when the selection changes.
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	string mSelection;

	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value) return;
			mSelection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mSelection);
		}
	}
}

public class Localization : MonoBehaviour
{
	static Localization mInst;

	public static Localization instance { get { return mInst; } }

	public string startingLanguage;
	public TextAsset[] languages;

	string mLanguage;

	// The name of one of `languages`; the choice is kept in PlayerPrefs ("Language").
	public string currentLanguage
	{
		get { return mLanguage; }
		// Only the language name is recorded; no text is read from the chosen asset, unlike NGUI's
		// Localization, which loads the asset's key-value pairs.
		set
		{
			if (mLanguage == value || languages == null) return;
			foreach (TextAsset asset in languages)
			{
				if (asset != null && asset.name == value)
				{
					mLanguage = value;
					PlayerPrefs.SetString("Language", value);
					return;
				}
			}
		}
	}

	void Awake()
	{
		if (mInst != null && mInst != this)
		{
			Destroy(gameObject);
			return;
		}
		mInst = this;
		DontDestroyOnLoad(gameObject);
		currentLanguage = PlayerPrefs.HasKey("Language") ? PlayerPrefs.GetString("Language") : startingLanguage;
		if (string.IsNullOrEmpty(mLanguage) && languages != null && languages.Length > 0 && languages[0] != null)
			currentLanguage = languages[0].name;
	}
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}

// Tints `tweenTarget` (its UILabel) on hover and press, back to its own colour after.
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;

	protected Color mColor;
	protected bool mInitDone;
	protected bool mStarted;
	protected bool mHighlighted;

	public Color defaultColor
	{
		get
		{
			if (!mInitDone) Init();
			return mColor;
		}
	}

	protected void Start()
	{
		mStarted = true;
		if (!mInitDone) Init();
	}

	protected virtual void OnEnable()
	{
		if (mStarted && mHighlighted) OnHover(true);
	}

	protected void OnDisable()
	{
		if (tweenTarget != null)
		{
			TweenColor tc = tweenTarget.GetComponent<TweenColor>();
			if (tc != null)
			{
				tc.color = mColor;
				tc.enabled = false;
			}
		}
	}

	protected void Init()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UILabel label = tweenTarget.GetComponent<UILabel>();
		// Only a UILabel's colour is read here, and any other target starts from white; NGUI's
		// UIButtonColor also reads other widgets, renderer materials and lights.
		mColor = label != null ? label.color : Color.white;
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		if (!mInitDone) Init();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
		mHighlighted = isOver;
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mInitDone) Init();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (mHighlighted ? hover : mColor));
	}
}

// Tweens the colour of its object's UILabel (or its own colour when there is none) while enabled.
public class TweenColor : MonoBehaviour
{
	public Color from = Color.white;
	public Color to = Color.white;
	public float duration = 1f;

	float mFactor;
	Color mColor = Color.white;

	/// <summary>
	/// Only a UILabel is tinted here; NGUI's TweenColor also drives other widgets, materials and
	/// lights.
	/// </summary>
	public Color color
	{
		get
		{
			UILabel label = GetComponent<UILabel>();
			return label != null ? label.color : mColor;
		}
		set
		{
			mColor = value;
			UILabel label = GetComponent<UILabel>();
			if (label != null) label.color = value;
		}
	}

	void Update()
	{
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			enabled = false;
		}
		color = Color.Lerp(from, to, mFactor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = go.GetComponent<TweenColor>();
		if (comp == null) comp = go.AddComponent<TweenColor>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.from = comp.color;
		comp.to = color;
		comp.enabled = true;
		if (duration <= 0f)
		{
			comp.color = color;
			comp.enabled = false;
		}
		return comp;
	}
}
