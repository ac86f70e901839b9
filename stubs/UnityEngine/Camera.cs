// Stand-in for the engine's Camera: no drawing, only its projections from fieldOfView (or
// orthographicSize), the screen size and the viewport rect.
using System.Collections.Generic;

namespace UnityEngine {

public enum RenderingPath { UsePlayerSettings, VertexLit, Forward, DeferredLighting }

public class Camera : Behaviour {
	internal static readonly List<Camera> allCameras = new List<Camera>();
	public float fieldOfView = 60;
	public bool orthographic;
	public float orthographicSize = 5;
	public Rect rect = new Rect(0, 0, 1, 1);
	public int cullingMask = -1;
	public RenderingPath renderingPath;

	public Camera() { allCameras.Add(this); }

	/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
	public static Camera main {
		get {
			allCameras.RemoveAll(c => c.IsDestroyed);
			return allCameras.Find(c => c.owner.IsLive && c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy);
		}
	}

	Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
	float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2); }

	/// <summary>Screen pixels (x, y) and the depth along the camera's forward axis (z).</summary>
	public Vector3 WorldToScreenPoint(Vector3 p) {
		Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
		Rect px = pixelRect;
		float hh = HalfHeight(local.z), hw = hh * px.width / px.height;
		return new Vector3(px.x + (local.x / hw + 1) / 2 * px.width, px.y + (local.y / hh + 1) / 2 * px.height, local.z);
	}

	public Ray ScreenPointToRay(Vector3 screen) {
		Rect px = pixelRect;
		float nx = (screen.x - px.x) / px.width * 2 - 1, ny = (screen.y - px.y) / px.height * 2 - 1;
		float hh = HalfHeight(1), hw = hh * px.width / px.height;
		Quaternion q = transform.rotation;
		if (orthographic) return new Ray(transform.position + q * new Vector3(nx * hw, ny * hh, 0), q * Vector3.forward);
		return new Ray(transform.position, q * new Vector3(nx * hw, ny * hh, 1));
	}
}
}
