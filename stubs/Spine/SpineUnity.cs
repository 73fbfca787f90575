// Stands in for spine-unity (old global-namespace layout): skeleton/atlas assets from text placeholders and the skeleton components.
using System.Globalization;
using Spine;
using UnityEngine;

// Placeholder lines: "SkeletonDataAsset", then "scale 0.01" and one "slot NAME" per slot.
public class SkeletonDataAsset : ScriptableObject
{
	public float scale = 1f;
	SkeletonData m_Data = new SkeletonData();

	protected internal override void ReadAsset(string[] lines)
	{
		foreach (string line in lines)
		{
			string[] p = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (p.Length < 2) continue;
			if (p[0] == "scale") scale = float.Parse(p[1], CultureInfo.InvariantCulture);
			else if (p[0] == "slot") m_Data.m_Slots.Add(new SlotData(p[1]));
		}
	}

	/// <summary>
	/// The quiet flag is ignored, and the scale that was read is not applied to the returned data,
	/// unlike spine-unity, which scales the skeleton as it loads it.
	/// </summary>
	public SkeletonData GetSkeletonData(bool quiet) { return m_Data; }
}

// Placeholder lines: "AtlasAsset", then one "region NAME WIDTH HEIGHT" per region (pixels).
public class AtlasAsset : ScriptableObject
{
	Atlas m_Atlas = new Atlas();

	protected internal override void ReadAsset(string[] lines)
	{
		foreach (string line in lines)
		{
			string[] p = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 4 && p[0] == "region")
				m_Atlas.m_Regions[p[1]] = new[] { float.Parse(p[2], CultureInfo.InvariantCulture), float.Parse(p[3], CultureInfo.InvariantCulture) };
		}
	}

	public Atlas GetAtlas() { return m_Atlas; }
}

public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public Skeleton skeleton;

	void Awake() { if (skeletonDataAsset != null) Reset(); }

	// Rebuilds the skeleton from skeletonDataAsset.
	public virtual void Reset()
	{
		skeleton = null;
		if (skeletonDataAsset == null) { Debug.LogError("Missing SkeletonData asset on " + name); return; }
		skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
	}
}

public class SkeletonAnimation : SkeletonRenderer
{
	public Spine.AnimationState state;
	string m_AnimationName;

	public string AnimationName
	{
		get
		{
			if (state == null) return m_AnimationName;
			TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.m_Animation;
		}
		set
		{
			m_AnimationName = value;
			// This always sets the animation without looping, and an empty name leaves the track
			// as it is, while spine-unity's setter uses the component's loop field and clears
			// track 0.
			if (state != null && !string.IsNullOrEmpty(value)) state.SetAnimation(0, value, false);
		}
	}

	public override void Reset()
	{
		base.Reset();
		state = null;
		if (skeleton == null) return;
		state = new Spine.AnimationState();
		if (!string.IsNullOrEmpty(m_AnimationName)) state.SetAnimation(0, m_AnimationName, false);
	}
}

public static class SkeletonExtensions
{
	public static void SetColor(this RegionAttachment attachment, Color color)
	{
		attachment.r = color.r;
		attachment.g = color.g;
		attachment.b = color.b;
		attachment.a = color.a;
	}
}
