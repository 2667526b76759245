// Stand-in for the Spine skeletal animation runtime (not the runtime itself, and it draws nothing):
// it keeps which animation plays on which track, fires the Start event, ends a non-looping
// animation after AnimationState.AnimationLength seconds, and keeps slot colours. Holds only the
// members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		internal string name;
		internal bool loop;
		internal float delay, time;
	}

	public class AnimationState
	{
		/// <summary>Every animation of the stand-in lasts this many seconds (one loop of a looping one).</summary>
		internal const float AnimationLength = 0.5f;
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		/// <summary>Raised, at once, each time an animation becomes the current one of a track.</summary>
		public event StartEndDelegate Start;
		// Per track: the current entry first, then the queued ones.
		readonly Dictionary<int, List<TrackEntry>> tracks = new Dictionary<int, List<TrackEntry>>();

		/// <summary>Queues an animation after the current one of the track (after its end, or one loop, plus delay); on an empty track it starts now.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry { name = animationName, loop = loop, delay = delay };
			List<TrackEntry> track = Track(trackIndex);
			track.Add(entry);
			if (track.Count == 1) Begin(trackIndex, entry);
			return entry;
		}

		/// <summary>The animation playing on the track, or null when the track is empty or its animation has ended.</summary>
		public TrackEntry GetCurrent(int trackIndex)
		{
			List<TrackEntry> track;
			return tracks.TryGetValue(trackIndex, out track) && track.Count > 0 ? track[0] : null;
		}

		public void ClearTracks() { tracks.Clear(); }

		internal void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			List<TrackEntry> track = Track(trackIndex);
			track.Clear();
			AddAnimation(trackIndex, animationName, loop, 0f);
		}

		internal void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }

		internal void Advance(float dt)
		{
			foreach (int index in tracks.Keys.ToList())
			{
				List<TrackEntry> track;
				if (!tracks.TryGetValue(index, out track) || track.Count == 0) continue;
				TrackEntry current = track[0];
				current.time += dt;
				if (track.Count > 1)
				{
					if (current.time < AnimationLength + track[1].delay) continue;
					track.RemoveAt(0);
					Begin(index, track[0]);
				}
				else if (current.time >= AnimationLength)
				{
					if (current.loop) current.time -= AnimationLength;
					else track.RemoveAt(0);
				}
			}
		}

		List<TrackEntry> Track(int index)
		{
			List<TrackEntry> track;
			if (!tracks.TryGetValue(index, out track)) tracks[index] = track = new List<TrackEntry>();
			return track;
		}

		void Begin(int index, TrackEntry entry)
		{
			entry.time = 0;
			if (Start != null) Start(this, index);
		}
	}

	public class Skeleton
	{
		readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

		/// <summary>Puts every slot back to its setup colour, white.</summary>
		public void SetToSetupPose()
		{
			foreach (Slot s in slots.Values) s.R = s.G = s.B = s.A = 1f;
		}

		/// <summary>The slot of that name, made on first use and kept.</summary>
		public Slot FindSlot(string slotName)
		{
			Slot s;
			if (!slots.TryGetValue(slotName, out s)) slots[slotName] = s = new Slot();
			return s;
		}
	}

	public class Slot
	{
		public float R = 1f, G = 1f, B = 1f, A = 1f;
	}
}

/// <summary>Plays Spine animations on a GameObject; state and skeleton exist as soon as the component does.</summary>
public class SkeletonAnimation : MonoBehaviour
{
	public Spine.AnimationState state = new Spine.AnimationState();
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	/// <summary>Whether an animation started through AnimationName loops.</summary>
	public bool loop;
	string animationName;
	object owner;

	public SkeletonAnimation() { owner = this; }

	/// <summary>
	/// The name last set (it stays after a non-looping animation ends; state.GetCurrent(0) tells whether it still plays).
	/// Setting a different non-null name starts it on track 0 with loop; setting null clears track 0.
	/// </summary>
	public string AnimationName
	{
		get { return animationName; }
		set
		{
			if (value == animationName) return;
			animationName = value;
			if (value == null) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	void Awake()
	{
		// A copy made by Instantiate would share the original's state and skeleton: it gets its own.
		if (ReferenceEquals(owner, this)) return;
		owner = this;
		state = new Spine.AnimationState();
		skeleton = new Spine.Skeleton();
		string playing = animationName;
		animationName = null;
		AnimationName = playing;
	}

	/// <summary>Advances the animations by Time.deltaTime (called every frame, and by scripts that want an extra step).</summary>
	public void Update() { state.Advance(Time.deltaTime); }
}
