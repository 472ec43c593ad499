/*
 * Keeps the client's cache of PK rooms in a single shared instance and wraps the room requests
 * sent over WebSocketService. The list request rebuilds the Rooms dictionary from the reply before
 * calling back. Create and join parse the returned room with GetRoom and store it under its Id.
 * Each error handler shows the server's Msg and hides the message mask; create and join first map
 * known keys to localized text. GetDefaultConfig turns a theme and saved preferences into the
 * Config sent on create, and GetCacheGift turns queued gift events into the List sent with create
 * or join.
 */
using RaldeNix;
using BestHTTP.WebSocket;
using GameEvent;
using LitJson;
using Localization;
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using UnityEngine;
using UnityEngine.UI;

public class RoomMgr
{

    public static RoomMgr Instance = new RoomMgr();


    /// <summary>
    /// Keyed by room Id. SetRoom overwrites any entry with the same Id.
    /// </summary>
    public Dictionary<string, Room> Rooms = new Dictionary<string, Room>();

    /// <summary>
    /// Camps are numbered from 0, and each camp's Words are its 1-based number and its name. For a
    /// two-camp theme this gives Camp 0 with ["1", name0] and Camp 1 with ["2", name1].
    /// </summary>
    public Config GetDefaultConfig(int index)
    {
        var theme = AllThemeConfig.ThemeCfgList[index];

        List<CampItem> items = new List<CampItem>();
        for (int i = 0; i < theme.OptList.Count; i++)
        {
            var campItem = new CampItem
            {
                Camp = i,
                Words = new List<string>
                {
                        (i + 1).ToString(),
                        theme.GetCampName(i)
                }
            };
            items.Add(campItem);
        }

        // LikeAutoJoin is true only when the saved preference is exactly 1.
        return new Config()
        {
            Camps = items,
            LikeAutoJoin = PlayerPrefs.GetInt(SaveKeyEnum.SetDianZanJoin, 0) == 1,
            Layout = PlayerPrefs.GetInt(SaveKeyEnum.SetLayoutType, (int)LayoutType.Vertivcal),
            Title = theme.GetName(),
            Desc = theme.GetGameDesc(),
        };
    }

    public JsonData GetCacheGift()
    {
        // Each returned item is cast to GiftMsg, and its raw baseData node is added. An empty list
        // gives an empty JSON array.
        var list = EventCenter.Clear(EventIdType.OnGiftMsg);

        var pars = new JsonData();
        pars.SetJsonType(JsonType.Array);

        for (int i = 0; i < list.Count; i++)
        {
            var gitf = (GiftMsg)list[i];

            pars.Add(gitf.baseData);
        }
        return pars;
    }

    public void ResetRooms()
    {
        // A new dictionary is assigned, so lists already returned by GetRooms() are untouched.
        Rooms = new Dictionary<string, Room>();
    }

    public void SetRoom(string id, Room room)
    {
        Rooms[id] = room;
    }
    public List<Room> GetRooms()
    {
        // Returns a copy in dictionary enumeration order, so callers can hold it while Rooms is
        // rebuilt.
        return new List<Room>(Rooms.Values);
    }


    public void GetRooms(Action callback)
    {
        JsonData pars = new JsonData();
        pars.SetJsonType(JsonType.Object);
        WebSocketService.SendCToSMsg("rs_room_list", pars, (data) =>
        {
            var array = ((JsonData)data).GetObject("List");
            // The old rooms stay until a reply arrives. After it, rooms missing from the reply are
            // gone. A node without Id is stored under an empty key, and for a repeated Id the last
            // node wins.
            Instance.ResetRooms();
            for (int i = 0; i < array.Count; i++) {
                var roomNode = array[i];
                var id = roomNode.TryGetString("Id", "");
                var _room = GetRoom(roomNode);
                Instance.SetRoom(id, _room);
            }

            callback?.Invoke();

        }, (msg) => {
            // On error the callback is not invoked, so the caller's list is not refilled.
            GlobalConfig.ShowMsg(((JsonData)msg).TryGetString("Msg", ""));
            GlobalConfig.msgShowCmp.ShowMask(false);

        }, null);
    }



