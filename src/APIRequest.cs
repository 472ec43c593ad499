/*
 * Wraps BestHTTP to send JSON API requests and to download files to disk, reporting results
 * through delegates. Send builds a GET or POST request from the static base URL plus module and
 * action, applies the stored timeouts, and OnRequestFinished reduces the outcome to one success
 * flag and one text. DownFile clears or reuses the target file, then DownRequestFinished appends
 * each received block through FnSaveFile while OnDownLoadProgress updates progress and speed. An
 * instance holds only its latest request and callbacks, so a new Send or DownFile replaces those
 * of the previous call.
 */
using System;
using BestHTTP;
using System.IO;
using RaldeNix.Extensions;
using System.Text;
using LitJson;
using Debug = UnityEngine.Debug;
using File = System.IO.File;

public class APIRequest
{
    /// <summary>
    /// Static, so every instance shares it: a non-empty URL passed to Create overwrites it for all
    /// later requests. While it is still empty, the combined path is relative and new Uri throws
    /// UriFormatException.
    /// </summary>
    private static string baseUrl = "";
    public delegate void HTTPRequestCallBack(APIRequest apiRequest, bool isSuccess, string responseText);

    public delegate void HTTPDownProgressCallBack(APIRequest apiRequest, float progress);

    public delegate void HTTPDownCompleteCallBack(APIRequest apiRequest, bool isSuccess, int code, string savePath);

    public HTTPRequest request { get; private set; }
    /// <summary>
    /// Defaults are ten seconds to connect and twenty for the whole request, and both Send and
    /// DownFile apply them.
    /// </summary>
    TimeSpan ConnectTimeout = TimeSpan.FromSeconds(10);
    TimeSpan requestTimeOut = TimeSpan.FromSeconds(20);
    
    #region downs
    private HTTPRequestCallBack requestCallBack;
    private HTTPDownProgressCallBack downProgressCallBack;
    private HTTPDownCompleteCallBack downCompleteCallBack;

    private string downSavePath;
    /// <summary>
    /// Total size in bytes. DownFile sets it to -1, meaning unknown, until a content-length header
    /// or a progress report fills it in.
    /// </summary>
    public int downFileCount { get; private set; }
    /// <summary>
    /// Bytes received so far, as last reported by OnDownLoadProgress. It is also the base for the
    /// next speed reading.
    /// </summary>
    public int downedFileCount { get; private set; }
    public float downProgressValue { get; private set; }
    /// <summary>
    /// Bytes received between the last two progress reports, not a per-second rate.
    /// </summary>
    public float downSpeed { get; private set; }
    #endregion

    /// <summary>
    /// Private, so instances come from Create. A null or empty argument keeps the current shared
    /// base URL.
    /// </summary>
    private APIRequest(string _baseUrl = null)
    {
        if (!string.IsNullOrEmpty(_baseUrl))
        {
            baseUrl = _baseUrl;
        }
    }

    /// <summary>
    /// 创建APIRequest
    /// 注意：本类的静态变量APIBase若为空，需要传入_baseUrl,否则会抛异常
    /// </summary>
    /// <param name="_baseUrl"></param>
    /// <returns></returns>
    public static APIRequest Create(string _baseUrl = null)
    {
        return new APIRequest(_baseUrl);
    }

    /// <summary>
    /// 设置连接超时时间
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public APIRequest SetConnectTimeout(double seconds)
    {
        // Zero or negative values are ignored and the current timeout stays, so the call can still
        // be chained.
        if (seconds <= 0)
        {
            return this;
        }

        ConnectTimeout = TimeSpan.FromSeconds(seconds);
        return this;
    }

    /// <summary>
    /// 设置请求超时时间
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public APIRequest SetTimeOut(double seconds)
    {
        // Same rule as SetConnectTimeout: non-positive seconds leave the request timeout
        // unchanged.
        if (seconds <= 0)
        {
            return this;
        }

        requestTimeOut = TimeSpan.FromSeconds(seconds);
        return this;
    }

    //发送请求
    public APIRequest Send(HTTPMethods method, string module, string action, JsonData reqData,
        HTTPRequestCallBack sendCallBack = null)
    {
        // Stored before the request is built so that both the null branch below and
        // OnRequestFinished can report through it.
        this.requestCallBack = sendCallBack;
        // Only Get and Post build a request. On a fresh instance any other method leaves request
        // null, and the check below reports that as a failure with a fixed text.
        if (method == HTTPMethods.Get)
        {
            SendGetMethod(module, action);
        }
        else if (method == HTTPMethods.Post)
        {
            SendPostMethod(module, action, reqData);
        }

        //request不为空，请求里用到的保存request对象；为空说明创建错误
        if (request == null)
        {
            MyDebug.LogError("【 创建HTTPRequest失败！！！ 】");
            requestCallBack?.Invoke(this, false, "网络错误");
            return this;
        }

        SetRequestHeaders(request);
        request.DisableCache = true;
        request.ConnectTimeout = ConnectTimeout;
        request.Timeout = requestTimeOut;
        request.Send();
        return this;
    }

