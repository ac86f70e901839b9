// Stand-in for the engine's math types (vectors, quaternions, colours, rects, bounds, rays, Mathf, Random),
// with the engine's conventions: left-handed axes, degrees, Euler angles applied in Z, X, Y order.
using System;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0, 0); } }
	public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
	public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
	public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
	public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
	public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
	public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
	public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public float this[int i] {
		get { return i == 0 ? x : i == 1 ? y : z; }
		set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
	}
	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
	public float sqrMagnitude { get { return x * x + y * y + z * z; } }
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
	public static float Angle(Vector3 a, Vector3 b) {
		float d = a.magnitude * b.magnitude;
		return d < 1e-10f ? 0 : Mathf.Acos(Mathf.Clamp(Dot(a, b) / d, -1, 1)) * Mathf.Rad2Deg;
	}
	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	/// <summary>
	/// Equal when the squared distance is below 1e-9, a tolerance ten times the engine's 1e-10.
	/// </summary>
	public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-9f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
	public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		axis = axis.normalized;
		float h = angle * Mathf.Deg2Rad / 2, s = Mathf.Sin(h);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(h));
	}
	public static Quaternion Euler(float x, float y, float z) {
		return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
	}
	public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
	public Vector3 eulerAngles {
		get {
			Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
			float ex = Mathf.Asin(Mathf.Clamp(-f.y, -1, 1)) * Mathf.Rad2Deg, ey, ez;
			if (Mathf.Abs(f.y) < 0.9999f) {
				ey = Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg;
				ez = Mathf.Atan2(r.y, u.y) * Mathf.Rad2Deg;
			} else {
				ey = Mathf.Atan2(-r.z, r.x) * Mathf.Rad2Deg;
				ez = 0;
			}
			return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
		}
		set { this = Euler(value); }
	}
	static float Degrees(float a) { a = Mathf.Repeat(a, 360); return a > 359.95f ? 0 : a; }
	public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
	public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
	public static Quaternion LookRotation(Vector3 forward, Vector3 up) {
		Vector3 f = forward.normalized;
		if (f.sqrMagnitude < 1e-10f) return identity;
		Vector3 r = Vector3.Cross(up, f).normalized;
		if (r.sqrMagnitude < 1e-10f) r = Vector3.Cross(Mathf.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f).normalized;
		Vector3 u = Vector3.Cross(f, r);
		float tr = r.x + u.y + f.z;
		Quaternion q;
		if (tr > 0) {
			float s = Mathf.Sqrt(tr + 1) * 2;
			q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
		} else if (r.x > u.y && r.x > f.z) {
			float s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
			q = new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
		} else if (u.y > f.z) {
			float s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
			q = new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
		} else {
			float s = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
			q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
		}
		return q.Normalized();
	}
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t);
		float d = Dot(a, b);
		if (d < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
		if (d > 0.9995f)
			return new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t).Normalized();
		float th = Mathf.Acos(d), s = Mathf.Sin(th), wa = Mathf.Sin((1 - t) * th) / s, wb = Mathf.Sin(t * th) / s;
		return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
	}
	internal Quaternion Normalized() {
		float m = Mathf.Sqrt(x * x + y * y + z * z + w * w);
		return m < 1e-10f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
	}
	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = Vector3.Cross(u, v) * 2;
		return v + t * q.w + Vector3.Cross(u, t);
	}
	public static bool operator ==(Quaternion a, Quaternion b) { return Mathf.Abs(Dot(a, b)) > 0.999999f; }
	public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
	public override bool Equals(object o) { return o is Quaternion && this == (Quaternion)o; }
	public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode(); }
}

