/*
 * Queues entrance effects for joining users and plays them one at a time. OnUserJoin asks the
 * server via rs_user_detail and enqueues a user whose effect id and rank qualify. Update counts
 * down the running clip's duration, then destroys the old DaLaoPlayer instance and spawns one for
 * the next entry. Awake builds two rank-range tables, current and last, that map a rank to a clip
 * name and duration.
 */
using System;
using System.Collections.Generic;
using RaldeNix;
using RaldeNix.Extensions;
using LitJson;
using UnityEngine;

public class DaLaoPlayerMgr : MonoBehaviour
{
	/// <summary>
	/// One pending entrance; IsLast picks the last-rank table and variant.
	/// </summary>
	private struct DaLaoInfo
	{
		public UserInfoBase userInfo;

		public int RankIndex;

		public bool IsLast;
	}

	public GameObject DaLaoPlayerPrefab;

	private DaLaoVideoCfg[] cfgList;

	private DaLaoVideoCfg[] cfgLastJiJia;

	/// <summary>
	/// Seconds left for the current clip; the next entry starts only once this reaches zero or
	/// below.
	/// </summary>
	private float remainTime;

	private GameObject VideoNode;

	/// <summary>
	/// Entries play in arrival order.
	/// </summary>
	private Queue<DaLaoInfo> DaLaoQueue = new Queue<DaLaoInfo>();

	private void Awake()
	{
		// Last-rank table covering ranks 1–100 in five inclusive ranges; the top range runs 7.5 s
		// and the others 7 s.
		cfgLastJiJia = new DaLaoVideoCfg[5]
		{
			new DaLaoVideoCfg
			{
				start = 1,
				end = 3,
				pathName = "1-3",
				duration = 7.5f,
				posY = 0f
			},
			new DaLaoVideoCfg
			{
				start = 4,
				end = 10,
				pathName = "4-10",
				duration = 7f,
				posY = 0f
			},
			new DaLaoVideoCfg
			{
				start = 11,
				end = 20,
				pathName = "11-20",
				duration = 7f,
				posY = 0f
			},
			new DaLaoVideoCfg
			{
				start = 21,
				end = 50,
				pathName = "21-50",
				duration = 7f,
				posY = 0f
			},
			new DaLaoVideoCfg
			{
				start = 51,
				end = 100,
				pathName = "51-100",
				duration = 7f,
				posY = 0f
			}
		};
		// Current-rank table covering 1–100 in six inclusive ranges, all 5 s long.
		cfgList = new DaLaoVideoCfg[6]
		{
			new DaLaoVideoCfg
			{
				start = 1,
				end = 1,
				pathName = "1-1",
				duration = 5f,
				posY = 0f
			},
			new DaLaoVideoCfg
			{
				start = 2,
				end = 3,
				pathName = "2-3",
				duration = 5f,
				posY = 0f
			},
			new DaLaoVideoCfg
			{
				start = 4,
				end = 10,
				pathName = "4-10",
				duration = 5f,
				posY = 0f
			},
			new DaLaoVideoCfg
			{
				start = 11,
				end = 20,
				pathName = "11-20",
				duration = 5f,
				posY = 0f
			},
			new DaLaoVideoCfg
			{
				start = 21,
				end = 50,
				pathName = "21-50",
				duration = 5f,
				posY = 0f
			},
			new DaLaoVideoCfg
			{
				start = 51,
				end = 100,
				pathName = "51-100",
				duration = 5f,
				posY = 0f
			}
		};
	}

	private void Update()
	{
		// Test keys are read every frame, even while a clip is counting down.
		TestKeyCode();
		if (remainTime > 0f)
		{
			remainTime -= Time.deltaTime;
			return;
		}
		// Unity treats a destroyed object as false here, so each node is destroyed once, on the
		// first frame after its countdown ends.
		if (VideoNode)
		{
			UnityEngine.Object.Destroy(VideoNode);
		}
		if (DaLaoQueue.Count > 0)
		{
			DaLaoInfo daLaoInfo = DaLaoQueue.Dequeue();
			// Rank 15 that is not last maps to "11-20" in cfgList.
			DaLaoVideoCfg cfg = ((!daLaoInfo.IsLast) ? GetCfgByIndex(daLaoInfo.RankIndex) : GetCfgByIndexLast(daLaoInfo.RankIndex));
			// The next queued entry waits this long.
			remainTime = cfg.duration;
			VideoNode = UnityEngine.Object.Instantiate(DaLaoPlayerPrefab);
			VideoNode.transform.SetParent(base.transform);
			VideoNode.transform.ResetAll();
			VideoNode.transform.SetLocalPosition(0f, cfg.posY, 0f);
			VideoNode.GetComponent<DaLaoPlayer>().Play(cfg, daLaoInfo.userInfo, daLaoInfo.RankIndex, daLaoInfo.IsLast);
		}
	}

