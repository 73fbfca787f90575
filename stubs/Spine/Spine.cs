// Stands in for the Spine runtime (spine-csharp): atlases, region attachments, slots, skeletons and animation tracks.
using System;
using System.Collections.Generic;

namespace Spine
{
	public class Atlas
	{
		// region name -> original width and height in pixels
		internal readonly Dictionary<string, float[]> m_Regions = new Dictionary<string, float[]>();
	}

	public class Skin { }

	public class SkeletonData
	{
		internal readonly List<SlotData> m_Slots = new List<SlotData>();
	}

	public abstract class Attachment
	{
		public string Name { get; private set; }

		internal Attachment(string name) { Name = name; }
	}

	public class RegionAttachment : Attachment
	{
		internal float r = 1f, g = 1f, b = 1f, a = 1f;
		// corner positions x1,y1..x4,y4 from the last UpdateOffset
		internal readonly float[] m_Offset = new float[8];

		internal RegionAttachment(string name) : base(name) { }

		public float Width { get; set; }
		public float Height { get; set; }
		public float Rotation { get; set; }
		public float RegionOriginalWidth { get; set; }
		public float RegionOriginalHeight { get; set; }

		// Places the four corners of a Width x Height box turned by Rotation degrees about its centre.
		public void UpdateOffset()
		{
			// Only the size and Rotation decide the corners, while spine-csharp also applies the
			// attachment's X, Y, ScaleX, ScaleY and the region's padding offsets.
			double rad = Rotation * Math.PI / 180.0;
			float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad), x = Width / 2f, y = Height / 2f;
			float[] corners = { -x, -y, -x, y, x, y, x, -y };
			for (int i = 0; i < 8; i += 2)
			{
				m_Offset[i] = corners[i] * cos - corners[i + 1] * sin;
				m_Offset[i + 1] = corners[i] * sin + corners[i + 1] * cos;
			}
		}
	}

	public class AtlasAttachmentLoader
	{
		readonly Atlas[] m_Atlases;

		public AtlasAttachmentLoader(params Atlas[] atlasArray) { m_Atlases = atlasArray; }

		public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
		{
			foreach (Atlas atlas in m_Atlases)
			{
				float[] size;
				if (!atlas.m_Regions.TryGetValue(path, out size)) continue;
				RegionAttachment attachment = new RegionAttachment(name);
				attachment.RegionOriginalWidth = size[0];
				attachment.RegionOriginalHeight = size[1];
				return attachment;
			}
			throw new ArgumentException("Region not found in atlas: " + path + " (region attachment: " + name + ")");
		}
	}

	public class SlotData
	{
		internal readonly string m_Name;
		public string attachmentName;

		internal SlotData(string name) { m_Name = name; }
	}

	public class Slot
	{
		public float a = 1f;

		internal Slot(SlotData data) { Data = data; }

		public Attachment Attachment { get; set; }
		public SlotData Data { get; private set; }
	}

	public class Skeleton
	{
		readonly List<Slot> m_Slots = new List<Slot>();

		internal Skeleton(SkeletonData data) { foreach (SlotData s in data.m_Slots) m_Slots.Add(new Slot(s)); }

		public Slot FindSlot(string slotName)
		{
			foreach (Slot slot in m_Slots) if (slot.Data.m_Name == slotName) return slot;
			return null;
		}
	}

	public class TrackEntry
	{
		internal readonly string m_Animation;

		internal TrackEntry(string animation) { m_Animation = animation; }

		public override string ToString() { return m_Animation; }
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

		/// <summary>
		/// Any name is accepted and loop is ignored, while spine-csharp looks the animation up in
		/// the skeleton data and throws ArgumentException when the name is not found.
		/// </summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return m_Tracks[trackIndex] = new TrackEntry(animationName);
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return m_Tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}
	}
}