    public void CreateRoom(int theme, int seconds, Config config, JsonData list, Action<Room> callback)
    {
        JsonData pars = new JsonData();
        pars.SetJsonType(JsonType.Object);
        pars["Theme"] = theme;
        pars["Seconds"] = seconds;
        // The round trip through JsonMapper turns the Config object into a JsonData node to embed
        // in the request.
        pars["Config"] = JsonMapper.ToObject(JsonMapper.ToJson(config));
        pars["List"] = JsonMapper.ToObject(JsonMapper.ToJson(list));

        WebSocketService.SendCToSMsg("rs_room_create", pars, (data) => {
            JsonData jsonData = (JsonData)data;
            string id = jsonData.GetString("Id");
            var room = GetRoom(jsonData);
            Instance.SetRoom(id, room);
            callback?.Invoke(room);

        }, (msg) => {
            string msgStr = ((JsonData)msg).TryGetString("Msg", "");
            // Only the listed keys are localized. Any other Msg is shown as received.
            switch (msgStr)
            {
                case "Prepare/Key12":
                    msgStr = LangMng.GetData(Lang.Prepare_Key12);
                    break;
                case "Prepare/Key15":
                    msgStr = LangMng.GetData(Lang.Prepare_Key15);
                    break;
            }

            GlobalConfig.ShowMsg(msgStr);
            GlobalConfig.msgShowCmp.ShowMask(false);

        }, null);
    }

    public void JoinRoom(string id, JsonData list, Action<Room> callback, Action errorback)
    {
        JsonData pars = new JsonData();
        pars.SetJsonType(JsonType.Object);
        pars["Id"] = id;
        pars["List"] = JsonMapper.ToObject(JsonMapper.ToJson(list));

        WebSocketService.SendCToSMsg("rs_room_join", pars, (data) => {
            JsonData jsonData = (JsonData)data;
            string id = jsonData.GetString("Id");
            var room = GetRoom(jsonData);
            Instance.SetRoom(id, room);
            callback?.Invoke(room);

        }, (msg) => {
            string msgStr = ((JsonData)msg).TryGetString("Msg", "");
            switch (msgStr)
            {
                case "Prepare/Key13":
                    msgStr = LangMng.GetData(Lang.Prepare_Key13);
                    break;
                case "Prepare/Key14":
                    msgStr = LangMng.GetData(Lang.Prepare_Key14);
                    break;
                case "Prepare/Key15":
                    msgStr = LangMng.GetData(Lang.Prepare_Key15);
                    break;
                case "Prepare/Key16":
                    msgStr = LangMng.GetData(Lang.Prepare_Key16);
                    break;
            }

            GlobalConfig.ShowMsg(msgStr);
            GlobalConfig.msgShowCmp.ShowMask(false);
            // The error callback runs after the message is shown. The room list screen uses it to
            // refetch rooms.
            errorback.Invoke();

        }, null);

    }

    public void ExitRoom(Action callback)
    {
        JsonData pars = new JsonData();
        pars.SetJsonType(JsonType.Object);

        WebSocketService.SendCToSMsg("rs_room_exit", pars, (data) => {
            // The callback runs only on success. An error only shows the message and hides the
            // mask.
            callback?.Invoke();

        }, (msg) => {
            GlobalConfig.ShowMsg(((JsonData)msg).TryGetString("Msg", ""));
            GlobalConfig.msgShowCmp.ShowMask(false);
        }, null);

    }

