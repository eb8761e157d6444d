// Part of the stand-in for the Unity engine: legacy Animation (clips, states that advance in time, wrap modes,
// animation events sent to the object), AudioSource and AudioClip (state only, no sound).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	/// <summary>
	/// Empty here, unlike Unity's AnimationBlendMode, which defines Blend and Additive; only the
	/// default zero value exists.
	/// </summary>
	public enum AnimationBlendMode { }

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public SendMessageOptions messageOptions { get; set; }
		public AnimationState animationState { get; internal set; }
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public float length { get; internal set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			eventList.Add(evt);
			eventList.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}

	public sealed class AnimationState
	{
		internal readonly Animation owner;
		internal bool mEnabled;
		internal float mTime;
		/// <summary>Just (re)started at time 0: events at time 0 fire on the next advance.</summary>
		internal bool fresh;
		/// <summary>Bumped by Play/Stop/time changes so an event handler's change stops the current advance.</summary>
		internal int version;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			wrapMode = clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float length { get { return clip == null ? 0f : clip.length; } }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				version++;
				if (value) { fresh = mTime <= 0f; if (weight <= 0f) weight = 1f; }
			}
		}

		public float time
		{
			get { return mTime; }
			set { mTime = value; version++; fresh = value <= 0f; }
		}

		internal WrapMode EffectiveWrap
		{
			get
			{
				if (wrapMode != WrapMode.Default) return wrapMode;
				return owner.wrapMode != WrapMode.Default ? owner.wrapMode : WrapMode.Once;
			}
		}

		internal void Start()
		{
			mEnabled = true;
			mTime = 0f;
			fresh = true;
			version++;
		}

		internal void Stop()
		{
			mEnabled = false;
			mTime = 0f;
			fresh = false;
			version++;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		internal readonly List<AnimationState> states = new List<AnimationState>();
		WrapMode mWrapMode = WrapMode.Default;

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public bool animatePhysics { get; set; }

		/// <summary>Setting it sets the wrap mode of every state, as Unity does.</summary>
		public WrapMode wrapMode
		{
			get { return mWrapMode; }
			set
			{
				mWrapMode = value;
				foreach (AnimationState s in states) s.wrapMode = value;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.mEnabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.mEnabled;
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s != null) { s.clip = clip; return; }
			states.Add(new AnimationState(this, clip, newName));
		}

		string DefaultStateName()
		{
			if (clip == null) return null;
			foreach (AnimationState s in states)
				if (s.clip == clip) return s.name;
			return clip.name;
		}

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { string n = DefaultStateName(); return n != null && Play(n, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		/// <summary>Plays the state and stops the others; a state that is already playing goes on from where it is.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState target = this[animation];
			if (target == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states)
				if (s != target && s.mEnabled && (mode == PlayMode.StopAll || s.layer == target.layer)) s.Stop();
			if (!target.mEnabled) target.Start();
			target.weight = 1f;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }

		/// <summary>The fade is not blended here: the target plays at once and the others stop.</summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }

		/// <summary>Plays the state alongside the others at that weight (weight 0 stops it).</summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			// fadeLength is ignored: the weight changes at once, and weight 0 stops the state
			// outright, whereas Unity moves the weight toward the target over fadeLength.
			if (targetWeight <= 0f) { s.Stop(); return; }
			if (!s.mEnabled) s.Start();
			s.weight = targetWeight;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) s.Stop();
		}

		/// <summary>Nothing is posed here, so sampling has no effect.</summary>
		public void Sample() { }

		internal override void EngineEnable()
		{
			if (playAutomatically && clip != null && !isPlaying) Play();
		}

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			base.CopyFrom(source, map);
			Animation s = (Animation)source;
			clip = s.clip;
			playAutomatically = s.playAutomatically;
			animatePhysics = s.animatePhysics;
			mWrapMode = s.mWrapMode;
			states.Clear();
			foreach (AnimationState st in s.states)
			{
				AnimationState n = new AnimationState(this, st.clip, st.name);
				n.wrapMode = st.wrapMode;
				n.speed = st.speed;
				n.layer = st.layer;
				n.blendMode = st.blendMode;
				states.Add(n);
			}
		}

		/// <summary>Moves every playing state on by dt*speed, firing the events passed, then ends or wraps it.</summary>
		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.mEnabled) continue;
				AdvanceState(s, dt);
				if (destroyed || !go.activeCached) return;
			}
		}

		void AdvanceState(AnimationState s, float dt)
		{
			float prev = s.mTime;
			float next = prev + dt * s.speed;
			float lower = s.fresh ? prev - 1e-6f : prev;
			s.fresh = false;
			s.mTime = next;
			int version = s.version;
			float len = s.length;
			WrapMode wrap = s.EffectiveWrap;
			List<AnimationEvent> events = s.clip == null ? null : s.clip.eventList;
			// PingPong counts as Loop here: time only grows, so each cycle fires its events in
			// forward order, while Unity plays every second PingPong cycle backward.
			bool looping = wrap == WrapMode.Loop || wrap == WrapMode.PingPong;

			if (events != null && events.Count > 0 && next > lower)
			{
				if (looping && len > 0f)
				{
					long kStart = (long)Math.Floor(lower / len), kEnd = (long)Math.Floor(next / len);
					for (long k = kStart; k <= kEnd; k++)
					{
						foreach (AnimationEvent e in events.ToArray())
						{
							double t = k * (double)len + e.time;
							if (t <= lower || t > next) continue;
							if (!FireEvent(s, e, version)) return;
						}
					}
				}
				else
				{
					float upper = len > 0f ? Math.Min(next, len) : next;
					foreach (AnimationEvent e in events.ToArray())
					{
						if (e.time <= lower || e.time > upper) continue;
						if (!FireEvent(s, e, version)) return;
					}
				}
			}
			if (!looping && next >= len && wrap != WrapMode.ClampForever) s.Stop();
		}

		/// <summary>Sends the event; false when the handler changed the state (or the object went away).</summary>
		bool FireEvent(AnimationState s, AnimationEvent e, int version)
		{
			e.animationState = s;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo m = Engine.FindMethod(c.GetType(), e.functionName, true);
				if (m == null) continue;
				received = true;
				object arg = null;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					if (pt == typeof(AnimationEvent)) arg = e;
					else if (pt == typeof(string)) arg = e.stringParameter;
					else if (pt == typeof(float)) arg = e.floatParameter;
					else if (pt == typeof(int)) arg = e.intParameter;
					else if (pt.IsEnum) arg = Enum.ToObject(pt, e.intParameter);
					else if (typeof(Object).IsAssignableFrom(pt)) arg = e.objectReferenceParameter;
				}
				Engine.CallMethod(c, m, arg);
			}
			if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
			return !destroyed && go.activeCached && s.mEnabled && s.version == version;
		}
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		bool mPlaying;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public bool ignoreListenerVolume { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;

		public void Play()
		{
			mPlaying = true;
		}

		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { mPlaying = false; }

		internal override void EngineEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		internal override void EngineDisable() { mPlaying = false; }

		internal override void CopyFrom(Component source, Engine.CloneMap map)
		{
			base.CopyFrom(source, map);
			AudioSource s = (AudioSource)source;
			clip = s.clip;
			volume = s.volume;
			pitch = s.pitch;
			loop = s.loop;
			mute = s.mute;
			playOnAwake = s.playOnAwake;
			priority = s.priority;
			ignoreListenerVolume = s.ignoreListenerVolume;
			minDistance = s.minDistance;
			maxDistance = s.maxDistance;
		}
	}
}