    //停止发送请求
    public APIRequest Abort()
    {
        // If the request's callback then runs in the Aborted state, OnRequestFinished reports it
        // through its last branch, with the state name as the text.
        if (request != null)
        {
            request.Abort();
        }

        return this;
    }

    //设置请求头
    public void SetRequestHeaders(HTTPRequest _request)
    {
    }

    #region 请求参数设置

    //获取请求所需要的数据
    private byte[] GetReqData(JsonData reqData)
    {
        // The JSON text is encoded as UTF-8 and sent unchanged as the POST body.
        string reqStr = JsonMapper.ToJson(reqData);
        return Encoding.UTF8.GetBytes(reqStr);
    }

    //获取请求路径 module模块 action方法
    private void SendGetMethod(string module, string action)
    {
        Uri uri = new Uri(Path.Combine(baseUrl, module, action));
        request = new BestHTTP.HTTPRequest(uri, HTTPMethods.Get, OnRequestFinished);
    }

    private void SendPostMethod(string module, string action, JsonData reqData)
    {
        Uri uri = new Uri(Path.Combine(baseUrl, module, action));
        request = new BestHTTP.HTTPRequest(uri, HTTPMethods.Post, OnRequestFinished)
        {
            RawData = GetReqData(reqData)
        };
    }

    #endregion

    //收到数据，整概念就是返回resp
    private void OnRequestFinished(HTTPRequest _request, HTTPResponse response)
    {
        // Only the Finished state can yield success. Every other state leaves isSucceed false and
        // puts a readable message in responseText.
        bool isSucceed = false;
        string responseText = null;
        if (_request.State == HTTPRequestStates.Finished)
        {
            var responseCode = response.StatusCode;
            // A Finished request with a non-success status still counts as a failure, and the
            // response body is passed on as the text.
            isSucceed = response.IsSuccess;
            responseText = response.DataAsText;
        }
        else if (_request.State == HTTPRequestStates.ConnectionTimedOut)
        {
            responseText = "网络连接超时";
        }
        else if (_request.State == HTTPRequestStates.TimedOut)
        {
            responseText = "网络请求超时";
        }
        else if (_request.State == HTTPRequestStates.Error)
        {
            // Uses the exception message when there is one, and falls back to a fixed text when it
            // is missing or empty.
            if (request.Exception != null)
            {
                responseText = request.Exception.Message;
                if (string.IsNullOrEmpty(responseText))
                {
                    responseText = "网络请求错误";
                }
            }
            else
            {
                responseText = "网络请求错误";
            }
        }
        else
        {
            // Other states, such as Aborted, pass their enum name as the text.
            responseText = _request.State.ToString();
        }

        // Runs once per completed request, with either the body or an error text.
        requestCallBack?.Invoke(this, isSucceed, responseText);
    }

    /// <summary>
    /// 下载文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="savePath"></param>
    /// <param name="progressCallBack"></param>
    /// <param name="completeCallBack"></param>
    /// <param name="forceDown">是否强行删除已存在文件，重新下载</param>
    public void DownFile(string url, string savePath, HTTPDownProgressCallBack progressCallBack,
        HTTPDownCompleteCallBack completeCallBack, bool forceDown = true)
    {
        //保存这部分数据，供重下使用
        str_DownUrl = url;
        str_DownsavePath = savePath;

        this.downCompleteCallBack = completeCallBack;
        this.downProgressCallBack = progressCallBack;
        this.downSavePath = savePath;
        // Setting -1 marks the total as unknown, so DownRequestFinished reads content-length once.
        // The received count restarts at zero for the speed calculation.
        this.downFileCount = -1;
        this.downedFileCount = 0;
        // An empty URL or path ends the call before any request is made and reports failure with
        // code 300.
        if (url.IsNullOrEmpty() || savePath.IsNullOrEmpty())
        {
            MyDebug.LogError("【 非法的下载地址或存储地址！ 】");
            downCompleteCallBack?.Invoke(this, false, 300, savePath);
            return;
        }

        // Without forceDown, an existing file ending in .tmp is deleted and downloaded again. Any
        // other existing file counts as already downloaded: progress 1 and code 200 are reported
        // and no request is made.
        if (!forceDown)
        {
            if (File.Exists(savePath))
            {
                if (savePath.EndsWith(".tmp", StringComparison.CurrentCulture))
                {
                    File.Delete(savePath);
                }
                else
                {
                    downProgressCallBack?.Invoke(this, 1);
                    downCompleteCallBack?.Invoke(this, true, 200, savePath);
                    return;
                }
            }
        }
        else
        {
            // With forceDown the old file is removed first, because FnSaveFile appends and would
            // otherwise put the new bytes after the old content.
            savePath.DeleteFileIfExists();
        }

        var downUri = new Uri(url);
        // This constructor takes no method argument, so BestHTTP sends the request as GET.
        request = new BestHTTP.HTTPRequest(downUri, DownRequestFinished)
        {
            UseUploadStreamLength = true,
            StreamFragmentSize = 1024 * 1024 * 10,
            DisableCache = true,
            ConnectTimeout = this.ConnectTimeout,
            Timeout = requestTimeOut,
            OnDownloadProgress = OnDownLoadProgress
        };
        request.Send();
    }

