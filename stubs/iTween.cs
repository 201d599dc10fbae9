// Small working replacement for the iTween tween library: Hash and MoveBy, moving linearly (the game's
// ease types are not modelled), then calling oncomplete by name on oncompletetarget.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private float x, time, delay, elapsed, moved;
	private string oncomplete;
	private GameObject oncompletetarget;
	private bool done;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.x = Convert.ToSingle(args["x"]);
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float progress = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
		transform.position += new Vector3(x * progress - moved, 0, 0);
		moved = x * progress;
		if (progress < 1) return;
		done = true;
		if (oncomplete != null) oncompletetarget.SendMessage(oncomplete);
	}
}
