/*
 * Shows an end-of-battle ranking panel. The Init overloads fill the three podium slots from the
 * first three entries and hand the whole list to a scrolling list. When the auto-start preference
 * is 1, Update counts down to an automatic continue. Continuing re-initializes whichever battle
 * object the Init overload stored, and closing returns to a preparation scene chosen by the saved
 * mode type.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using RaldeNix.Extensions;
using UnityEngine.SceneManagement;
using Localization;

public class CmpRankBattle : MonoBehaviour
{
    public GameObject RankItemPrefab;
    public ScrollRect ScrolRectRank;
    public Text TextContinueBtn;
    public GameObject[] Top3GO;
    public GameObject ReBtn;

    /// <summary>
    /// Seconds left before the automatic continue fires; Update only counts while this is above
    /// zero, so the countdown fires once.
    /// </summary>
    float autoStartRemain = 10f;

    ListScroll RankScroll;

    Battle CmpBattle;
    BattleVertival CmpBattleVertival;
    BattleBase Battle;
    public void OnClose()
    {
        Destroy(gameObject);
        // An unset mode type reads as 2, so the PK preparation scene loads by default.
        int mode_type = PlayerPrefs.GetInt(SaveKeyEnum.SetModeType, 2);
        bool singleMode = mode_type == 1;
        SceneManager.LoadScene(singleMode ? "ParpareScene" : "ParpareScenePK");
    }

    public void OnClickContinue()
    {
        // Destroy takes effect at the end of the frame, so the re-initialization below still runs.
        Destroy(gameObject);
        int autoStart = PlayerPrefs.GetInt(SaveKeyEnum.SetAuto);
        autoStartRemain = 10f;
        // Only the references set by an Init overload are non-null, and the null-conditional calls
        // skip the others.
        this.Battle?.Init(autoStart == 1);
        CmpBattle?.Init(autoStart == 1);
        CmpBattleVertival?.Init(autoStart == 1);
    }

    public void HideReBtn()
    {
        ReBtn.SetActive(false);
    }

    public void Init(JsonData dataList, Battle cmpBattle, BattleVertival cmpBattleVertival)
    {
        CmpBattle = cmpBattle;
        CmpBattleVertival = cmpBattleVertival;
        // With two entries, slots 0 and 1 are filled and slot 2 is hidden.
        for (int i = 0; i < 3; i++)
        {
            if (i < dataList.Count)
            {
                Top3GO[i].GetComponent<CmpTop3>().Init(i, dataList[i]);
            }
            else
            {
                Top3GO[i].SetActive(false);
            }
        }

        RankScroll = new ListScroll(ScrolRectRank.transform);
        RankScroll.ClearListScrollAction();
        // Each row the list builds is bound to the entry at its own index.
        RankScroll.SetTemplate(
            RankItemPrefab,
            (Transform trans, int index) =>
            {
                var item = trans.GetComponent<CmpRankBattleItem>();
                item.Init(dataList[index]);
            }
        );
        RankScroll.SetData(dataList.Count);
    }
    /// <summary>
    /// Same layout as the overload above, but stores a single BattleBase instead of the two
    /// concrete battle types.
    /// </summary>
    public void Init(JsonData dataList, BattleBase battle)
    {
        this.Battle = battle;
        for (int i = 0; i < 3; i++)
        {
            if (i < dataList.Count)
            {
                Top3GO[i].GetComponent<CmpTop3>().Init(i, dataList[i]);
            }
            else
            {
                Top3GO[i].SetActive(false);
            }
        }

        RankScroll = new ListScroll(ScrolRectRank.transform);
        RankScroll.ClearListScrollAction();
        RankScroll.SetTemplate(
            RankItemPrefab,
            (Transform trans, int index) =>
            {
                var item = trans.GetComponent<CmpRankBattleItem>();
                item.Init(dataList[index]);
            }
        );
        RankScroll.SetData(dataList.Count);
    }
    private void Update()
    {
        int autoStart = PlayerPrefs.GetInt(SaveKeyEnum.SetAuto);
        if (autoStartRemain > 0 && autoStart == 1)
        {
            autoStartRemain -= Time.deltaTime;
            // Flooring shows 9 while 9.4 seconds remain.
            int seconds = Mathf.FloorToInt(autoStartRemain);
            TextContinueBtn.text = string.Format("{0} {1}", seconds, LangMng.GetData(Lang.Battle_Key03));
            if (autoStartRemain <= 0f)
            {
                int mode_type = PlayerPrefs.GetInt(SaveKeyEnum.SetModeType, 2);
                bool singleMode = mode_type == 1;
                // Mode 1 starts the next round in place and mode 2 leaves for the PK preparation
                // scene; any other mode leaves the panel open.
                if (singleMode)
                {
                    OnClickContinue();
                }
                else if (mode_type == 2) {
                    OnClose();
                }
              
            }
        }
    }
}
