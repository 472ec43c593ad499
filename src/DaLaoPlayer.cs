/*
 * Plays one ranking entrance: video, Spine animation and audio. Play chooses between the current
 * and last-rank variants, with DouYin always forced to current. It shows the matching Spine
 * object, plays a video from VideoJiJia or Video and loads an audio clip from Resources. The
 * user's head, nickname and rank appear only when the Spine animation fires its "hit" event, which
 * DoEvent handles.
 */
using RenderHeads.Media.AVProVideo;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class DaLaoPlayer : MonoBehaviour
{
	public Text TextNickname;

	public Text TextRankIndex;

	public Text RankText;

	public Image ImageHead;

	public MediaPlayer mediaPlayer;

	public AudioSource audioSource;

	public GameObject NowSpine;

	public GameObject LastSpine;

	public GameObject Tick;

	public GameObject HeadMask;

	private UserInfoBase UserInfo;

	private int RankIndex;

	public void Play(DaLaoVideoCfg cfg, UserInfoBase userInfo, int rankIndex, bool isLast)
	{
		// On DouYin the last-rank variant is never used.
		isLast = ((BuildData.Enum_Channel == Channel.DouYin) ? false : isLast);
		RankText.text = (isLast ? Localization.LangMng.GetData(Localization.Lang.RankData_Key17) : Localization.LangMng.GetData(Localization.Lang.RankData_Key12));
		Tick.SetActive(value: false);
		HeadMask.SetActive(value: false);
		base.gameObject.SetActive(value: true);
		UserInfo = userInfo;
		RankIndex = rankIndex;
		NowSpine.SetActive(!isLast);
		LastSpine.SetActive(isLast);
		NowSpine.GetComponent<SkeletonGraphic>().AnimationState.Event += DoEvent;
		// Subscribes to both skeletons; OnDisable removes both handlers.
		LastSpine.GetComponent<SkeletonGraphic>().AnimationState.Event += DoEvent;
		mediaPlayer.transform.SetLocalPosition(0f, 0f, 0f);
		// For cfg.pathName "4-10" that is not last, the path is "VideoJiJia/4-10.mp4"; the
		// last-rank variant uses "Video/4-10.mp4".
		mediaPlayer.m_VideoPath = ((!isLast) ? ("VideoJiJia/" + cfg.pathName + ".mp4") : ("Video/" + cfg.pathName + ".mp4"));
		mediaPlayer.Rewind(play: true);
		mediaPlayer.Play();
		string path = (isLast ? ("Audio/DaLao/" + cfg.pathName) : ("Audio/DaLaoCar/" + cfg.pathName));
		// DouYin always uses the DaLaoCar audio folder.
		path = ((BuildData.Enum_Channel == Channel.DouYin) ? ("Audio/DaLaoCar/" + cfg.pathName) : path);
		AudioClip audioClip = Resources.Load<AudioClip>(path);
		// Without a clip the entrance plays silently; otherwise volume follows the SetMusic
		// setting, 0.5 by default.
		if (audioClip != null)
		{
			audioSource.volume = PlayerPrefs.GetFloat(SaveKeyEnum.SetMusic, 0.5f);
			audioSource.clip = audioClip;
			audioSource.Play();
		}
	}

	private void DoEvent(TrackEntry trackEntry, Spine.Event e)
	{
		// User details stay unfilled and Tick and HeadMask stay hidden until this event arrives.
		if (e.Data.Name == "hit")
		{
			MyTools.FnLoadHeadImg(ImageHead, UserInfo.avatarUrl, 80);
			TextNickname.text = UserInfo.nickname;
			TextRankIndex.text = $"{RankIndex}";
			Tick.SetActive(value: true);
			HeadMask.SetActive(value: true);
		}
	}

	private void OnDisable()
	{
		NowSpine.GetComponent<SkeletonGraphic>().AnimationState.Event -= DoEvent;
		LastSpine.GetComponent<SkeletonGraphic>().AnimationState.Event -= DoEvent;
	}
}