	private DaLaoVideoCfg GetCfgByIndex(int index)
	{
		// Linear search with inclusive bounds. Ranks enqueued by OnUserJoin lie in 1–100, which
		// both tables cover in full.
		for (int i = 0; i < cfgList.Length; i++)
		{
			if (cfgList[i].start <= index && cfgList[i].end >= index)
			{
				return cfgList[i];
			}
		}
		return default(DaLaoVideoCfg);
	}

	private DaLaoVideoCfg GetCfgByIndexLast(int index)
	{
		for (int i = 0; i < cfgLastJiJia.Length; i++)
		{
			if (cfgLastJiJia[i].start <= index && cfgLastJiJia[i].end >= index)
			{
				return cfgLastJiJia[i];
			}
		}
		return default(DaLaoVideoCfg);
	}

	public void OnGameEnd()
	{
		// Drops pending entries only; a clip already playing keeps running until its countdown
		// ends.
		DaLaoQueue.Clear();
	}

	public void OnUserJoin(UserInfoBase userInfo, bool inMiddle)
	{
		if (!GlobalConfig.DaLaoVideoShow)
		{
			return;
		}
		// Users joining mid-game get no entrance.
		if (inMiddle)
		{
			return;
		}
		JsonData jsonData = new JsonData();
		jsonData.SetJsonType(JsonType.Object);
		jsonData["UserId"] = userInfo.userId;
		// Kept so the asynchronous reply can be checked against the user it was requested for.
		UserInfoBase userInfoCache = userInfo;

		WebSocketService.SendCToSMsg("rs_user_detail", jsonData, delegate(object data)
		{
			JsonData detail = (JsonData)data;
			string userId = detail.GetString("UserId");
			// A reply for a different user is logged and dropped.
			if (userId != userInfoCache.userId)
			{
				Debug.LogError("error userId:" + userId + "," + userInfoCache.userId);
			}
			else
			{
				int scoreRank = detail.GetInt("ScoreRank");
				int lastScoreRank = detail.GetInt("LastScoreRank");
				int enterEffectId = detail.GetInt("EnterEffectId");
				// Effect id 1001 queues by current rank and 1002 by last rank, each only for ranks
				// 1–100. For example, id 1002 with last rank 30 queues IsLast true, which uses the
				// "21-50" clip for 7 s.
				if (enterEffectId == 1001 && scoreRank > 0 && scoreRank <= 100)
				{
					DaLaoQueue.Enqueue(new DaLaoInfo
					{
						userInfo = userInfoCache,
						RankIndex = scoreRank,
						IsLast = false
					});
				}
				else if (enterEffectId == 1002 && lastScoreRank > 0 && lastScoreRank <= 100)
				{
					DaLaoQueue.Enqueue(new DaLaoInfo
					{
						userInfo = userInfoCache,
						RankIndex = lastScoreRank,
						IsLast = true
					});
				}
			}
		}, null);
	}

	private void TestKeyCode()
	{
		// Keys 1–6 enqueue sample users with ranks 1, 2, 4, 11, 21 and 51, but only when
		// GlobalConfig.SupportKeyCode is on.
		if (!GlobalConfig.SupportKeyCode)
		{
			return;
		}
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			DaLaoQueue.Enqueue(new DaLaoInfo
			{
				userInfo = new UserInfoBase
				{
					nickname = "叫我第1名",
					avatarUrl = "http://avatar.example/head/sample1.jpg"
				},
				RankIndex = 1,
				IsLast = false
			});
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			DaLaoQueue.Enqueue(new DaLaoInfo
			{
				userInfo = new UserInfoBase
				{
					nickname = "叫我第2名",
					avatarUrl = "http://avatar.example/head/sample1.jpg"
				},
				RankIndex = 2,
				IsLast = false
			});
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			DaLaoQueue.Enqueue(new DaLaoInfo
			{
				userInfo = new UserInfoBase
				{
					nickname = "叫我第4名",
					avatarUrl = "http://avatar.example/head/sample2.jpg"
				},
				RankIndex = 4,
				IsLast = false
			});
		}
		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			DaLaoQueue.Enqueue(new DaLaoInfo
			{
				userInfo = new UserInfoBase
				{
					nickname = "叫我第11名",
					avatarUrl = "https://avatar.example/head/sample3.jpeg"
				},
				RankIndex = 11,
				IsLast = false
			});
		}
		if (Input.GetKeyDown(KeyCode.Alpha5))
		{
			DaLaoQueue.Enqueue(new DaLaoInfo
			{
				userInfo = new UserInfoBase
				{
					nickname = "叫我第21名",
					avatarUrl = "https://avatar.example/head/sample4.jpeg"
				},
				RankIndex = 21,
				IsLast = false
			});
		}
		if (Input.GetKeyDown(KeyCode.Alpha6))
		{
			DaLaoQueue.Enqueue(new DaLaoInfo
			{
				userInfo = new UserInfoBase
				{
					nickname = "叫我第100名",
					avatarUrl = "https://avatar.example/head/sample5.jpeg"
				},
				RankIndex = 51,
				IsLast = false
			});
		}
	}
}