    /// <summary>
    /// Authors, Config, Camps, Words and LikeAutoJoin are read with GetObject, GetInt,
    /// GetListString and GetBool. FullData and its parts are read with TryGetObject, so a room
    /// without them gets empty Camps and Gifts lists.
    /// </summary>
    public Room GetRoom(JsonData roomData)
    {
        string id = roomData.TryGetString("Id", "");


        var authorsNode = roomData.GetObject("Authors");
        var authors = new List<Author>();
        for (int i = 0; i < authorsNode.Count; i++)
        {
            var authorNode = authorsNode[i];
            authors.Add(new Author{ 
                AuthorId = authorNode.TryGetString("AuthorId", ""),
                RoomId = authorNode.TryGetString("RoomId", ""),
                Nickname = authorNode.TryGetString("Nickname", ""),
                Avatar = authorNode.TryGetString("Avatar", ""),
                Seat = authorNode.TryGetInt("Seat", 0),
                IsNew = authorNode.TryGetBool("IsNew", false),
            });
        }



        var dataConfig = roomData.GetObject("Config");
        var campsNode = dataConfig.GetObject("Camps");
       
        List<CampItem> campItems = new List<CampItem>();
        for (int i = 0; i < campsNode.Count; i++)
        {
            var campNode = campsNode[i];
            var campItem = new CampItem
            {
                Camp = campNode.GetInt("Camp"),
                Words = campNode.GetListString("Words")
            };

            campItems.Add(campItem);
        }

        var config = new Config()
        {
            Camps = campItems,
            Layout = dataConfig.TryGetInt("Layout", (int)LayoutType.Vertivcal),
            Title = dataConfig.TryGetString("Title", ""),
            Desc = dataConfig.TryGetString("Desc", ""),
            LikeAutoJoin = dataConfig.GetBool("LikeAutoJoin")
        };



        var fullData = roomData.TryGetObject("FullData", null);
        var campsArray = fullData?.TryGetObject("Camps", null);

        List<FullDataCamp> campList = new List<FullDataCamp>();
        if (campsArray != null)
        {
            for (int i = 0; i < campsArray.Count; i++)
            {
                // Each FullData camp holds the users already in it.
                var array = campsArray[i].GetObject("Users");
                List<UserInfoBase> list = new List<UserInfoBase>();
                for (int j = 0; j < array.Count; j++)
                {
                    list.Add(new UserInfoBase
                    {
                        avatarUrl = array[j].GetString("Avatar"),
                        nickname = array[j].GetString("Nickname"),
                        userId = array[j].GetString("UserId")
                    });
                }

                campList.Add(new FullDataCamp
                {
                    Camp = campsArray[i].GetInt("Camp"),
                    Users = list
                });
            }
        }


        var giftArray = fullData?.TryGetObject("List", null);

        List<GiftMsg> giftMsgs = new List<GiftMsg>();
        if (giftArray != null)
        {
            for (int i = 0; i < giftArray.Count; i++)
            {
                var nodeData = giftArray[i];

                // A gift node without TargetCamps gives null here, and the loop is skipped.
                var arr = nodeData.TryGetObjectArr("TargetCamps", null);

                for (int j = 0; j < arr?.Length; j++)
                {
                   UnityEngine.Debug.Log($"--111-- tmpObjArr[j] {j}: {arr[j]}");
                   
                }

                // The whole gift node is kept as baseData. GetCacheGift sends these baseData nodes
                // back in a request's List.
                giftMsgs.Add(new GiftMsg
                {
                    baseData = nodeData,
                    userInfo = new UserInfoBase
                    {
                       avatarUrl = nodeData.GetString("AvatarUrl"),
                       userId = nodeData.GetString("UserId"),
                       nickname = nodeData.GetString("Nickname"),
                    },
                    giftId = nodeData.GetInt("GiftId"),
                    giftNum = nodeData.GetInt("GiftNum"),
                    camp = nodeData.GetInt("Camp"),
                    targetCamps = nodeData.TryGetObjectArr("TargetCamps", null),
                    skill5CutCount = nodeData.TryGetInt("Skill5Cut", 0),
                    remainFrame = nodeData.TryGetInt("RemainFrame", 0)
                });
            }
        }



        return new Room
        {
            Id = id,
            Authors = authors,
            Theme = roomData.TryGetInt("Theme", 0),
            Config = config,


            ScorePool = roomData.TryGetLong("ScorePool", 0L) / 1000,
            AuthorNum = roomData.TryGetInt("AuthorNum", 0),
            UserNum = roomData.TryGetInt("UserNum", 0),
            Seconds = roomData.TryGetInt("Seconds", 0),
            PkId = roomData.GetString("PkId"),
            Camps = campList,
            Gifts = giftMsgs
        };
    }



}
