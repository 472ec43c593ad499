using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PK 主播列表：按座位排列房间内的主播（头像 + 昵称）
/// Each entry is a copy of ItemTemplate, which holds "ImageHead" (UserAvatar) and "Name" (Text)
/// like the author pop-up. Entries are reused on Refresh; surplus ones are destroyed.
/// </summary>
public class CmpAuthorList : MonoBehaviour
{
    /// <summary>
    /// 主播项模板（场景内隐藏的节点）
    /// </summary>
    public GameObject ItemTemplate;
    /// <summary>
    /// 项的父节点
    /// </summary>
    public Transform ItemParent;
    /// <summary>
    /// 相邻两项的间距
    /// </summary>
    public Vector3 ItemSpace = new Vector3(0, -110, 0);

    private List<GameObject> Items = new List<GameObject>();

    private void Awake()
    {
        ItemTemplate.SetActive(false);
    }

    public void Init(List<Author> authors)
    {
        Refresh(authors);
    }

    public void Refresh(List<Author> authors)
    {
        // 按座位排列，座位相同时保持原顺序
        List<Author> sorted = authors == null ? new List<Author>() : authors.Where(a => a != null).OrderBy(a => a.Seat).ToList();

        for (int i = 0; i < sorted.Count; i++)
        {
            GameObject item;
            if (i < Items.Count)
            {
                item = Items[i];
            }
            else
            {
                item = Instantiate(ItemTemplate, ItemParent);
                item.name = "Author" + i;
                Items.Add(item);
            }
            item.SetActive(true);
            item.transform.localPosition = ItemTemplate.transform.localPosition + ItemSpace * i;
            Author author = sorted[i];
            item.transform.Find("ImageHead").GetComponent<UserAvatar>().Init(author.AuthorId, author.Nickname, author.Avatar);
            item.transform.Find("Name").GetComponent<Text>().text = author.Nickname;
        }
        for (int i = Items.Count - 1; i >= sorted.Count; i--)
        {
            Destroy(Items[i]);
            Items.RemoveAt(i);
        }
    }
}