public struct Matrix4x4 {
	/// <summary>
	/// Holds only the position, rotation and scale given to TRS, with no matrix entries and no
	/// products, inverses or point transforms, unlike the engine's Matrix4x4, which stores sixteen
	/// floats.
	/// </summary>
	internal Vector3 position, scale;
	internal Quaternion rotation;
	public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { position = pos, rotation = q, scale = s }; }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) {}
	public static Color white { get { return new Color(1, 1, 1, 1); } }
	public static Color red { get { return new Color(1, 0, 0, 1); } }
	public static Color green { get { return new Color(0, 1, 0, 1); } }
	public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
	public static Color cyan { get { return new Color(0, 1, 1, 1); } }
	public static Color Lerp(Color a, Color b, float t) {
		t = Mathf.Clamp01(t);
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
	}
	public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
	public static Color operator -(Color a, Color b) { return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
	public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
	public static bool operator !=(Color a, Color b) { return !(a == b); }
	public override bool Equals(object o) { return o is Color && this == (Color)o; }
	public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
	public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
}

public struct Bounds {
	public Vector3 center, size;
	public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	public Vector3 extents { get { return size * 0.5f; } }
	public Vector3 min { get { return center - extents; } }
	public Vector3 max { get { return center + extents; } }
	public bool Intersects(Bounds o) {
		return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
	}
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	public Vector3 GetPoint(float d) { return origin + direction * d; }
}

public struct LayerMask {
	public int value;
	public static implicit operator int(LayerMask m) { return m.value; }
	public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	/// <summary>Layers by name: the engine's built-in ones, then those the host names.</summary>
	public static readonly string[] layerNames = new string[32];
	static LayerMask() { layerNames[0] = "Default"; layerNames[1] = "TransparentFX"; layerNames[2] = "Ignore Raycast"; layerNames[4] = "Water"; layerNames[5] = "UI"; }
	public static int NameToLayer(string name) { return Array.IndexOf(layerNames, name); }
}

public static class Mathf {
	public const float PI = (float)Math.PI;
	public const float Deg2Rad = PI / 180f;
	public const float Rad2Deg = 180f / PI;
	public const float Infinity = float.PositiveInfinity;
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Acos(float f) { return (float)Math.Acos(f); }
	public static float Asin(float f) { return (float)Math.Asin(f); }
	public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	public static float Abs(float f) { return Math.Abs(f); }
	public static int Abs(int f) { return Math.Abs(f); }
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static float Max(float a, float b) { return a > b ? a : b; }
	public static float Floor(float f) { return (float)Math.Floor(f); }
	public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
	public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
	public static float Clamp01(float v) { return Clamp(v, 0, 1); }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0, length); }
	public static float PingPong(float t, float length) { t = Repeat(t, length * 2); return length - Abs(t - length); }
	public static float DeltaAngle(float a, float b) { float d = Repeat(b - a, 360); return d > 180 ? d - 360 : d; }
	public static float LerpAngle(float a, float b, float t) { return a + DeltaAngle(a, b) * Clamp01(t); }
	public static float SmoothStep(float from, float to, float t) {
		t = Clamp01(t);
		t = -2 * t * t * t + 3 * t * t;
		return to * t + from * (1 - t);
	}
	public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime) {
		return SmoothDamp(current, target, ref velocity, smoothTime, Infinity, Time.deltaTime);
	}
	public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime, float maxSpeed, float deltaTime) {
		smoothTime = Max(0.0001f, smoothTime);
		float omega = 2 / smoothTime, x = omega * deltaTime;
		float exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
		float change = Clamp(current - target, -maxSpeed * smoothTime, maxSpeed * smoothTime);
		float temp = (velocity + omega * change) * deltaTime;
		velocity = (velocity - omega * temp) * exp;
		float result = current - change + (change + temp) * exp;
		if (target - current > 0 == result > target) { result = target; velocity = 0; }
		return result;
	}
}

/// <summary>The engine's random numbers; seeded by the host.</summary>
public static class Random {
	/// <summary>
	/// Seeded with 1 at start, so every run gives the same numbers until the host sets seed, unlike
	/// the engine, which picks a different seed at each launch.
	/// </summary>
	static System.Random rng = new System.Random(1);
	public static int seed { set { rng = new System.Random(value); } }
	/// <summary>
	/// NextDouble stays below 1, so max itself is never returned, while the engine's float Range
	/// can return max.
	/// </summary>
	public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
}
}
