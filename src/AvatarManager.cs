/*
 * Builds a row of overlapping UI avatar images under a container, one per entry in the paired URL
 * and ID arrays. Start launches a coroutine that creates an Image for each index, waits for its
 * texture, stores the entry in the avatars list, and re-lays out the row. SetAvatarPositions
 * derives every x from list order, so MoveAvatarToFront reorders the list and lays out again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class AvatarManager : MonoBehaviour
{
    public Transform avatarContainer; // 用于存放头像的父容器
    public float overlapRatio = 0.5f; // 头像重叠比率

    // 用户头像URL
    private string[] userUrls = {
        "https://avatars.example/avatar/user_1.jpeg",
        "https://avatars.example/avatar/user_2.jpeg",
        "https://avatars.example/avatar/user_3.jpeg",
        "https://avatars.example/avatar/user_4.jpeg",
        "https://avatars.example/avatar/user_5.jpeg",
        "https://avatars.example/avatar/user_6.jpeg",
        "https://avatars.example/avatar/user_7.jpeg",
        "https://avatars.example/avatar/user_8.jpeg",
        "https://avatars.example/avatar/user_9.jpeg",
        "https://avatars.example/avatar/user_10.jpeg"
    };

    // 模拟的用户ID
    private string[] userIds = {
        "UserId_1",
        "UserId_2",
        "UserId_3",
        "UserId_4",
        "UserId_5",
        "UserId_6",
        "UserId_7",
        "UserId_8",
        "UserId_9",
        "UserId_10"
    };

    // 存储已加载的头像对象
    private List<AvatarInfo> avatars = new List<AvatarInfo>();

    void Start()
    {
        StartCoroutine(LoadAvatars());
    }

    /// <summary>
    /// Each iteration yields on its own request, so downloads run one after another and the row
    /// grows one avatar at a time. userIds is indexed by this loop, so it needs at least as many
    /// entries as userUrls.
    /// </summary>
    IEnumerator LoadAvatars()
    {
        for (int i = 0; i < userUrls.Length; i++)
        {
            string userId = userIds[i];
            string avatarUrl = userUrls[i];

            // 创建一个Image对象用于显示头像
            GameObject avatarObj = new GameObject("Avatar_" + userId);
            avatarObj.transform.SetParent(avatarContainer);
            Image avatarImage = avatarObj.AddComponent<Image>();
            avatarImage.sprite = null; // 初始设置为空

            // Adding an Image turns the new object's Transform into a RectTransform, which is why
            // this lookup finds one.
            RectTransform avatarRectTransform = avatarObj.GetComponent<RectTransform>();

            // 设置Image对象属性
            avatarImage.preserveAspect = true;
            avatarImage.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            avatarImage.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            avatarImage.rectTransform.sizeDelta = new Vector2(100, 100);

            // 设置默认材质
            avatarImage.material = new Material(Shader.Find("UI/Default"));

            // 加载头像图像
            UnityWebRequest request = UnityWebRequestTexture.GetTexture(avatarUrl);
            yield return request.SendWebRequest();

            // On failure the Image keeps its null sprite but is still stored and positioned, so
            // its slot stays in the row.
            if (request.result == UnityWebRequest.Result.Success)
            {
                Texture2D texture = DownloadHandlerTexture.GetContent(request);
                Sprite avatarSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                avatarImage.sprite = avatarSprite;
            }
            else
            {
                Debug.LogError("Failed to load avatar image: " + request.error);
            }
            // The texture is read before Dispose, which releases the request.
            request.Dispose();

            // 存储头像信息
            AvatarInfo avatarInfo = new AvatarInfo
            {
                userId = userId,
                avatarImage = avatarImage,
                avatarRectTransform = avatarRectTransform
            };
            avatars.Add(avatarInfo);

            // 设置头像位置
            SetAvatarPositions();
        }
    }

    void SetAvatarPositions()
    {
        // Example: 10 avatars with overlapRatio 0.5 give startX = -225, so x runs -225 to 225 in
        // steps of 50 and the row is centred. The step is overlapRatio * 100, as startX assumes.
        float startX = -((avatars.Count - 1) * overlapRatio) * 50f;

        for (int i = 0; i < avatars.Count; i++)
        {
            // At 0.5, a 50 step on 100-wide images makes each avatar cover half of its neighbour.
            avatars[i].avatarRectTransform.anchoredPosition = new Vector2(startX + i * overlapRatio * 100f, 0);
        }
    }

    /// <summary>
    /// An unknown ID does nothing, and with duplicate IDs only the first match moves. The moved
    /// avatar takes index 0, the leftmost x (startX), and the others each shift one step right.
    /// Only x positions change, not the hierarchy order of the objects.
    /// </summary>
    public void MoveAvatarToFront(string userId)
    {
        AvatarInfo avatarInfo = avatars.Find(a => a.userId == userId);
        if (avatarInfo != null)
        {
            avatars.Remove(avatarInfo);
            avatars.Insert(0, avatarInfo);
            SetAvatarPositions();
        }
    }

    /// <summary>
    /// Ties an ID to its Image and RectTransform, so layout and reordering work on the list alone.
    /// </summary>
    public class AvatarInfo
    {
        public string userId;
        public Image avatarImage;
        public RectTransform avatarRectTransform;
    }
}