    //保存数据用到的变量，下载重试使用
    string str_DownUrl;
    string str_DownsavePath;

    /// <summary>
    /// Repeats the last DownFile with the saved URL, path and callbacks but with forceDown false. A
    /// file already at the path, other than a .tmp one, is therefore reported as complete without a
    /// new request.
    /// </summary>
    public void RetryDown()
    {
        DownFile(str_DownUrl, str_DownsavePath, downProgressCallBack, downCompleteCallBack, false);
    }

    /// <summary>
    /// Processing delivers a block while the download is still running and Finished delivers the
    /// last one. Both are appended to downSavePath in the order they arrive.
    /// </summary>
    private void DownRequestFinished(HTTPRequest _request, HTTPResponse response)
    {
        var reqState = _request.State;
        if (reqState == HTTPRequestStates.Processing)
        {
            // content-length is read only while the total is still -1, so the first block sets it.
            // int.Parse throws on a non-numeric header.
            if (this.downFileCount == -1)
            {
                string contentLength = response.GetFirstHeaderValue("content-length");
                if (contentLength.IsNotNullAndEmpty())
                {
                    downFileCount = int.Parse(contentLength);
                }
            }

            FnSaveFile(response.Data);
        }
        else if (reqState == HTTPRequestStates.Finished)
        {
            if (response.IsSuccess)
            {
                // The final block is written before the callbacks run, so the file is complete
                // when the complete callback fires.
                FnSaveFile(response.Data);
                downProgressCallBack?.Invoke(this, 1f);
                downCompleteCallBack?.Invoke(this, true, response.StatusCode, downSavePath);
                string debugStr = string.Format("下载成功：{0} - {1}", response.StatusCode, downSavePath);
            }
            else
            {
                // A finished request with a non-success status reports that status code.
                downCompleteCallBack?.Invoke(this, false, response.StatusCode, downSavePath);
                string debugStr = string.Format("下载失败：{0} - {1} - {2}", response.StatusCode, response.Message,
                    _request.Uri.AbsoluteUri);
            }
        }
        else
        {
            // Any other state, such as an error or a timeout, reports failure with code -1.
            downCompleteCallBack?.Invoke(this, false, -1, downSavePath);
            string debugStr = string.Format("下载失败：{0} - {1}", reqState, request.Uri.AbsoluteUri);
        }
    }

    //存储文件
    private void FnSaveFile(byte[] byteArr)
    {
        // Null or empty blocks are logged and skipped, leaving the file unchanged.
        if (byteArr == null || byteArr.Length == 0)
        {
            MyDebug.LogError("byteArr is Null or Length = 0");
            return;
        }

        // The file is opened per block in Append mode, which creates it on the first write. The
        // using block closes it so the next block can reopen it.
        using (FileStream fs = new FileStream(downSavePath, FileMode.Append, FileAccess.Write))
        {
            fs.Write(byteArr, 0, byteArr.Length);
        }
    }

    /// <summary>
    /// 下载进度
    /// </summary>
    /// <param name="request"></param>
    /// <param name="downloaded"></param>
    /// <param name="length"></param>
    private void OnDownLoadProgress(HTTPRequest request, long downloaded, long length)
    {
        downFileCount = (int)length;
        //下载速度=元数据-原数据
        float speed = (float)downloaded - downedFileCount;
        downedFileCount = (int)downloaded;
        // Example: with a previous count of 4000 and a new downloaded value of 6500, speed is
        // 2500. A smaller count than before gives a negative difference, which is clamped to 0.
        if (speed < 0)
        {
            speed = 0;
        }

        this.downSpeed = speed;
        // Example: 6500 of 10000 gives progress 0.65. With a length of 0 the float division yields
        // NaN or infinity instead of throwing.
        downProgressValue = (float)downloaded / (float)length;
        downProgressCallBack?.Invoke(this, downProgressValue);
    }
}
