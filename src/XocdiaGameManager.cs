/*
 * Relays network events for the casino table to XocdiaUIController and turns the richer ones into
 * timed UI steps. AddListener subscribes handlers on the shared TemplateWarpClient._wc and
 * RemoveListener detaches the same set, so the two lists must stay matched. Most handlers forward
 * payloads unchanged. Room info, state changes, match end, leaves, bets, chat and kicks are
 * decoded here from MessagePack into CasinoTurnData. Match end runs as a coroutine that reveals
 * the result, moves chips between host, pots and players, then shows wins and losses. Session
 * state such as the current user, room and config lives in Global._G.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using MsgPack;
using System;
using DG.Tweening;
using System.Linq;

/// <summary>
/// The overrides for leave, players, state change, clear bet, chat and kick do not call the base
/// implementation, so they fully replace it; the others run base first.
/// </summary>
public class XocdiaGameManager : CasinoGameManager {
    // Dealing (ShouldPlay, cash-out) checks the create-table rules, which only the create-table popup fetched.
    public override void Start(){
        base.Start();
        // The config is requested only when none is cached. The callback keeps the reply only for
        // status 0 and a CREATE_ROOM_RULE type, so any other config type is ignored.
        if (Global._G.currConfig == null) {
            // This is an assignment, not a subscription, so it replaces any handler already stored
            // in onGetConfigCreateTable. It is set before the request is sent so the reply has a
            // handler when it arrives.
            TemplateWarpClient._wc.onGetConfigCreateTable = (status, data) => { if (status == 0 && data.type == (int)ConfigType.CREATE_ROOM_RULE) Global._G.currConfig = data.data; };
            TemplateWarpRequestBuilder.getConfig(new configRequest { type = (int)ConfigType.CREATE_ROOM_RULE });
        }
    }

    public override void _wc_OnNotifyJoinRoom (Room data){
        base._wc_OnNotifyJoinRoom (data);
        XocdiaUIController.Instance.OnNotifyJoinRoom (data);
    }

    /// <summary>
    /// Each += here needs a matching -= in RemoveListener; otherwise the shared client keeps
    /// calling handlers on this manager after it is gone.
    /// </summary>
    public override void AddListener(){
        base.AddListener();
        TemplateWarpClient._wc.OnShouldPlay += _wc_OnShouldPlay;
        TemplateWarpClient._wc.OnReturnBet += _wc_OnReturnBet;
        TemplateWarpClient._wc.OnOwnerBetPot += _wc_OnOwnerBetPot;
        TemplateWarpClient._wc.OnOwnerSellPot += _wc_OnOwnerSellPot;
        TemplateWarpClient._wc.OnNotifyOwnerSellPot += _wc_OnNotifyOwnerSellPot;
        TemplateWarpClient._wc.OnNotifyOwnerReturnBet += _wc_OnNotifyOwnerReturnBet;
        TemplateWarpClient._wc.OnBuyPotDone += _wc_OnBuyPotDone;
        TemplateWarpClient._wc.OnNotifyUserBuyPot += _wc_OnNotifyUserBuyPot;
        TemplateWarpClient._wc.OnNotifyOwnerBetPot += _wc_OnNotifyOwnerBetPot;
        TemplateWarpClient._wc.OnNotifyOwnerShouldPlay += _wc_OnNotifyOwnerShouldPlay;
        TemplateWarpClient._wc.OnUpdateBuyInDone += _wc_OnUpdateBuyInDone;
        TemplateWarpClient._wc.OnEatPotDone += _wc_OnEatPotDone;
        TemplateWarpClient._wc.OnNotifyUserEatPot += _wc_OnNotifyUserEatPot;
        TemplateWarpClient._wc.OnInvalidChipMaxBet += _wc_OnInvalidChipMaxBet;
        // The seat popup shows the requested player once the server answers.
        TemplateWarpClient._wc.onGetUserInfoDone = (status, data) => { if (status == 0) XocdiaUIController.SetUserInfo(data); };
    }
    public override void RemoveListener(){
        base.RemoveListener();
        TemplateWarpClient._wc.OnShouldPlay -= _wc_OnShouldPlay;
        TemplateWarpClient._wc.OnReturnBet -= _wc_OnReturnBet;
        TemplateWarpClient._wc.OnOwnerBetPot -= _wc_OnOwnerBetPot;
        TemplateWarpClient._wc.OnOwnerSellPot -= _wc_OnOwnerSellPot;
        TemplateWarpClient._wc.OnNotifyOwnerSellPot -= _wc_OnNotifyOwnerSellPot;
        TemplateWarpClient._wc.OnNotifyOwnerReturnBet -= _wc_OnNotifyOwnerReturnBet;
        TemplateWarpClient._wc.OnBuyPotDone -= _wc_OnBuyPotDone;
        TemplateWarpClient._wc.OnNotifyUserBuyPot -= _wc_OnNotifyUserBuyPot;
        TemplateWarpClient._wc.OnNotifyOwnerBetPot -= _wc_OnNotifyOwnerBetPot;
        TemplateWarpClient._wc.OnNotifyOwnerShouldPlay -= _wc_OnNotifyOwnerShouldPlay;
        TemplateWarpClient._wc.OnUpdateBuyInDone -= _wc_OnUpdateBuyInDone;
        TemplateWarpClient._wc.OnEatPotDone -= _wc_OnEatPotDone;
        TemplateWarpClient._wc.OnNotifyUserEatPot -= _wc_OnNotifyUserEatPot;
        TemplateWarpClient._wc.OnInvalidChipMaxBet -= _wc_OnInvalidChipMaxBet;
        // Nulled rather than unsubscribed because AddListener assigned it; this also drops any
        // handler another screen may have set.
        TemplateWarpClient._wc.onGetUserInfoDone = null;
    }

    //===================> Notify

    public void _wc_OnInvalidChipMaxBet(){
        XocdiaUIController.Instance.toastMessage.SetText ("Không được đặt quá cược tối đa!", 2);
    }
    /// <summary>
    /// This handler and the ones through _wc_OnNotifyOwnerReturnBet pass the result code and
    /// payload to the matching XocdiaUIController method unchanged; the parsing happens there.
    /// </summary>
    public void _wc_OnUpdateBuyInDone(int resultCode, JSONObject data){
        XocdiaUIController.Instance.OnUpdateBuyInDone (resultCode, data);
    }
    public void _wc_OnNotifyOwnerShouldPlay(CasinoTurnData data){
        XocdiaUIController.Instance.OnNotifyShouldPlay(data);
    }
    public void _wc_OnNotifyOwnerBetPot(JSONObject data){
        XocdiaUIController.Instance.OnNotifyOwnerBetPot (data);
    }
    public void _wc_OnBuyPotDone (int resultCode, JSONObject data) {
        XocdiaUIController.Instance.OnBuyPotDone (resultCode, data);
    }

    public void _wc_OnNotifyUserBuyPot (JSONObject data) {
        XocdiaUIController.Instance.OnNotifyUserBuyPot (data);
    }

    public void _wc_OnEatPotDone (int resultCode, JSONObject data) {
        XocdiaUIController.Instance.OnEatPotDone(resultCode, data);
    }

    public void _wc_OnNotifyUserEatPot (JSONObject data) {
        XocdiaUIController.Instance.OnNotifyUserEatPot (data);
    }
    public void _wc_OnShouldPlay(int result, CasinoTurnData data) {
        XocdiaUIController.Instance.OnShouldPlayDone (result, data);
    }
    public void _wc_OnReturnBet(int resultCode, JSONObject data){
        XocdiaUIController.Instance.OnReturnBetDone(resultCode, data);
    }

    public void _wc_OnOwnerBetPot(int resultCode, JSONObject data){
        XocdiaUIController.Instance.OnOwnerBetPotDone (resultCode, data);
    }

    public void _wc_OnOwnerSellPot(int resultCode, JSONObject data){
        XocdiaUIController.Instance.ownerSellPotDone (resultCode, data);
    }

    public void _wc_OnNotifyOwnerSellPot(JSONObject data){
        XocdiaUIController.Instance.OnNotifyOwnerSellPot(data);
    }

    public void _wc_OnNotifyOwnerReturnBet(JSONObject data){
        XocdiaUIController.Instance.OnNotifyOwnerReturnBet(data);
    }

    /// <summary>
    /// The timer is zeroed before decoding. If the payload has no vi, neither the history nor the
    /// end-of-match sequence runs.
    /// </summary>
    public override void _wc_OnEndMatch(byte[] payLoadBytes){
        base._wc_OnEndMatch (payLoadBytes);

        XocdiaUIController.SetTime (0);

        CasinoTurnData casinoTurn = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoadBytes, (int)WarpContentTypeCode.MESSAGE_PACK);
        if (casinoTurn != null && casinoTurn.vi != null) {
            XocdiaUIController.AddHistory (casinoTurn.vi);
            XocdiaUIController.Instance.UpdateHistory ();

            // This runs as a coroutine so the two-second waits in EndedMatch do not block the
            // frame. Unity stops it if this component is destroyed or deactivated mid-sequence.
            StartCoroutine (EndedMatch (casinoTurn));
        }
    }

    /// <summary>
    /// The room config arrives as a JSON string embedded in JSON. Trimming the outer double quotes
    /// and removing every backslash turns it into parseable JSON: the escaped text "{\"k\":1}",
    /// wrapped in quotes, becomes {"k":1}.
    /// </summary>
    public static void onLoadStreamVideo(JSONObject roomData){
        JSONObject room = roomData["room"];
        char[] charsToTrim = { '"' };
        var roomType = room ["roomType"]["roomType"];
        var config = roomType ["config"];
        var configJsonObj = new JSONObject(config.ToString().Trim(charsToTrim).Replace("\\", string.Empty));
        // A config without video_url_rtmp yields an empty path.
        var videoStream = configJsonObj ["video_url_rtmp"] == null ? string.Empty : configJsonObj ["video_url_rtmp"].ToString().Trim (charsToTrim);

        XocdiaUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().Path = videoStream;
        XocdiaUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().gameObject.SetActive(true);
        XocdiaUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().Path = videoStream;
        // The player object is activated either way, but Play is called only when the path is
        // non-empty, so a room without a stream leaves the player idle.
        if (XocdiaUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().Path.Length > 0) {
            XocdiaUIController.Instance.streamVideo.GetComponent<UniversalMediaPlayer>().Play();
        }
    }

    /// <summary>
    /// Timeline: room data is applied at once. After 2 s, chips go to the host, the result is shown
    /// and a sound plays. After 4 s, chips come back from the host. After 6 s, win or lose effects
    /// show and chips move to users.
    /// </summary>
    IEnumerator EndedMatch (CasinoTurnData data) {
        XocdiaUIController.UpdateRoomData (data);

        yield return new WaitForSeconds (2);

        // Both calls use the pair {vi.mainPot, vi.smallPot} as the result pot ids, for example {1,
        // 4}.
        XocdiaUIController.Instance.TakeChipToHost (new int[]{data.vi.mainPot, data.vi.smallPot});

        XocdiaUIController.SetResult (new int[]{data.vi.mainPot, data.vi.smallPot});
        // Only smallPot values 3 to 7 have a clip; any other value plays nothing.
        switch (data.vi.smallPot) {
        case 3:
            SoundManager.instance.Play (AudioList.sap0);
            break;
        case 4:
            SoundManager.instance.Play (AudioList.sap4);
            break;
        case 5:
            SoundManager.instance.Play (AudioList.sap1);
            break;
        case 6:
            SoundManager.instance.Play (AudioList.sap3);
            break;
        case 7:
            SoundManager.instance.Play (AudioList.sap2);
            break;
        }
        yield return new WaitForSeconds (2);

        // data.mainPot and data.smallPot are amounts, unlike the pot ids in data.vi. Each is split
        // into chip values for the room's chipType and sent from the host to the matching result
        // pot. An amount of 0 skips that pot.
        if(data.mainPot != 0){
            List<int> chipsToShowFromOwner = Ultility.ConvertBet2Chip(data.mainPot, Global._G.currentRoom.room.chipType);
            XocdiaUIController.Instance.AddChipFromHost (data.vi.mainPot, chipsToShowFromOwner, false);
        }

        if(data.smallPot != 0){
            List<int> chipsToShowFromOwner = Ultility.ConvertBet2Chip(data.smallPot, Global._G.currentRoom.room.chipType);
            XocdiaUIController.Instance.AddChipFromHost (data.vi.smallPot, chipsToShowFromOwner, false);
        }

        // Uses this user's own stake on each result pot. Any vi.mainPot other than 1 falls back to
        // pot 2 with pot_bet_2. smallPot 3 to 6 read pot_bet_3 to pot_bet_6; 7 plays a sound above
        // but adds no chips here.
        if (data.user != null && data.user.properties != null) {
            //Current bet to main table or small table
            if (data.vi.mainPot == 1) {
                List<int> mainTable = Ultility.ConvertBet2Chip (data.user.properties.pot_bet_1, Global._G.currentRoom.room.chipType);
                XocdiaUIController.Instance.AddChipFromHost (1, mainTable, true);
            }
            else {
                List<int> otherTable = Ultility.ConvertBet2Chip (data.user.properties.pot_bet_2, Global._G.currentRoom.room.chipType);
                XocdiaUIController.Instance.AddChipFromHost (2, otherTable, true);
            }

            switch (data.vi.smallPot) {
            case 3:
                List<int> chips_bet_3 = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_3, Global._G.currentRoom.room.chipType);
                XocdiaUIController.Instance.AddChipFromHost (3, chips_bet_3, true);
                break;
            case 4:
                List<int> chips_bet_4 = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_4, Global._G.currentRoom.room.chipType);
                XocdiaUIController.Instance.AddChipFromHost(4, chips_bet_4, true);
                break;
            case 5:
                List<int> chips_bet_5 = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_5, Global._G.currentRoom.room.chipType);
                XocdiaUIController.Instance.AddChipFromHost(5, chips_bet_5, true);
                break;
            case 6:
                List<int> chips_bet_6 = Ultility.ConvertBet2Chip(data.user.properties.pot_bet_6, Global._G.currentRoom.room.chipType);
                XocdiaUIController.Instance.AddChipFromHost(6, chips_bet_6, true);
                break;
            }
        }


        yield return new WaitForSeconds (2);

        // The label and the sound depend on the sign of chipChange. For example, -500 gives the
        // first label, the lost sound and a false flag. A change of 0 shows no effect and plays no
        // sound, but SetChipChange still runs.
        if (data.user != null) {
            _PlayerScript player = XocdiaUIController.GetUser ();
            if (player != null) {
                if (data.user.chipChange != 0) {
                    player.SetEffect (data.user.chipChange <= 0 ? "Thua" : "Thắng", true, data.user.chipChange > 0);
                    if(data.user.chipChange > 0)
                        SoundManager.instance.Play(AudioList.win);
                    else
                        SoundManager.instance.Play(AudioList.lost);
                }
                player.SetChipChange (data.user.chipChange, data.user, XocdiaUIController.GetRoomData ().chipType, false);
            }
        }

        //Show effect
        if (data.users != null) {
            // Each user in the result is matched by id against the owner seat and then against
            // every shown player. One user can match both and then gets both updates.
            foreach(UserData user in data.users) {
                var ownerUser = XocdiaUIController.Instance.ownerUser;
                if (ownerUser != null && ownerUser.Data.id == user.id) {
                    if (user.chipChange != 0) {
                        ownerUser.SetEffect (user.chipChange <= 0 ? "Thua" : "Thắng", true, user.chipChange > 0);
                    }
                    ownerUser.SetOwnerChipChange(user.chipChange, user, XocdiaUIController.GetRoomData().chipType, false);
                }
                foreach (_PlayerScript player in XocdiaUIController.Instance.listUserToShow) {
                    if(player != null && player.Data.id == user.id) {
                        if(user.chipChange != 0){
                            player.SetEffect (user.chipChange <= 0 ? "Thua" : "Thắng", true, user.chipChange > 0);
                        }
                        player.SetChipChange(user.chipChange, user, XocdiaUIController.GetRoomData().chipType, false);
                    }
                }
            }
        }


        // Chips move to users only after the effects. TakeChipToUser receives data.users even when
        // it is null, while UpdatePlayersUI is guarded.
        XocdiaUIController.Instance.TakeChipToUser (new int[]{data.vi.mainPot, data.vi.smallPot}, data.users);

        //Update UI for players
        if(data.users != null) {
            XocdiaUIController.Instance.UpdatePlayersUI(data.users);
        }
    }

    /// <summary>
    /// On success the payload is decoded twice: once as generic JSON for the stream URL and once as
    /// CasinoTurnData. The stream therefore loads even when the typed decode fails.
    /// </summary>
    public override void _wc_OnGetRoomInfo(int requestType, int resultCode, byte[] payLoad){
        base._wc_OnGetRoomInfo (requestType, resultCode, payLoad);

        if (resultCode == 0) {
            JSONObject jsonObj = ZenMessagePack.DeserializeObject(payLoad);

            onLoadStreamVideo (jsonObj);

            CasinoTurnData casinoTurn = ZenMessagePack.DeserializeObject<CasinoTurnData>(payLoad, (int)WarpContentTypeCode.MESSAGE_PACK);

            if (casinoTurn == null) {
                UIHelper.Log("Instance_OnGetRoomInfo: data is null!", true);
                return;
            }

            RoomInfo room = casinoTurn.room;

            if (room != null) {
                XocdiaUIController.SetRoomData (room);
            }else {
                UIHelper.Log ("Instance_OnGetRoomInfo: Room is null!", true);
            }

            // History is replaced only when the list is non-empty, so an empty list keeps the
            // existing history.
            List<CasinoVi> histories = casinoTurn.history;
            if (histories != null && histories.Any ()) {
                XocdiaUIController.SetHistory (histories);
            }
        }else {
            UIHelper.Log (GetType().Name + " - Instance_OnGetRoomInfo: Error(resultCode: " + resultCode + ")", true);
        }
    }

    /// <summary>
    /// Failure codes other than ROOM_STARTED and BAD_REQUEST are only logged by the line below.
    /// </summary>
    public override void _wc_OnLeaveRoom (int userId, int resultCode){
        UIHelper.Log ("Instance_OnLeaveRoom: " + userId + " - code " + resultCode);

        if (resultCode == 0) {
            // When the local user leaves, the room is cleared and the game list scene opens. When
            // the owner leaves, only a log line is shown and the seat stays. For any other player,
            // the name is logged if the seat is found, then the seat UI is removed.
            if (Global._G.user.id == userId) {
                Global._G.currentRoom = null;
                OnGotoScene (Global._G.list_game);
            } else {
                if (userId == XocdiaUIController.Instance.ownerUser.Data.id) {
                    XocdiaUIController.Instance.logActive.SetData ("Chủ bàn đã thoát!");
                } else {
                    _PlayerScript p = XocdiaUIController.GetUserById(userId);
                    if (p != null)
                        XocdiaUIController.Instance.logActive.SetData (p.nameTxt.text + " đã rời phòng");

                    XocdiaUIController.Instance.RemovePlayerUI (userId);
                }
            }

            // After the local user leaves, currentRoom is already null, so the room's user list is
            // updated only when someone else left.
            if (Global._G.currentRoom != null && Global._G.currentRoom.users != null) {
                XocdiaUIController.Instance.RemoveUserCurrRoom (userId);
            }
        }else if(resultCode == (int)WarpResponseResultCode.ROOM_STARTED || resultCode == (int)WarpResponseResultCode.BAD_REQUEST){
            UIHelper.Log ("Casino  _wc_OnLeaveRoom  resultCode:" + resultCode, true);
            UIHelper.ShowPopup ("Rời bàn thất bại", "Vui lòng đợi ván chơi kết thúc!", "", null, "", null, "", null);
        }
    }

    /// <summary>
    /// Replaces the base handler and passes the full player list straight to the controller.
    /// </summary>
    public override void _wc_OnGetPlayers (List<UserData> users){
        XocdiaUIController.SetPlayersInRoom (users);
    }

    public override void _wc_OnRoomStateChanged(byte[] payloads, int payloadType)
    {
        // An undecodable payload or a missing room stops here, so no state, timer or button
        // changes apply.
        CasinoTurnData casinoTurn = ZenMessagePack.DeserializeObject<CasinoTurnData>(payloads, (int)WarpContentTypeCode.MESSAGE_PACK);
        if (casinoTurn == null)
        {
            UIHelper.Log(GetType().Name + " casinoTurn: room is null", true);
            return;
        }

        if (casinoTurn.room == null)
        {
            UIHelper.Log(GetType().Name + " _wc_OnRoomStateChanged: room is null", true);
            return;
        }
        UIHelper.Log ("=======================>> State onchange: " + casinoTurn.room.state);

        // The state is applied only after room data has been set, through _wc_OnGetRoomInfo.
        if(XocdiaUIController.Instance.roomData != null)
            XocdiaUIController.Instance.SetState(casinoTurn.room.state);

        // The countdown is set here and again at the end of the method. DEAL and END reset the
        // local copy to 0, so for those states the second call clears the timer.
        int timeCountDown = casinoTurn.room.timeCountDown;

        XocdiaUIController.SetTime(timeCountDown);

        // Quick bet is available only during BET and never to the table owner.
        XocdiaUIController.Instance.quickBetBtn.gameObject.SetActive (casinoTurn.room.state == (int)CASINOGameState.BET && !XocdiaUIController.Instance.isOwner(Global._G.user));
        switch ((CASINOGameState)casinoTurn.room.state)
        {
            case CASINOGameState.STREAMER_STOP:
            if (XocdiaUIController.Instance != null) {
                XocdiaUIController.Instance.stateMessage.SetText("Em Xóc sẽ dừng. Vui lòng chọn em Xóc khác!");
            }
            break;

            case CASINOGameState.STOP:
                if (XocdiaUIController.Instance != null)
                {
                    XocdiaUIController.Instance.stateMessage.SetText("Vui lòng đợi ván tiếp theo!");

                    // A leave that was queued during the round is sent once the round stops.
                    if(XocdiaUIController.Instance.subLeaveRoom) 
                    {
                        XocdiaUIController.Instance.LeaveRoomReq ();
                    }


                    XocdiaUIController.UpdateRoomInfo (casinoTurn.room);

                    // An owner id of 0 or less means no player holds the bank. After 3 s this
                    // client registers as owner and the owner seat shows id 0 with
                    // Global._G.gameName. Otherwise the server's owner is shown after the same
                    // delay. The delayed closures capture this casinoTurn.
                    if (casinoTurn.room.ownerUser.id <= 0) {
                        DOVirtual.DelayedCall (3, () => {
                            XocdiaUIController.Instance.RegisterOwner();
                            XocdiaUIController.Instance.UpdateOwnerUI(new UserData {
                                id = 0,
                                displayName = Global._G.gameName
                            });
                        });
                    } else {
                        DOVirtual.DelayedCall (3, () => {
                            XocdiaUIController.Instance.UpdateOwnerUI(casinoTurn.room.ownerUser);
                        });
                    }

                    // The cash-out and add-money buttons are shown only to the owner and hidden
                    // for everyone else.
                    if (XocdiaUIController.Instance.isOwner (Global._G.user)) {
                        XocdiaUIController.Instance.cashOutBtn.gameObject.SetActive (true);
                        XocdiaUIController.Instance.addMoneyBtn.gameObject.SetActive (true);
                    } else {
                        XocdiaUIController.Instance.cashOutBtn.gameObject.SetActive (false);
                        XocdiaUIController.Instance.addMoneyBtn.gameObject.SetActive (false);
                    }
                }
                break;

            // StartShake and the timer reset run even when the controller Instance is null,
            // because they sit outside the null check.
            case CASINOGameState.DEAL:
                if (XocdiaUIController.Instance != null)
                {
                    XocdiaUIController.Instance.ResetBoard();
                    XocdiaUIController.Instance.stateMessage.SetText("Xóc nào! Xóc nào!");
                    // The toast is shown, with 10 as its second argument, only when no player owns
                    // the bank.
                    if (casinoTurn.room.ownerUser.id <= 0) {
                        XocdiaUIController.Instance.toastMessage.SetText ("Không có cái. " + Global._G.gameName + " sẽ cân cửa!", 10);
                    }
                }
                XocdiaUIController.StartShake ();
                timeCountDown = 0;
                break;

            case CASINOGameState.BET:
                if (XocdiaUIController.Instance != null)
                {
                    XocdiaUIController.Instance.stateMessage.SetText("Đặt cược!");
                }
                XocdiaUIController.StopShake ();
                break;

            // Owner only: return buttons appear on doors holding bets. Doors 0 and 1 always
            // qualify; doors 2 and above need allowOwnerSellandReturnVi. Doors 3 and 5 pass false
            // as the second SetPosBetTxt argument. The loops index doors by the button array
            // lengths, so doors must be at least that long.
            case CASINOGameState.CELL_POT:
                if (XocdiaUIController.Instance != null)
                {
                    if (casinoTurn.room.ownerUser.id > 0) {
                        XocdiaUIController.Instance.stateMessage.SetText ("Nhà cái đang bán cửa!");
                    } else {
                        XocdiaUIController.Instance.stateMessage.SetText ("Nhà cái đang cân cửa!");
                    }
                    if (XocdiaUIController.Instance.isOwner (Global._G.user)) {
                        for (int i = 0; i < XocdiaUIController.Instance.listReturnBtn.Length; i++) {
                            if (XocdiaUIController.Instance.doors [i].GetBetAmount() > 0) {
                                if (i < 2 || (i >= 2 && XocdiaUIController.Instance.allowOwnerSellandReturnVi())) {
                                    XocdiaUIController.Instance.listReturnBtn [i].gameObject.SetActive (true);
                                    XocdiaUIController.Instance.doors [i].SetPosBetTxt (true, (i == 3 || i == 5) ? false : true);
                                }
                            }
                        }

                        for (int i = 0; i < XocdiaUIController.Instance.listOwnerSellBtn.Length; i++) {
                            if (XocdiaUIController.Instance.doors [i].GetBetAmount() > 0) {
                                XocdiaUIController.Instance.listOwnerSellBtn [i].gameObject.SetActive (true);
                            }
                        }

                        XocdiaUIController.Instance.ownerBetEvenBtn.gameObject.SetActive (true);
                        XocdiaUIController.Instance.ownerBetOddBtn.gameObject.SetActive (true);
                    }
                    // Every client loses its quick-bet slider here, which ends quick betting for
                    // the rest of the round.
                    XocdiaUIController.Instance.DestroySlider (XocdiaUIController.Instance.quickBetBtn.transform);
                    XocdiaUIController.Instance.isQuickbet = false;
                }
                break;

            case CASINOGameState.BUY_POT:
                if (XocdiaUIController.Instance != null)
                {
                  
                    // The buying message appears only with a player owner and at least one of the
                    // first two buy buttons visible; otherwise the waiting message shows.
                    if (casinoTurn.room.ownerUser.id > 0 && (XocdiaUIController.Instance.listBuyBtn [0].gameObject.activeSelf || XocdiaUIController.Instance.listBuyBtn [1].gameObject.activeSelf))
                        XocdiaUIController.Instance.stateMessage.SetText ("Bán cửa. Mua đê! Mua đê!");
                    else {
                        XocdiaUIController.Instance.stateMessage.SetText ("Chờ em Xóc mở bát!");
                    }

                    // Undoes the owner controls shown in CELL_POT: return and sell buttons, even
                    // and odd bets, and their sliders.
                    if (XocdiaUIController.Instance.isOwner (Global._G.user)) {
                        for (int i = 0; i < XocdiaUIController.Instance.listReturnBtn.Length; i++) {
                            XocdiaUIController.Instance.listReturnBtn [i].gameObject.SetActive (false);
                            XocdiaUIController.Instance.doors[i].SetPosBetTxt(false, true);
                        }

                        foreach (Button btn in XocdiaUIController.Instance.listOwnerSellBtn) {
                            btn.gameObject.SetActive (false);
                        }

                        XocdiaUIController.Instance.ownerBetEvenBtn.gameObject.SetActive (false);
                        XocdiaUIController.Instance.ownerBetOddBtn.gameObject.SetActive (false);

                        XocdiaUIController.Instance.DestroySlider (XocdiaUIController.Instance.ownerBetEvenBtn.transform);
                        XocdiaUIController.Instance.DestroySlider (XocdiaUIController.Instance.ownerBetOddBtn.transform);
                    }
                }
                break;

            case CASINOGameState.OPENING_RESULT:
                if (XocdiaUIController.Instance != null)
                {
                    // listEatBtn and doors are indexed by listBuyBtn.Length, so both need at least
                    // that many entries.
                    for (int i = 0; i < XocdiaUIController.Instance.listBuyBtn.Length; i++) {
                        XocdiaUIController.Instance.listBuyBtn [i].gameObject.SetActive (false);

                        XocdiaUIController.Instance.DestroySlider (XocdiaUIController.Instance.listBuyBtn [i].transform);

                        XocdiaUIController.Instance.listEatBtn[i].gameObject.SetActive (false);

                        XocdiaUIController.Instance.DestroySlider (XocdiaUIController.Instance.listEatBtn [i].transform);

                        XocdiaUIController.Instance.doors[i].SetPosBetTxt(false, true);
                    }
                }
                break;

            // The message is cleared after 1.5 s. The revealed face is set before Open, and the
            // timer is zeroed.
            case CASINOGameState.END:
                if (XocdiaUIController.Instance != null)
                {
                    XocdiaUIController.Instance.stateMessage.SetText("Kết quả");

                    DOVirtual.DelayedCall (1.5f, () => {
                        XocdiaUIController.Instance.stateMessage.SetText(string.Empty);
                    });
                }
                XocdiaUIController.SetVis(casinoTurn.room.vi.face);
                XocdiaUIController.Open ();
                timeCountDown = 0;
                break;

            case CASINOGameState.CALCULATE:
                if (XocdiaUIController.Instance != null)
                {
                    XocdiaUIController.Instance.stateMessage.SetText("Xin vui lòng chờ ván mới!");

                    // The board resets 2.5 s later, while Close runs immediately.
                    DOVirtual.DelayedCall (2.5f, () => {
                        XocdiaUIController.Instance.ResetBoard();
                    });
                }
                XocdiaUIController.Close ();
                break;
        }

        XocdiaUIController.SetTime(timeCountDown);
    }

    /// <summary>
    /// A null payload is ignored. The user is wrapped in a one-item list because SetUsers takes a
    /// list.
    /// </summary>
    public override void _wc_OnClearBet (CasinoTurnData data){
        if (data != null) {
            XocdiaUIController.Instance.UpdateRoomBet (data.room, data.user);

            List<UserData> users = new List<UserData> ();
            users.Add (data.user);
            XocdiaUIController.SetUsers (users);
            UIHelper.Toast ("Hủy cược thành công");

            XocdiaUIController.Instance.ClearBet(data.user);
        }
    }

    /// <summary>
    /// The bet amount is split into chip values for the room's chipType. For the local user, the
    /// first chip value is passed and the room bet is updated with the user. For others, -1 is
    /// passed with their id, falling back to userId when no user object came, and the room bet is
    /// updated with null.
    /// </summary>
    public override void _wc_OnSetBet (CasinoTurnData casinoTurn) {
        base._wc_OnSetBet (casinoTurn);
        List<int> chips = Ultility.ConvertBet2Chip (casinoTurn.bet, Global._G.currentRoom.room.chipType);

        //show chips to table
        if (XocdiaUIController.Instance != null) {
            if (casinoTurn.user != null && casinoTurn.user.id == Global._G.user.id) {
                XocdiaUIController.Instance.AddChipsFromUser (casinoTurn.pot, chips, chips [0], true);
                XocdiaUIController.Instance.UpdateRoomBet (casinoTurn.room, casinoTurn.user);
            } else {
                XocdiaUIController.Instance.AddChipsFromUser (casinoTurn.pot, chips, -1, true, casinoTurn.user != null ? casinoTurn.user.id : casinoTurn.userId);
                XocdiaUIController.Instance.UpdateRoomBet (casinoTurn.room, null);
            }
        }else {
            UIHelper.Log ("_wc_OnSetBet: Xocdia UI Controller has been destroyed", true);
        }
    }

    /// <summary>
    /// The bubble goes to the first match: seated players first, then the local player, then the
    /// owner.
    /// </summary>
    public override void _wc_OnChat (RootChatData data){
        XocdiaUIController.SetChat (data);

        _PlayerScript player = XocdiaUIController.GetUserById (data.userId);
        if (player != null) {
            player.SetStatus (data.message);
        }else if(XocdiaUIController.GetUser().Data.id == data.userId){
            XocdiaUIController.GetUser ().SetStatus (data.message);
        }else if(XocdiaUIController.Instance.ownerUser.Data.id == data.userId){
            XocdiaUIController.Instance.ownerUser.SetStatus (data.message);
        }
    }
    /// <summary>
    /// For the local user, each known reason code picks a message; any unlisted code shows an empty
    /// message. On confirm, the game list scene opens unless the active scene is the login scene.
    /// Another user is toasted, then removed from the seats and the room list.
    /// </summary>
    public override void _wc_OnKickUser (int userId, int reason) {
        if (Global._G.user.id == userId) {
            string mess = string.Empty;
            switch (reason) {
                case 0:
                    mess = "Em Xóc bị gián đoạn!\n Trận bị hủy, vui lòng chọn em Xóc khác!";
                    break;
                case 10:
                    mess = "Quản trị reset phòng. Vui lòng chọn phòng khác!";
                    break;
                case 20:
                    mess = "Bị kích vì chưa săn sàng!";
                    break;
                case 21:
                    mess = "Chủ phòng đã thoát. Vui lòng chọn phòng khác!";
                    break;
                case 22:
                    mess = "Chủ phòng dừng cái. Vui lòng chọn phòng khác!";
                    break;
                case 23:
                    mess = "Chủ phòng hết tiền. Vui lòng chọn phòng khác!";
                    break;
            }

            UIHelper.ShowPopup ("Thông báo", mess, "Đồng ý", () => {
                if (SceneManager.GetActiveScene ().name != Global._G.login) {
                    OnGotoScene (Global._G.list_game);
                }
            });
        } else {
            XocdiaUIController.Instance.toastMessage.SetText (XocdiaUIController.Instance.GetDisplayNameById (userId) + " bị kích khỏi phòng chơi", 2);
            XocdiaUIController.Instance.RemovePlayerUI (userId);
            XocdiaUIController.Instance.RemoveUserCurrRoom (userId);
        }
    }
}
