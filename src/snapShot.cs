using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One recorded moment of a car: pose, velocities, motor figures, score and gear. Recorder keeps
/// them for replays (saved by REPLAYS as XML through ReplayXML, so the figures are public
/// fields), and multiplayer sends them to the opponent as JSON.
/// </summary>
[Serializable]
public class snapShot
{
	// Position.
	public float px;
	public float py;
	public float pz;

	// Rotation.
	public float rx;
	public float ry;
	public float rz;
	public float rw = 1f;

	// Velocity.
	public float vx;
	public float vy;
	public float vz;

	// Angular velocity.
	public float avx;
	public float avy;
	public float avz;

	public float motorSpeed;
	public float carSpeed;
	public float slideSpeed;
	public float steer;
	public long score;
	public int gear;

	public Vector3 pos() { return new Vector3(px, py, pz); }
	public void pos(Vector3 v) { px = v.x; py = v.y; pz = v.z; }

	public Quaternion rot() { return new Quaternion(rx, ry, rz, rw); }
	public void rot(Quaternion q) { rx = q.x; ry = q.y; rz = q.z; rw = q.w; }

	public Vector3 vel() { return new Vector3(vx, vy, vz); }
	public void vel(Vector3 v) { vx = v.x; vy = v.y; vz = v.z; }

	public Vector3 avel() { return new Vector3(avx, avy, avz); }
	public void avel(Vector3 v) { avx = v.x; avy = v.y; avz = v.z; }

	/// <summary>
	/// The snapshot as a table for MiniJsonExtensions.toJson. "timestamp" is the network time
	/// (ms, as a string) it was made at.
	/// </summary>
	public Hashtable SerializedJSON()
	{
		Hashtable ht = new Hashtable();

		double timeStamp = TimeManager.Instance != null ? TimeManager.Instance.NetworkTime : Time.realtimeSinceStartup * 1000.0;
		ht.Add("timestamp", timeStamp.ToString("0"));

		ht.Add("px", px);
		ht.Add("py", py);
		ht.Add("pz", pz);
		ht.Add("rx", rx);
		ht.Add("ry", ry);
		ht.Add("rz", rz);
		ht.Add("rw", rw);
		ht.Add("vx", vx);
		ht.Add("vy", vy);
		ht.Add("vz", vz);
		ht.Add("avx", avx);
		ht.Add("avy", avy);
		ht.Add("avz", avz);
		ht.Add("motorSpeed", motorSpeed);
		ht.Add("carSpeed", carSpeed);
		ht.Add("slideSpeed", slideSpeed);
		ht.Add("steer", steer);
		ht.Add("score", score);
		ht.Add("gear", gear);

		return ht;
	}

	/// <summary>
	/// Fills this snapshot from a JSON text made by SerializedJSON and returns the parsed table.
	/// Missing figures keep their value.
	/// </summary>
	public Hashtable DeserializedJSON(string json)
	{
		Hashtable ht = MiniJsonExtensions.hashtableFromJson(json);

		if (ht == null)
		{
			throw new FormatException("snapShot: not a JSON object");
		}

		px = GetFloat(ht, "px", px);
		py = GetFloat(ht, "py", py);
		pz = GetFloat(ht, "pz", pz);
		rx = GetFloat(ht, "rx", rx);
		ry = GetFloat(ht, "ry", ry);
		rz = GetFloat(ht, "rz", rz);
		rw = GetFloat(ht, "rw", rw);
		vx = GetFloat(ht, "vx", vx);
		vy = GetFloat(ht, "vy", vy);
		vz = GetFloat(ht, "vz", vz);
		avx = GetFloat(ht, "avx", avx);
		avy = GetFloat(ht, "avy", avy);
		avz = GetFloat(ht, "avz", avz);
		motorSpeed = GetFloat(ht, "motorSpeed", motorSpeed);
		carSpeed = GetFloat(ht, "carSpeed", carSpeed);
		slideSpeed = GetFloat(ht, "slideSpeed", slideSpeed);
		steer = GetFloat(ht, "steer", steer);

		if (ht["score"] != null)
		{
			score = Convert.ToInt64(ht["score"]);
		}

		if (ht["gear"] != null)
		{
			gear = Convert.ToInt32(ht["gear"]);
		}

		return ht;
	}

	private static float GetFloat(Hashtable ht, string key, float current)
	{
		if (ht[key] == null)
		{
			return current;
		}
		return Convert.ToSingle(ht[key]);
	}
}
