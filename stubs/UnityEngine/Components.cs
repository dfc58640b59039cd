// Stand-in for Unity's built-in components and assets: Transform (positions in a translation-only
// hierarchy), Camera (orthographic), Animation, CharacterController (ground at y = 0), colliders,
// audio, renderer, material and texture. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Transform : Component {
		Transform mParent;

		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Quaternion rotation {
			get { return new Quaternion(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public Vector3 position {
			// The world position is the parent's position plus localPosition, ignoring the
			// parent's rotation and scale, which Unity applies.
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		/// <summary>Keeps the world position, as Unity does.</summary>
		public Transform parent {
			get { return mParent; }
			set { Vector3 p = position; mParent = value; position = p; }
		}

		/// <summary>Turns a direction by this transform's yaw.</summary>
		public Vector3 TransformDirection(Vector3 d) {
			// Only the yaw turns the direction here, and parent rotation is ignored; Unity applies
			// the full world rotation.
			double a = eulerAngles.y * Math.PI / 180;
			return new Vector3((float)(d.x * Math.Cos(a) + d.z * Math.Sin(a)), d.y, (float)(d.z * Math.Cos(a) - d.x * Math.Sin(a)));
		}
	}

	public class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main {
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && !o.gone && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(); }
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			float scale = Screen.height / (2 * orthographicSize);
			Vector3 d = p - transform.position;
			return new Vector3(Screen.width / 2f + d.x * scale, Screen.height / 2f + d.y * scale, d.z);
		}
	}

	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationState {
		public float length = 1;
		public float speed = 1;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		float endsAt;

		public AnimationState this[string name] {
			get {
				if (!states.TryGetValue(name, out AnimationState state)) states[name] = state = new AnimationState();
				return state;
			}
		}

		public bool isPlaying { get { return Time.time < endsAt; } }

		public void Play(string name, PlayMode mode = PlayMode.StopSameLayer) {
			endsAt = Time.time + this[name].length;
		}

		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) {
			Play(name, mode);
		}
	}

	public class Collider : Component {
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class CharacterController : Collider {
		public bool isGrounded;

		/// <summary>
		/// Only the plane y = 0 stops motion here; Unity collides with the scene's colliders.
		/// </summary>
		public void Move(Vector3 motion) {
			Vector3 p = transform.position + motion;
			isGrounded = p.y <= 0;
			transform.position = isGrounded ? new Vector3(p.x, 0, p.z) : p;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) {
			Debug.Log("Sound: " + clip.name);
		}
	}

	public class Texture : Object {
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class SkinnedMeshRenderer : Component {
		public Material material = new Material();
	}
}
