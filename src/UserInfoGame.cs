/*
 * One user's record for a round: the camp index plus the score parts that GetScore combines.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoGame
{
    public UserInfoBase userInfo;
    public int campIndex;

    public int dianZhanScore;

    public int contentScore;
    public int addGiftScore;

    public int pkScore;

    /// <summary>
    /// A positive pkScore replaces everything else. Otherwise the score is gift score plus likes
    /// capped at 300 plus content capped at 600. For example, 50 gift, 400 likes and 0 content
    /// gives 350.
    /// </summary>
    public int GetScore()
    {
        if (pkScore > 0)
        {
            return pkScore;
        }
        
        return addGiftScore +
            Mathf.Min(dianZhanScore, 300) +  
            Mathf.Min(contentScore, 600) ;
    }
}
