// Replaces the iTween plugin, written from its callers in src/: Hash, RotateBy and ShakePosition,
// each run by an iTween behaviour on the moved object inside the stand-in's frame loop.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }

	Vector3 turn, shake, origin;
	float turnTime, left;
	bool loop;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>Turns by "x", "y" and "z" fractions of a full turn over "time" seconds, linearly, again and again with looptype loop.</summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.turn = new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z")) * 360;
		tween.turnTime = tween.left = args.ContainsKey("time") ? Get(args, "time") : 1;
		tween.loop = args["looptype"] is LoopType.loop;
	}

	/// <summary>Moves to random offsets up to amount for time seconds, then back where it was; a new shake goes on from there.</summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		if (tween.left <= 0) tween.origin = target.transform.position;
		tween.shake = amount;
		tween.left = time;
	}

	static float Get(Hashtable args, string key) => System.Convert.ToSingle(args[key] ?? 0);

	void Update()
	{
		if (left <= 0) return;
		float step = System.Math.Min(Time.deltaTime, left);
		left -= Time.deltaTime;
		if (turnTime > 0)
		{
			transform.Rotate(turn * (step / turnTime));
			if (left <= 0 && loop) left += turnTime;
		}
		else
		{
			transform.position = left > 0 ? origin + new Vector3(Shake(shake.x), Shake(shake.y), Shake(shake.z)) : origin;
		}
	}

	static float Shake(float amount) => Random.Range(-amount, amount);
}
