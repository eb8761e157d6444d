/*
 * Stand-in for the iTween tweening library: Hash builds the argument table and AudioTo moves the
 * volume of the object's AudioSource to "volume" over "time" seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	AudioSource source;
	float from;
	float to;
	float time;
	float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void AudioTo(GameObject target, Hashtable args)
	{
		AudioSource source = target.GetComponent<AudioSource>();
		if (source == null) return;
		iTween tween = target.AddComponent<iTween>();
		tween.source = source;
		tween.from = source.volume;
		tween.to = args.ContainsKey("volume") ? Convert.ToSingle(args["volume"]) : source.volume;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float factor = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		if (source != null) source.volume = Mathf.Lerp(from, to, factor);
		if (factor >= 1f) Destroy(this);
	}
}
