/*
 * Stores an integer and displays it in NumText formatted by MyTools.NumToFormatString.
 */
using UnityEngine;
using UnityEngine.UI;
using DragonBones;
public class NumProgress:MonoBehaviour
{
    public Text NumText;

    int CurNum = 0;

    public int GetNum()
    {
        return CurNum;
    }

    public void SetNum(int num)
    {
        CurNum = num;
        NumText.text = MyTools.NumToFormatString(num);
    }
}
