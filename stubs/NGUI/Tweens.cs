// Stands in for NGUI's tweens: Play moves the value from `from` to `to` (or back) over duration seconds of unscaled time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float m_Factor, m_Direction = 1f;
	bool m_Begun;

	// Enabled only while playing.
	protected UITweener() { enabled = false; }

	public void Play(bool forward)
	{
		m_Direction = forward ? 1f : -1f;
		if (!enabled) { enabled = true; m_Begun = false; }
		Update();
	}

	void Update()
	{
		float delta = m_Begun ? Time.unscaledDeltaTime : 0f;
		m_Begun = true;
		// The factor changes in a straight line here, while NGUI also passes it through the
		// tweener's animationCurve and easing method.
		m_Factor += duration == 0f ? m_Direction : m_Direction * delta / duration;
		if (duration == 0f || m_Factor > 1f || m_Factor < 0f)
		{
			m_Factor = Mathf.Clamp01(m_Factor);
			OnUpdate(m_Factor);
			enabled = false;
		}
		else OnUpdate(m_Factor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	/// <summary>
	/// This sets the world rotation, while NGUI's TweenRotation sets localRotation, so the two
	/// differ once a parent is turned.
	/// </summary>
	protected override void OnUpdate(float factor) { transform.rotation = Quaternion.Euler(from * (1f - factor) + to * factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from * (1f - factor) + to * factor; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}
