/*
 * Plays videos found under Media/Video one after another on a timer, on the TikTok channel only,
 * and keeps running across scene loads. Each tick honours the auto-play setting, picks the next
 * path round-robin, applies a capped transparency and calls Prepare. Playback starts in the
 * prepareCompleted handler. The component registers itself in GlobalConfig so other code can
 * change the interval and transparency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
public class CmpVideoAutoPlayer : MonoBehaviour
{
	public VideoPlayer AutoVideoPlayer;

	private List<string> AutoPaths;

	private int PathIndex;

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		AutoPaths = MyTools.GetVideoPaths("Media/Video");
		AutoVideoPlayer.gameObject.SetActive(value: false);
		AutoVideoPlayer.prepareCompleted += OnVideoPrepared;
		if (BuildData.Enum_Channel == Channel.TikTok)
		{
			int gap = PlayerPrefs.GetInt(SaveKeyEnum.SetGap, 10);
			// The first call runs at once and then repeats every gap seconds, 10 by default.
			InvokeRepeating("PlayVideo", 0f, gap);
		}
		GlobalConfig.cmpVideoAutoPlayer = this;
	}

	private void PlayVideo()
	{
		// Auto-play counts as on when the setting is unset (default 1); any other value hides the
		// player.
		if (PlayerPrefs.GetInt(SaveKeyEnum.SetAutoPlayVideo, 1) != 1)
		{
			AutoVideoPlayer.gameObject.SetActive(value: false);
			return;
		}
		if (AutoPaths.Count <= 0)
		{
			return;
		}
		AutoVideoPlayer.gameObject.SetActive(value: true);
		string url = AutoPaths[PathIndex];
		// Round-robin: with three paths the order is 0, 1, 2, 0.
		PathIndex = (PathIndex + 1) % AutoPaths.Count;
		float alpha = PlayerPrefs.GetFloat(SaveKeyEnum.SetTrans, 0.5f);
		// Caps the saved alpha at GlobalConfig.VideoBgMaxTransparent.
		alpha = Mathf.Min(GlobalConfig.VideoBgMaxTransparent, alpha);
		AutoVideoPlayer.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, alpha);
		AutoVideoPlayer.url = url;
		AutoVideoPlayer.Prepare();
	}

	private void OnVideoPrepared(VideoPlayer source)
	{
		AutoVideoPlayer.Play();
	}

	public void OnIntervalChange(int v)
	{
		if (BuildData.Enum_Channel == Channel.TikTok)
		{
			// CancelInvoke stops every pending invoke on this component, and the timer restarts at
			// once with the new interval v.
			CancelInvoke();
			InvokeRepeating("PlayVideo", 0f, v);
		}
	}

	public void OnTransparentChange(float v)
	{
		// Unlike PlayVideo, v is applied here without the cap; the next PlayVideo reapplies the
		// capped saved value.
		AutoVideoPlayer.GetComponent<RawImage>().color = new Color(1f, 1f, 1f, v);
	}
}
