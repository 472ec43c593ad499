/*
 * Downloads a remote image once per url and sets the resulting sprite on each Image or
 * SpriteRenderer that asked for that url. Each constructor adds its instance to a shared per-url
 * waiting list in MyTools. Only the first requester for a url starts a download coroutine on
 * CoroutineComp.Instance. On success the sprite is cached in MyTools.Dic_GamerHead, every waiter's
 * GenerateHead is called, and the list is removed. Image requests and SpriteRenderer requests are
 * kept in separate waiting maps but share the sprite cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RaldeNix.Extensions;
/// <summary>
/// 加载远程图片参数
/// </summary>
public class LoadHeadData
{
    private SpriteRenderer headSprRenderer;
    private Image HeadImg;
    /// <summary>
    /// Retries this instance has already made; a retry happens only while it is below
    /// GlobalConfig.LoadTimeLimit.
    /// </summary>
    int loadHeadNm;
    string Url;
    /// <summary>
    /// 1 means HeadImg is the target; any other value means headSprRenderer is. GenerateHead
    /// branches on this.
    /// </summary>
    int Type;
    /// <summary>
    /// When false, the first timeout or error gives up instead of retrying.
    /// </summary>
    bool IsAgain;
    /// <summary>
    /// This instance's own download, so a retry stops only its own url's earlier attempt.
    /// </summary>
    Coroutine LoadUrlCoroutine;
    float downTimeOut = 20;//下载超时时间（秒）

    public LoadHeadData(Image img, string url,bool isAgain)
    {
        IsAgain = isAgain;
        HeadImg = img;
        Url = url;
        Type = 1;
        if (MyTools.Dic_loadHead == null)
        {
            MyTools.Dic_loadHead = new Dictionary<string, List<LoadHeadData>>();
        }
        // A pending list means a download for this url is already running and will serve this
        // instance too. LoadUrlCoroutine then stays null for this instance.
        if (MyTools.Dic_loadHead.TryGetValue(url, out List<LoadHeadData> dataList))
        {
            dataList.Add(this);
        }
        else
        {
            List<LoadHeadData> dataLists = new List<LoadHeadData>();
            dataLists.Add(this);
            MyTools.Dic_loadHead.Add(url, dataLists);
            // Only the instance that created the list owns the download, its retries and the final
            // cleanup.
            LoadUrlCoroutine = CoroutineComp.Instance.StartCoroutine(FnCurLoadHeadImg(Url, 80));
        }
    }
    /// <summary>
    /// Same registration as the Image constructor, but it uses Dic_loadSpriteRenderer, and isAgain
    /// defaults to true here.
    /// </summary>
    public LoadHeadData(SpriteRenderer img, string url, bool isAgain = true)
    {
        IsAgain = isAgain;
        headSprRenderer = img;
        Url = url;
        Type = 2;
        if (MyTools.Dic_loadSpriteRenderer == null)
        {
            MyTools.Dic_loadSpriteRenderer = new Dictionary<string, List<LoadHeadData>>();
        }
        if (MyTools.Dic_loadSpriteRenderer.TryGetValue(url, out List<LoadHeadData> dataList))
        {
            dataList.Add(this);
        }
        else
        {
            List<LoadHeadData> dataLists = new List<LoadHeadData>();
            dataLists.Add(this);
            MyTools.Dic_loadSpriteRenderer.Add(url, dataLists);
            LoadUrlCoroutine = CoroutineComp.Instance.StartCoroutine(FnCurloadSpriteRenderer(Url, 80));
        }
    }

    /// <summary>
    /// Reads the sprite from the shared cache; if the url is missing or its sprite is null, the
    /// target is left unchanged.
    /// </summary>
    void GenerateHead()
    {
        if (Type == 1)
        {
            if (HeadImg != null)
            {
                if (MyTools.Dic_GamerHead.TryGetValue(Url, out Sprite sprite))
                {
                    if (sprite != null)
                    {
                        HeadImg.sprite = sprite;

                    }
                }
            }
        }
        else
        {
            if (headSprRenderer != null)
            {
                if (MyTools.Dic_GamerHead.TryGetValue(Url, out Sprite sprite))
                {
                    if (sprite != null)
                    {
                        headSprRenderer.sprite = sprite;
                        float width = 100;
                        if (headSprRenderer.sprite != null)
                        {
                            width = headSprRenderer.sprite.texture.width;
                        }
                        // Scales the renderer so its size is tied to the texture width, for
                        // example a 400-pixel texture gives 0.5 and a 100-pixel one gives 2.
                        float scale = 200 / width;
                        headSprRenderer.SetLocalScale(scale);
                    }

                }
            }
        }
    }
    IEnumerator FnCurLoadHeadImg(string url, int size = 80)
    {
        WWW www = new WWW(url);
        float timeout = Time.time;
        // Polls once per frame so the elapsed time can be checked against downTimeOut.
        while (www != null && !www.isDone)
        {
            // With downTimeOut 20, a download started at Time.time 5 is abandoned once Time.time
            // reaches 25.
            if (Time.time - timeout >= downTimeOut)
            {
                www.Dispose();
                // A retry keeps the waiting list so its waiters are still served. Giving up
                // removes the list, so those waiters never get a sprite, and a later request
                // starts a fresh download.
                if (loadHeadNm < GlobalConfig.LoadTimeLimit && IsAgain == true)
                {
                    loadHeadNm++;
                    AgainCurLoadHeadImg();
                }
                else
                {
                    MyTools.Dic_loadHead.Remove(url);
                }
                yield break;
            }
            yield return null;
        }
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("加载URL图片" + url + " 失败：" + www.error);
            if (loadHeadNm < GlobalConfig.LoadTimeLimit && IsAgain == true)
            {
                www.Dispose();
                loadHeadNm++;
                AgainCurLoadHeadImg();
            }
            else
            {
                www.Dispose();
                MyTools.Dic_loadHead.Remove(url);
            }
        }
        else
        {
            if (www.isDone)
            {
                // The texture is built at size×size, but the Rect below reads its width and height
                // after loading, so the sprite covers whatever size the loaded image left it at.
                Texture2D texture = new Texture2D(size, size);
                www.LoadImageIntoTexture(texture);
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                // The first sprite stored for a url is kept; a later download of it is destroyed.
                if (!MyTools.Dic_GamerHead.ContainsKey(url))
                {
                    MyTools.Dic_GamerHead.Add(url, sprite);
                }
                else
                {
                    Object.Destroy(sprite);
                    Object.Destroy(texture);
                }
                // Fills every waiter, this one included, then drops the list, so the next request
                // for this url starts a new download unless it is served elsewhere from the cache.
                creatoHead(url);
                www.Dispose();
            }
        }
    }
    /// <summary>
    /// Same download, timeout and retry flow as FnCurLoadHeadImg, but it works against
    /// Dic_loadSpriteRenderer and finishes through creatoRendererrHead.
    /// </summary>
    IEnumerator FnCurloadSpriteRenderer(string url, int size = 80)
    {

        WWW www = new WWW(url);
        float timeout = Time.time;
        while (www != null && !www.isDone)
        {
            if (Time.time - timeout >= downTimeOut)
            {
                www.Dispose();
                if (loadHeadNm < GlobalConfig.LoadTimeLimit && IsAgain == true)
                {
                    loadHeadNm++;
                    AgainCurloadSpriteRenderer();
                }
                else
                {
                    MyTools.Dic_loadSpriteRenderer.Remove(url);
                }
                yield break;
            }
            yield return null;
        }
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("加载URL图片失败：" + www.error);
            if (loadHeadNm < GlobalConfig.LoadTimeLimit && IsAgain == true)
            {
                www.Dispose();
                loadHeadNm++;
                AgainCurloadSpriteRenderer();
            }
            else
            {
                www.Dispose();
                MyTools.Dic_loadSpriteRenderer.Remove(url);
            }
        }
        else
        {
            if (www.isDone)
            {
                Texture2D texture = new Texture2D(size, size);
                www.LoadImageIntoTexture(texture);
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                if (!MyTools.Dic_GamerHead.ContainsKey(url))
                {
                    MyTools.Dic_GamerHead.Add(url, sprite);
                }
                else
                {
                    Object.Destroy(sprite);
                    Object.Destroy(texture);
                }
                creatoRendererrHead(url);
                www.Dispose();
            }

        }
    }

    /// <summary>
    /// Stops this instance's tracked coroutine before starting a new attempt, so each instance
    /// keeps only one tracked download at a time.
    /// </summary>
    void AgainCurLoadHeadImg()
    {
        if (LoadUrlCoroutine != null)
        {
            CoroutineComp.Instance.StopCoroutine(LoadUrlCoroutine);
            LoadUrlCoroutine = null;

        }
        LoadUrlCoroutine = CoroutineComp.Instance.StartCoroutine(FnCurLoadHeadImg(Url, 80));
    }
    void AgainCurloadSpriteRenderer()
    {
        if (LoadUrlCoroutine != null)
        {
            CoroutineComp.Instance.StopCoroutine(LoadUrlCoroutine);
            LoadUrlCoroutine = null;

        }
        LoadUrlCoroutine = CoroutineComp.Instance.StartCoroutine(FnCurloadSpriteRenderer(Url, 80));
    }
    /// <summary>
    /// Called only by the instance that owns the download; the other waiters are reached through
    /// the list.
    /// </summary>
    void creatoRendererrHead(string url)
    {
        if (MyTools.Dic_loadSpriteRenderer.TryGetValue(url, out List<LoadHeadData> dataList))
        {
            foreach (var item in dataList)
            {
                item.GenerateHead();
            }
        }
        MyTools.Dic_loadSpriteRenderer.Remove(url);
    }
    void creatoHead(string url)
    {
        if (MyTools.Dic_loadHead.TryGetValue(url, out List<LoadHeadData> dataList))
        {
            foreach (var item in dataList)
            {
                item.GenerateHead();
            }
        }
        MyTools.Dic_loadHead.Remove(url);
    }
}
