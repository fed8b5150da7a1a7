/*
 * Runs the betting-table screen for a three-dice game. Awake stores the live controller in the
 * static Instance, and the static entry points forward server updates to it: timer, bowl shake,
 * open and close, dice faces, winning and lucky doors, room state, players, chat and history. Each
 * forwarder only logs when the controller is gone. Chips are pooled prefabs: they are spawned,
 * tweened onto a door's stack or back to a player, and recycled. Server pot numbers are 1-based
 * and map to doors[pot - 1]. SetRoomData rebuilds the whole board from a room snapshot: it resets
 * the board, replays the chips without animation, copies the bet totals, and then applies the
 * state message and timer.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



/// <summary>
/// Awake overwrites Instance, so the copy that woke most recently is the one every static call
/// reaches.
/// </summary>
public class TaiXiuUIController : MonoBehaviour
{

    public Button donateBtn, soundSetting;
    public GameObject donateGroup;
    public AutoCloseMessage toastMessage;
    public StateMessage stateMessage;
    public RawImage bgVideoDefault;
    public GameObject streamVideo;
    public LogActive logActive;
    public Toggle videoToggle;
    public Image bgGameToggle;
    public Sprite musicOnImage, musicOffImage;
    /// <summary>
    /// Every delayed chip spawn scheduled by AddChips carries this DOTween id, so all pending
    /// spawns share one id.
    /// </summary>
    public static readonly string AddChipsTweenId = "AddChipsTweenId";
    /// <summary>
    /// Set in Awake. The static methods test it with Unity's overloaded null check, which is also
    /// true for a destroyed controller, and log instead of acting.
    /// </summary>
    public static TaiXiuUIController Instance;

    /// <summary>
    /// Indexed from 0, while pot numbers from the server start at 1. UpdateRoomBet writes doors[0]
    /// through doors[8] when the user has properties, so that path needs at least nine doors.
    /// </summary>
    public Door[] doors;

    /// <summary>
    /// The index is the chip type index returned by Ultility.ConvertBet2Chip. Awake gives each
    /// prefab a pool of 2000 instances.
    /// </summary>
    public GameObject[] chipPrefabs;

    public Transform hostTransform;
    /// <summary>
    /// Start labels button i with Ultility.listMoney[i] times the room's minBet, and CoinClick
    /// passes a button index that becomes coinSelected.
    /// </summary>
    public ChipButton[] chipButtons;
    public Button destroyChipButton;
    /// <summary>
    /// Fallback start or end point for chips that belong to a player who has no visible seat.
    /// </summary>
    public Transform anotherTransform;
    /// <summary>
    /// Shown only when the room's chip type is not gold. TakeChipToUser also uses its position as
    /// the landing point for the local user's winning chips.
    /// </summary>
    public Image chipTypeImg;
    public Transform chipsPanelTransform;
    public BatDia batdia;
    public _PlayerScript currentUser;
    public _PlayerScript[] listUserToShow;
    public _PlayerList_Helper playerListView;
    public _ChatView_Helper chatViewHelper;
    /// <summary>
    /// Index into Ultility.listMoney that BetClick uses for a one-tap bet. CoinClick sets it.
    /// </summary>
    public int coinSelected;
    /// <summary>
    /// AddChips adds every chip spawned with isOwner set.
    /// </summary>
    public List<GameObject> ownerCoins;
    public TaiXiuHistoryController historyPanel;
    public RoomInfo roomData;
    /// <summary>
    /// Created in Start. UpdateHistory trims it to the latest nine, while AddHistory only appends.
    /// </summary>
    List<CasinoVi> historyData;

    public GameObject popupUserPrefab;
    public GameObject popupTopup;
    private popup_userInfo popupUserInfo;

    /// <summary>
    /// CoinClick sets it to true and the destroy-chip button sets it to false. In BetClick it
    /// chooses between sending a chip-sized bet at once and opening the bet form.
    /// </summary>
    public bool isChipButtonBet;
    public Button backBtn;
    /// <summary>
    /// BackClick flips it while leaving at once is not allowed. It tracks whether the leave
    /// registration is currently on.
    /// </summary>
    public bool subLeaveRoom;
    public TaiXiuBetController betForm;
    public Text RoomId;
    /// <summary>
    /// BuyCoinClick creates it the first time and reuses it afterwards.
    /// </summary>
    GameObject topupPopup;

    /// <summary>
    /// Like the forwarders below, this acts only while a live controller exists, so callbacks that
    /// arrive after the scene is torn down only log.
    /// </summary>
    public static void SetTime(int time)
    {
        if (TaiXiuUIController.Instance != null)
            TaiXiuUIController.Instance.batdia.SetTime(time);
        else
            UIHelper.Log("SetTime: TaiXiu UI Controller has been destroyed");
    }

    public static void StartShake()
    {
        if (TaiXiuUIController.Instance != null)
            TaiXiuUIController.Instance.batdia.StartShake();
        else
            UIHelper.Log("StartShake: TaiXiu UI Controller has been destroyed");
    }

    public static void StopShake()
    {
        if (TaiXiuUIController.Instance != null)
            TaiXiuUIController.Instance.batdia.StopShake();
        else
            UIHelper.Log("StopShake: TaiXiu UI Controller has been destroyed");
    }

    /// <summary>
    /// The bowl-open sound plays only when the controller exists, together with the open animation.
    /// </summary>
    public static void Open()
    {
        if (TaiXiuUIController.Instance != null)
        {
            TaiXiuUIController.Instance.batdia.Open();
            SoundManager.instance.Play(AudioList.mobatIngame);
        }
        else
            UIHelper.Log("Open: TaiXiu UI Controller has been destroyed");
    }

    public static void Close()
    {
        if (TaiXiuUIController.Instance != null)
            TaiXiuUIController.Instance.batdia.Close();
        else
            UIHelper.Log("Close: TaiXiu UI Controller has been destroyed");
    }

    /// <summary>
    /// Passes the dice faces and the point total to the bowl for display.
    /// </summary>
    public static void SetVis(CasinoVi vi)
    {
        if (TaiXiuUIController.Instance != null)
            TaiXiuUIController.Instance.batdia.SetVisTaiXiu(vi.faces, vi.point);
        else
        {
            UIHelper.Log("SetVis: TaiXiu UI Controller has been destroyed");
        }
    }

    /// <summary>
    /// Does not check Instance; it only plays a sound. When all three faces match, the triple clip
    /// for that face plays regardless of the total: faces 4,4,4 play bo3dongnhat4, not the clip for
    /// 12. Otherwise vi.point picks the clip, with 3–10 using the noxiu clips and 11–18 the notai
    /// clips; faces 2,3,6 with point 11 play notai11. A value outside these ranges plays nothing.
    /// faces needs at least three entries.
    /// </summary>
    public static void SetSound(CasinoVi vi)
    {
        if(vi.faces[0]==vi.faces[1] && vi.faces[0]==vi.faces[2])
        {
            switch (vi.faces[0])
            {
                case 1:
                    SoundManager.instance.Play(AudioList.bo3dongnhat1);
                    break;
                case 2:
                    SoundManager.instance.Play(AudioList.bo3dongnhat2);
                    break;
                case 3:
                    SoundManager.instance.Play(AudioList.bo3dongnhat3);
                    break;
                case 4:
                    SoundManager.instance.Play(AudioList.bo3dongnhat4);
                    break;
                case 5:
                    SoundManager.instance.Play(AudioList.bo3dongnhat5);
                    break;
                case 6:
                    SoundManager.instance.Play(AudioList.bo3dongnhat6);
                    break;
            }
        }
        else
        {
            switch (vi.point)
            {
                case 3:
                    SoundManager.instance.Play(AudioList.noxiu3);
                    break;
                case 4:
                    SoundManager.instance.Play(AudioList.noxiu4);
                    break;
                case 5:
                    SoundManager.instance.Play(AudioList.noxiu5);
                    break;
                case 6:
                    SoundManager.instance.Play(AudioList.noxiu6);
                    break;
                case 7:
                    SoundManager.instance.Play(AudioList.noxiu7);
                    break;
                case 8:
                    SoundManager.instance.Play(AudioList.noxiu8);
                    break;
                case 9:
                    SoundManager.instance.Play(AudioList.noxiu9);
                    break;
                case 10:
                    SoundManager.instance.Play(AudioList.noxiu10);
                    break;
                case 11:
                    SoundManager.instance.Play(AudioList.notai11);
                    break;
                case 12:
                    SoundManager.instance.Play(AudioList.notai12);
                    break;
                case 13:
                    SoundManager.instance.Play(AudioList.notai13);
                    break;
                case 14:
                    SoundManager.instance.Play(AudioList.notai14);
                    break;
                case 15:
                    SoundManager.instance.Play(AudioList.notai15);
                    break;
                case 16:
                    SoundManager.instance.Play(AudioList.notai16);
                    break;
                case 17:
                    SoundManager.instance.Play(AudioList.notai17);
                    break;
                case 18:
                    SoundManager.instance.Play(AudioList.notai18);
                    break;
            }
        }
        
    }

    /// <summary>
    /// pot holds 1-based door numbers. Each matching door is marked as a winner and the rest are
    /// left as they are: SetResult(1, 4) marks doors[0] and doors[3].
    /// </summary>
    public static void SetResult(params int[] pot)
    {
        if (TaiXiuUIController.Instance != null)
            for (int i = 0; i < TaiXiuUIController.Instance.doors.Length; i++)
            {
                if (pot.Contains(i + 1))
                    TaiXiuUIController.Instance.doors[i].SetWin(true);
            }
        else
            UIHelper.Log("SetResult: TaiXiu UI Controller has been destroyed");
    }

    /// <summary>
    /// Unlike SetResult, pot is used here directly as an array index. With animation, eight delayed
    /// calls fire at 0, 0.4, … 2.8 seconds, and each flashes a random door among the first six.
    /// Then at 3.5 seconds the real door is marked with a 0 argument. Without animation, only that
    /// final mark is applied, immediately.
    /// </summary>
    public static void SetLucky(int pot, int rate, bool isAnimate = true)
    {
        if (TaiXiuUIController.Instance != null)
        {
            if (isAnimate)
            {
                for (int i = 0; i < 8; i++)
                {
                    DOVirtual.DelayedCall(0.4f * i, () =>
                    {
                        // Random.Range with int arguments excludes the upper bound, so this picks
                        // 0 to 5.
                        int luckyRandom = UnityEngine.Random.Range(0, 6);
                        TaiXiuUIController.Instance.doors[luckyRandom].SetLucky(true, rate, 0.4f);
                    });
                }

                DOVirtual.DelayedCall(3.5f, () =>
                {
                    TaiXiuUIController.Instance.doors[pot].SetLucky(true, rate, 0f);
                });
            }
            else
            {
                TaiXiuUIController.Instance.doors[pot].SetLucky(true, rate, 0f);

            }
        }
        else
            UIHelper.Log("SetLucky: TaiXiu UI Controller has been destroyed");
    }

    /// <summary>
    /// Seats the given users through InitPlayersUI.
    /// </summary>
    public static void SetUsers(List<UserData> users)
    {
        if (TaiXiuUIController.Instance == null)
        {
            UIHelper.Log("SetUsers: Game UI Controller has been destroyed");
            return;
        }

        TaiXiuUIController.Instance.InitPlayersUI(users);

    }

    /// <summary>
    /// Reads roomData.chipType, so SetRoomData must have stored a room before this runs.
    /// </summary>
    public static void SetPlayersInRoom(List<UserData> users)
    {
        if (TaiXiuUIController.Instance == null)
        {
            UIHelper.Log("SetPlayersInRoom: Game UI Controller has been destroyed");
            return;
        }
        TaiXiuUIController.Instance.playerListView.ClearList();
        TaiXiuUIController.Instance.playerListView.FillData(users,TaiXiuUIController.Instance.roomData.chipType);

    }

    /// <summary>
    /// Only copies the snapshot into the global room and user state. Nothing on screen is
    /// refreshed, and the method does not need the controller to exist.
    /// </summary>
    public static void UpdateRoomData(CasinoTurnData data)
    {
        Global._G.currentRoom.users = data.users;
        Global._G.user.koin = data.user.koin;
        Global._G.user.gold = data.user.gold;
        Global._G.user.buyinKoin = data.user.buyinKoin;
        Global._G.user.buyinGold = data.user.buyinGold;
    }

    public static void UpdateRoomInfo(RoomInfo data)
    {
        Global._G.currentRoom.room = data;
    }

    /// <summary>
    /// roomData is stored even when it is null, but the rebuild runs only for a real room.
    /// ResetBoard clears chips, bets, lucky marks and seats before the chips are replayed, so
    /// calling this again for the same snapshot does not stack chips twice.
    /// </summary>
    public static void SetRoomData(RoomInfo roomData)
    {
        if (TaiXiuUIController.Instance != null)
        {
            TaiXiuUIController.Instance.roomData = roomData;
            if (roomData != null)
            {
                TaiXiuUIController.Instance.ResetBoard();
                TaiXiuUIController.Instance.roomData = roomData;
                // The chip-type icon is hidden for gold rooms and shown otherwise, matching what
                // Awake does for the global room.
                TaiXiuUIController.Instance.chipTypeImg.gameObject.SetActive(roomData.chipType != GameConstants.CHIP_TYPE_GOLD);
                if (roomData.slots != null && roomData.slots.Any())
                {
                    foreach (Slot slot in roomData.slots)
                    {
                        if (slot.bet > 0)
                        {
                            List<int> coins = Ultility.ConvertBet2Chip(slot.bet, roomData.chipType);
                            // coinIndex -1 with the default userId 0 starts the chips from the
                            // seat whose Data.id is 0, or else from anotherTransform. isAnimate
                            // false places them at once with no stagger.
                            TaiXiuUIController.Instance.AddChipsFromUser(slot.pot, coins, -1, isAnimate:false);
                        }
                    }
                    // Copies the door totals and the local user's per-pot bets after the chips are
                    // laid, so the labels match the snapshot.
                    TaiXiuUIController.Instance.UpdateRoomBet(roomData, Global._G.user);
                }



                // The server countdown is used as-is, except that DEAL forces it to 0 while the
                // bowl is shaking.
                int time = roomData.timeCountDown;
                switch ((TaiXiuGameState)roomData.state)
                {
                    case TaiXiuGameState.STOP:
                        TaiXiuUIController.Instance.stateMessage.SetText("Vui lòng đợi ván tiếp theo!");
                        break;
                    case TaiXiuGameState.DEAL:
                        TaiXiuUIController.Instance.stateMessage.SetText("Xóc nào! Xóc nào");
                        time = 0;
                        StartShake();
                        break;
                    case TaiXiuGameState.BET:
                        TaiXiuUIController.Instance.stateMessage.SetText("Bắt đầu nhận cược!");
                        StopShake();
                        break;
                    case TaiXiuGameState.SELL_POT:
                        TaiXiuUIController.Instance.stateMessage.SetText("Cân cửa!");
                        UIHelper.Toast(string.Empty);
                        break;
                    case TaiXiuGameState.END:
                        TaiXiuUIController.Instance.stateMessage.SetText("Kết quả!");
                        // The dice are shown only when the snapshot carries faces; the bowl opens
                        // in END either way.
                        if (roomData.vi != null && roomData.vi.faces != null) SetVis(roomData.vi);
                        Open();
                        break;
                    case TaiXiuGameState.CALCULATE:
                        TaiXiuUIController.Instance.stateMessage.SetText("Xin vui lòng chờ ván mới");
                        break;
                    default:
                        break;
                }
                SetTime(time);
                // UpdateTotalUserBet reads slots[0] and slots[1], so the player counts come from
                // the first two slots.
                TaiXiuUIController.Instance.UpdateTotalUserBet(roomData.slots);
            }
        }
        else
            UIHelper.Log("SetRoomData: Game UI Controller has been destroyed");
    }

    public static RoomInfo GetRoomData()
    {
        if (TaiXiuUIController.Instance == null)
        {
            UIHelper.Log("GetRoomData: Game UI Controller has been destroyed");
            return null;
        }
        return TaiXiuUIController.Instance.roomData;
    }

    public static _PlayerScript GetUser()
    {
        if (TaiXiuUIController.Instance == null)
        {
            UIHelper.Log("GetRoomData: Game UI Controller has been destroyed");
            return null;
        }
        return TaiXiuUIController.Instance.currentUser;
    }

    /// <summary>
    /// Linear search over the seat slots by Data.id that returns the first match, or null. Every
    /// slot's Data is dereferenced, so each slot needs Data assigned.
    /// </summary>
    public static _PlayerScript GetUserById(int idPlayer)
    {
        if (TaiXiuUIController.Instance == null)
        {
            UIHelper.Log("GetRoomData: Game UI Controller has been destroyed");
            return null;
        }

        for (int i = 0; i < TaiXiuUIController.Instance.listUserToShow.Length; i++)
        {
            if (TaiXiuUIController.Instance.listUserToShow[i].Data.id == idPlayer)
            {
                return TaiXiuUIController.Instance.listUserToShow[i];
            }
        }
        return null;
    }

    public static void SetChat(RootChatData data)
    {
        if (TaiXiuUIController.Instance == null)
        {
            UIHelper.Log("SetUIPlayers: Game UI Controller has been destroyed");
            return;
        }
        TaiXiuUIController.Instance.chatViewHelper.FillData(data,true);
    }

    /// <summary>
    /// doorIndex is 1-based. With nine doors, GetDoor(9) returns doors[8] and GetDoor(10) returns
    /// null.
    /// </summary>
    public static Door GetDoor(int doorIndex)
    {
        if (Instance == null)
        {
            UIHelper.Log("GetDoor: Game UI Controller has been destroyed");
            return null;
        }

        if (doorIndex <= Instance.doors.Length)
        {
            return Instance.doors[doorIndex - 1];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// A null list is ignored. Otherwise it replaces the stored history, trims it to nine and
    /// pushes it to the panel.
    /// </summary>
    public static void SetHistory(List<CasinoVi> hisData)
    {
        if (TaiXiuUIController.Instance == null)
        {
            UIHelper.Log("SetHistory: Game UI Controller has been destroyed");
            return;
        }
        if (hisData != null)
        {
            TaiXiuUIController.Instance.historyData = hisData;
            TaiXiuUIController.Instance.UpdateHistory();
        }
    }

    /// <summary>
    /// Appends without trimming or refreshing the panel, and relies on Start having created the
    /// list. The next UpdateHistory trims it and shows it.
    /// </summary>
    public static void AddHistory(CasinoVi hisData)
    {
        if (TaiXiuUIController.Instance == null)
        {
            UIHelper.Log("AddHistory: Game UI Controller has been destroyed");
            return;
        }
        if (hisData != null)
        {
            TaiXiuUIController.Instance.historyData.Add(hisData);
        }
    }


    /// <summary>
    /// popupUserInfo is created only by Avatar_Click or Avatar_Click2, so this needs one of them to
    /// have run first.
    /// </summary>
    public static void SetUserInfo(RootUserInfo data)
    {
        if (TaiXiuUIController.Instance != null)
            TaiXiuUIController.Instance.popupUserInfo.displayInfo(data);
        else
            UIHelper.Log("SetUserInfo: TaiXiu UI Controller has been destroyed");
    }

    /// <summary>
    /// Instance is set first so that static calls made during the rest of setup, and any made
    /// later, find this controller. The OnSizeChanged subscription is removed in OnLeaveScene.
    /// </summary>
    void Awake()
    {
        TaiXiuUIController.Instance = this;

        UIHelper.Init(this.gameObject);
        // Reads Global._G.currentRoom.room here, so the global room must be filled before this
        // scene wakes.
        chipTypeImg.gameObject.SetActive(Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD);
        for (int i = 0; i < chipPrefabs.Length; i++)
        {
            chipPrefabs[i].CreatePool(2000);
        }

        UIHelper.instance.OnSizeChanged += Instance_OnSizeChanged;

        // Kiem tra livestream
        string streamUrl = string.Empty;
        if (Global._G.currStreamer != null)
        {
            streamUrl = Global._G.currStreamer.rtmp_url;
        }
        // A stream URL is assigned only when a streamer exists and the player has no path yet, and
        // playback starts only if the path it ends up with is not empty.
        if (Global._G.currStreamer != null && Global._G.currStreamer.rtmp_url != null && streamVideo.GetComponent<UniversalMediaPlayer>().Path.Length == 0)
        {
            streamVideo.GetComponent<UniversalMediaPlayer>().gameObject.SetActive(true);
            streamVideo.GetComponent<UniversalMediaPlayer>().Path = streamUrl;
            if (streamVideo.GetComponent<UniversalMediaPlayer>().Path.Length > 0)
            {
                streamVideo.GetComponent<UniversalMediaPlayer>().Play();
            }
        }
    }



    /// <summary>
    /// Waits one second after a size change and then re-lays every chip at the new screen
    /// positions, without animation. Area chips are scattered around chipsTransform[4] by up to ±1
    /// horizontally and ±0.4 vertically.
    /// </summary>
    private void Instance_OnSizeChanged()
    {
        DOVirtual.DelayedCall(1.0f, () =>
        {
            for (int i = 0; i < doors.Length; i++)
            {
                int count = 0;
                foreach (var item in doors[i].chipOnArea)
                {
                    Vector3 randomVector = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-0.4f, 0.4f), 0f);
                    item.SetPosition(doors[i].chipsTransform[4].position + randomVector, false, 0f, false, 0f);
                    count++;
                }
                count = 0;
                // One counter per chip type. Each column chip sits 0.01 higher than the one before
                // it in its type, capped at 40 steps: the third type-2 chip gets 0.02 and the 45th
                // gets 0.40.
                int[] perColumn = new int[doors[i].chipPerColumns.Length];
                foreach (var item in doors[i].chipOnColumn)
                {
                    Vector3 stackOffset = Vector3.up * (Mathf.Min(perColumn[item.chipIndex]++, 40) * 0.01f);
                    item.SetPosition(doors[i].chipsTransform[item.chipIndex].position + stackOffset, false, 0f, false, 0f);
                    count++;
                }
            }
        });
    }

    #region UNITY MESSAGES

    /// <summary>
    ///游戏开始时
    /// </summary>
    void Start()
    {
        // Outside location "VN", or while under review, the stream and its toggle are hidden and
        // the static background is shown instead.
        if (Global._G.underReview || Global._G.location != "VN")
        {
            streamVideo.gameObject.SetActive(false);
            bgVideoDefault.gameObject.SetActive(false);
            bgGameToggle.gameObject.SetActive(true);
            videoToggle.gameObject.SetActive(false);
        }
        // These lists are created here and not in Awake, so AddHistory, UpdateHistory and AddChips
        // for owner chips depend on Start having run.
        ownerCoins = new List<GameObject>();
        historyData = new List<CasinoVi>();
             

        string[] vndCoins = new string[Ultility.listMoney.Length];
        for (int i = 0; i < Ultility.listMoney.Length; i++)
        {
            // Each label is the listMoney multiple times the room minBet: an entry of 5 with a
            // minBet of 1000 is formatted from 5000.
            vndCoins[i] = Ultility.FormatNumber(Ultility.listMoney[i] * Global._G.currentRoom.room.minBet);
        }
        // Button i uses vndCoins[i], so there must not be more chip buttons than listMoney
        // entries. The labels are applied only in gold rooms.
        for (int i = 0; i < chipButtons.Length; i++)
        {
            if (Global._G != null && Global._G.currentRoom != null && Global._G.currentRoom.room != null)
            {
                if (Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD)
                    chipButtons[i].SetText(vndCoins[i]);
                else
                    continue;
            }
        }

        UpdateChipStage();
        // Leaves one-tap chip mode: all chip highlights go off and the second Image under the
        // button is hidden with alpha 0. Index 0 is skipped because GetComponentsInChildren
        // includes the button's own Image first.
        this.destroyChipButton.onClick.AddListener(() =>
        {
            foreach (ChipButton chipButton in chipButtons)
            {
                chipButton.lightChip.gameObject.SetActive(false);
            }
            isChipButtonBet = false;
            Image panelDeleteBet = this.destroyChipButton.GetComponentsInChildren<Image>()[1];
            Color color = panelDeleteBet.color;
            color.a = 0;
            panelDeleteBet.color = color;
        });

        if (videoToggle != null && streamVideo != null)
        {
            // Switches between the live stream over its background and the static game background,
            // starting or stopping the player to match.
            Instance.videoToggle.onValueChanged.AddListener((bool toggle) =>
           {
               if (videoToggle.isOn)
               {
                   bgVideoDefault.gameObject.SetActive(true);
                   streamVideo.GetComponent<UniversalMediaPlayer>().Play();
                   bgGameToggle.gameObject.SetActive(false);
               }
               else
               {
                   bgGameToggle.gameObject.SetActive(true);
                   streamVideo.GetComponent<UniversalMediaPlayer>().Stop();
                   bgVideoDefault.gameObject.SetActive(false);
               }

           });
        }
         
        
        Instance.donateBtn.onClick.AddListener(() =>
        {
            Instance.showDonateStreamer();
        });
        
        // Flips the global mute flag and shows the matching icon. The icon shows the state after
        // the click.
        Instance.soundSetting.onClick.AddListener(() =>
        {
            if (SoundManager.isMute)
            {
                soundSetting.image.sprite = musicOnImage;
                SoundManager.isMute = false;
            }
            else
            {
                soundSetting.image.sprite = musicOffImage;
                SoundManager.isMute = true;
            }
        });

      
        // Each lambda reads Data.id when it is clicked, not when it is registered, so a seat that
        // is refilled later opens the new occupant's info.
        Instance.currentUser.GetComponent<Button>().onClick.AddListener(() => Instance.Avatar_Click2(Instance.currentUser.Data.id));
        foreach (var player in Instance.listUserToShow)
        {
            player.GetComponent<Button>().onClick.AddListener(() => Instance.Avatar_Click2(player.Data.id));
        }
        Instance.backBtn.onClick.AddListener(() => Instance.BackClick());
        this.RoomId.text = "#" + Global._G.currentRoom.room.id;
        InitRoomInfo();
    }
    /// <summary>
    /// Seats whoever the global room list holds at the time Start runs.
    /// </summary>
    void InitRoomInfo()
    {
        SetUsers(Global._G.currentRoom.users);
    }
    /// <summary>
    /// Cap nhap so nguoi choi cua
    /// </summary>
    /// <param name="slots"></param>
    public void UpdateTotalUserBet(List<Slot> slots)
    {
        doors[0].SetTotalUser(slots[0].count);
        doors[1].SetTotalUser(slots[1].count);
    }
    public void ResetTotalUserBet()
    {
        
        doors[0].SetTotalUser(0);
        doors[1].SetTotalUser(0);
    }
    /// <summary>
    /// Chips are copied out of each door before that door is reset, and they are recycled only
    /// afterwards, so recycling never runs while a door's collections are being enumerated.
    /// </summary>
    void ClearChips()
    {
        /* Destroy chip in area or column */
        try
        {
            List<GameObject> chipPulls = new List<GameObject>();
            for (int i = 0; i < doors.Length; i++)
            {
                foreach (var item in doors[i].chipOnArea)
                {
                    chipPulls.Add(item.gameObject);
                }
                foreach (var item in doors[i].chipOnColumn)
                {
                    chipPulls.Add(item.gameObject);
                }
                doors[i].Reset();
            }
            foreach (var item in chipPulls)
            {
                item.Recycle();
            }
        }
        catch (Exception ex)
        {
            UIHelper.Log("TaiXiuUIController/ClearChips: " + ex.Message);
        }

        /* Destroy chip in chips panel */
        try
        {
            GameObject[] chips = GameObject.FindGameObjectsWithTag("chip");
            if (chips.Any())
            {
                foreach (GameObject go in chips)
                    go.Recycle();
            }
        }
        catch (Exception ex)
        {
            UIHelper.Log("TaiXiuUIController/ClearChips: " + ex.Message);
        }
    }

    /// <summary>
    /// Adds one pooled chip per entry in coins to a door. It plays one drop sound per call, not one
    /// per chip.
    /// </summary>
    void AddChips(List<int> coins, Vector3 from, Door door, bool isOwner, bool beDelay, bool isAnimate, int userId)
    {
        float delayTime = 0.0f;
        // With more than three chips, chip i is delayed by i times 2 divided by the count, so the
        // batch spreads over under two seconds: 8 chips arrive 0.25 s apart, the last at 1.75 s.
        // With three or fewer chips, or when beDelay is false, all spawn at once.
        if (coins.Count > 3)
        {
            delayTime = 2.0f / coins.Count;
        }
        SoundManager.instance.Play(AudioList.dropcoin);
        for (int i = 0; i < coins.Count; i++)
        {
            // The callback may run later, and C# shares one for-loop variable across iterations,
            // so without this copy every delayed spawn would read the final value of i.
            int tempIndex = i;
            TweenCallback spawnChip = () =>
            {
                int currentTypeIndex = coins[tempIndex];
                GameObject chip = chipPrefabs[currentTypeIndex].Spawn();
                ChipSprite chipSprite = chip.GetComponent<ChipSprite>();
                chip.transform.SetParent(chipsPanelTransform, false);
                chip.transform.position = from;
                chipSprite.isOwner = isOwner;
                chipSprite.userId = userId;
                chipSprite.chipIndex = currentTypeIndex;
                Vector3 stackOffset = Vector3.zero;

                // The type's current count is read when the spawn actually runs, so staggered
                // chips stack on top of those added by earlier callbacks. The height grows 0.01
                // per chip and stops at 40.
                stackOffset = Vector3.up * (Mathf.Min(door.ChipCountAt(currentTypeIndex), 40) * 0.01f);
                // Once a type already has 40 chips, a chip from another player gets the flag set
                // and a last argument of 400 instead of 0. Owner chips always take the normal
                // path.
                chipSprite.SetPosition(door.chipsTransform[currentTypeIndex].position + stackOffset, isAnimate, 0f, door.ChipCountAt(currentTypeIndex) >= 40 && !isOwner, door.ChipCountAt(currentTypeIndex) < 40 ? 0 : 400);

                if (door.ChipCountAt(currentTypeIndex) < 40 || isOwner)
                {
                    if (isOwner)
                        this.ownerCoins.Add(chip);
                }
                // The flag is false only for a chip from another player arriving when its type
                // already holds 40 or more.
                door.AddChip(currentTypeIndex, chipSprite, !(door.ChipCountAt(currentTypeIndex) >= 40 && !isOwner));
            };

            if (delayTime > 0.0f && beDelay == true)
            {
                float delay = delayTime * i;
                DOVirtual.DelayedCall(delay, spawnChip).SetId(AddChipsTweenId);
            }
            else
            {
                spawnChip();
            }
        }
    }

    /// <summary>
    /// Unsubscribes first so a pending size change does not re-lay chips that ResetBoard has just
    /// recycled.
    /// </summary>
    public void OnLeaveScene()
    {
        UIHelper.instance.OnSizeChanged -= Instance_OnSizeChanged;
        Instance.ResetBoard();
    }

    /// <summary>
    /// Reset Data UI, #Note: Call this when player out of room
    /// </summary>
    public void ResetBoard()
    {
        ClearChips();
        foreach (var door in doors)
        {
            door.SetAllBet(0L);
            door.SetCurrentUserBet(0L);
            door.SetLucky(false, 2, 0.0f);
        }
        if (currentUser != null)
        {
            currentUser.Reset();
            currentUser.SetReady(true);
            currentUser.SetTurn(false, 0f);
            currentUser.SetStatus(string.Empty);
        }
        foreach (var item in listUserToShow)
        {
            if(item!=null)
            {
                item.Reset();
                item.SetReady(true);
                item.SetTurn(false, 0f);
                item.SetStatus(string.Empty);
            }
            
        }
    }

    /// <summary>
    /// doorIndex is 1-based and only its upper bound is checked. Ownership is inferred from the
    /// source: a chip-button bet (coinIndex not -1) counts as the local user's. Otherwise the chips
    /// start at the seat of userId, or at anotherTransform when no seat shows that user.
    /// </summary>
    public void AddChipsFromUser(int doorIndex, List<int> coins, int coinIndex = -1, bool isAnimate = true, int userId = 0)
    {
        Vector3 fromPosition = new Vector3();
        if (doorIndex > doors.Length)
        {
            UIHelper.Log($"{this.GetType().Name} AddChips: doorIndex is out of array 'doors'");
            return;
        }
        _PlayerScript currentPlayer = TaiXiuUIController.GetUserById(userId);

        if (coinIndex == -1)
        {
            if (currentPlayer != null)
                fromPosition = currentPlayer.gameObject.transform.position;
            else
                fromPosition = anotherTransform.position;
        }
        else
        {
            if (coinIndex != -1)
                fromPosition = chipButtons[coinIndex].gameObject.transform.position;
            else
                fromPosition = anotherTransform.position;
        }
        // isAnimate is passed as both beDelay and isAnimate, so a non-animated replay also skips
        // the stagger.
        AddChips(coins, fromPosition, doors[doorIndex - 1], coinIndex != -1, isAnimate, isAnimate, userId);

    }

    /// <summary>
    /// Each slot's total is written to doors[pot - 1], and a pot beyond the door count is logged
    /// and skipped. Then, if a user is given, the nine per-pot user bets are written to doors[0]
    /// through doors[8], and the seat shows user.gold.
    /// </summary>
    public void UpdateRoomBet(RoomInfo room, UserData user = null)
    {
        if (room.slots == null || !room.slots.Any())
        {
            UIHelper.Log("UpdateRoomBet: slots is null or empty");
            return;
        }

        foreach (var slot in room.slots)
        {
            if (slot.pot > doors.Length)
            {
                UIHelper.Log($"{this.GetType().Name} UpdateRoomBet: 'pot' is out of array 'doors'");
                continue;
            }
            doors[slot.pot - 1].SetAllBet(slot.bet);
        }

        if (user != null)
        {
            if (user.properties != null)
            {
                doors[0].SetCurrentUserBet(user.properties.pot_bet_1);
                doors[1].SetCurrentUserBet(user.properties.pot_bet_2);
                doors[2].SetCurrentUserBet(user.properties.pot_bet_3);
                doors[3].SetCurrentUserBet(user.properties.pot_bet_4);
                doors[4].SetCurrentUserBet(user.properties.pot_bet_5);
                doors[5].SetCurrentUserBet(user.properties.pot_bet_6);
                doors[6].SetCurrentUserBet(user.properties.pot_bet_7);
                doors[7].SetCurrentUserBet(user.properties.pot_bet_8);
                doors[8].SetCurrentUserBet(user.properties.pot_bet_9);
            }
            currentUser.SetCoin(user.gold);
        }
    }

    /// <summary>
    /// Chips fly from the host position with animation but without stagger, tagged with userId 0.
    /// An empty coin list does nothing.
    /// </summary>
    public void AddChipFromHost(int doorIndex, List<int> coins, bool isOwner)
    {
        if (doorIndex > doors.Length)
        {
            UIHelper.Log($"{this.GetType().Name} AddChips: doorIndex is out of array 'doors'");
            return;
        }

        if (coins.Any())
        {
            AddChips(coins, hostTransform.position, doors[doorIndex - 1], isOwner, false, true, 0);
        }
    }

    /// <summary>
    /// pots lists the 1-based doors to keep. Every other door sends all its chips to the host and
    /// is reset: TakeChipToHost(1, 4) clears every door except doors[0] and doors[3].
    /// </summary>
    public void TakeChipToHost(params int[] pots)
    {
        for (int i = 0; i < doors.Length; i++)
        {
            if (pots.Contains(i + 1))
            {
                continue;
            }

            foreach (ChipSprite chip in doors[i].chipOnArea)
            {
                chip.SetPosition(hostTransform.position, true, 0f, true, 0f);
            }
            foreach (ChipSprite chip in doors[i].chipOnColumn)
            {
                chip.SetPosition(hostTransform.position, true, 0f, true, 0f);
            }
            doors[i].Reset();
        }
    }

    /// <summary>
    /// Only the listed 1-based doors pay out. Other players' chips go to anotherTransform and the
    /// local user's to the chip-type icon, each delayed in 0.1 s steps.
    /// </summary>
    public void TakeChipToUser(int[] pots, List<UserData> lstUser)
    {
        for (int i = 0; i < doors.Length; i++)
        {
            if (pots.Contains(i + 1))
            {
                int distance = 0;
                int count = 0;
                foreach (ChipSprite chip in doors[i].chipOnArea)
                {
                    // distance counts every chip on the door, count only the owner's, and both
                    // carry on from the area list into the column list. The 17th chip, if it
                    // belongs to another player, has distance 16, which wraps to 1 and gives a 0.1
                    // s delay, so no chip waits longer than 1.4 s.
                    chip.SetPosition(!chip.isOwner ? anotherTransform.position : chipTypeImg.transform.position, true, (!chip.isOwner ? distance % 15 : count % 5) * 0.1f, true, 0f);
                    distance++;
                    if (chip.isOwner)
                        count++;
                }
                foreach (ChipSprite chip in doors[i].chipOnColumn)
                {
                    chip.SetPosition(!chip.isOwner ? anotherTransform.position : chipTypeImg.transform.position, true, (!chip.isOwner ? distance % 15 : count % 5) * 0.1f, true, 0f);
                    distance++;
                    if (chip.isOwner)
                        count++;
                }
                doors[i].Reset();
            }
        }
    }

    /// <summary>
    /// Picks where the refunded chips fly: the local seat, a visible seat holding this user, or
    /// anotherTransform. It dereferences currentUser.Data and each slot's Data.
    /// </summary>
    public void ClearBet(UserData data)
    {
        if (data.id == currentUser.Data.id)
        {
            ClearBetUser(this.currentUser.transform, data);
        }
        else
        {
            int isHasUserDisplay = 0;
            foreach (var item in listUserToShow)
            {
                if (item.Data.id == data.id)
                {
                    ClearBetUser(item.transform, data);
                    isHasUserDisplay = 1;
                    break;
                }
            }

            if (isHasUserDisplay == 0)
                ClearBetUser(TaiXiuUIController.Instance.anotherTransform, data);
        }
    }

    /// <summary>
    /// Only decreases are animated, for each of the nine pots. The amount is the old bet minus the
    /// new one, and each pot is handled on its own.
    /// </summary>
    private void ClearBetUser(Transform playerTransform, UserData data)
    {
        // Needs both oldProperties and properties. With an old value of 500 and a new one of 200,
        // 300 flies back from pot 1; an unchanged or larger value sends nothing.
        if (data.oldProperties.pot_bet_1 > data.properties.pot_bet_1)
        {
            ClearBetByPot(playerTransform, 1, data.oldProperties.pot_bet_1 - data.properties.pot_bet_1);
        }
        if (data.oldProperties.pot_bet_2 > data.properties.pot_bet_2)
        {
            ClearBetByPot(playerTransform, 2, data.oldProperties.pot_bet_2 - data.properties.pot_bet_2);
        }
        if (data.oldProperties.pot_bet_3 > data.properties.pot_bet_3)
        {
            ClearBetByPot(playerTransform, 3, data.oldProperties.pot_bet_3 - data.properties.pot_bet_3);
        }
        if (data.oldProperties.pot_bet_4 > data.properties.pot_bet_4)
        {
            ClearBetByPot(playerTransform, 4, data.oldProperties.pot_bet_4 - data.properties.pot_bet_4);
        }
        if (data.oldProperties.pot_bet_5 > data.properties.pot_bet_5)
        {
            ClearBetByPot(playerTransform, 5, data.oldProperties.pot_bet_5 - data.properties.pot_bet_5);
        }
        if (data.oldProperties.pot_bet_6 > data.properties.pot_bet_6)
        {
            ClearBetByPot(playerTransform, 6, data.oldProperties.pot_bet_6 - data.properties.pot_bet_6);
        }
        if (data.oldProperties.pot_bet_7 > data.properties.pot_bet_7)
        {
            ClearBetByPot(playerTransform, 7, data.oldProperties.pot_bet_7 - data.properties.pot_bet_7);
        }
        if (data.oldProperties.pot_bet_8 > data.properties.pot_bet_8)
        {
            ClearBetByPot(playerTransform, 8, data.oldProperties.pot_bet_8 - data.properties.pot_bet_8);
        }
        if (data.oldProperties.pot_bet_9 > data.properties.pot_bet_9)
        {
            ClearBetByPot(playerTransform, 9, data.oldProperties.pot_bet_9 - data.properties.pot_bet_9);
        }
    }

    /// <summary>
    /// Spawns new chips for the refunded value at the door's stack positions and flies them to the
    /// player. The chips already on the door stay, unless the door's total is now 0, in which case
    /// all of them are recycled and the door is reset.
    /// </summary>
    private void ClearBetByPot(Transform playerTransform, int pot, int value)
    {
        List<int> coins = Ultility.ConvertBet2Chip(value, Global._G.currentRoom.room.chipType);
        foreach (int currentTypeIndex in coins)
        {
            GameObject chip = chipPrefabs[currentTypeIndex].Spawn();
            ChipSprite chipSprite = chip.GetComponent<ChipSprite>();
            chip.transform.SetParent(chipsPanelTransform, false);
            chip.transform.position = doors[pot - 1].chipsTransform[currentTypeIndex].position;
            chipSprite.SetPosition(playerTransform.position, true, 0f, true, 0f);
        }
        if (doors[pot - 1].GetBetAmount() == 0)
        {
            try
            {
                /* Destroy chip in area or column */
                foreach (ChipSprite sprite in doors[pot - 1].chipOnColumn)
                {
                    sprite.gameObject.Recycle();
                }
                foreach (ChipSprite sprite in doors[pot - 1].chipOnArea)
                {
                    sprite.gameObject.Recycle();
                }
                doors[pot - 1].Reset();
            }
            catch (Exception ex)
            {
                UIHelper.Log("TaiXiuUIController/ClearChips: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// The popup is instantiated once under the current canvas and shown again on later clicks.
    /// </summary>
    public void BuyCoinClick()
    {
        if (topupPopup == null)
        {
            this.topupPopup = Instantiate(this.popupTopup);
            this.topupPopup.transform.SetParent(UIHelper.GetCurrentCanvas(), false);
        }
        this.topupPopup.GetComponent<popup_topup>().OnShow();
    }

    /// <summary>
    /// BetClick and BackClick both read this state.
    /// </summary>
    public void SetState(int state)
    {
        TaiXiuUIController.Instance.roomData.state = state;
    }
    /// <summary>
    /// 接收下注的callback
    /// </summary>
    /// <param name="doorIndex"></param>
    public void BetClick(int doorIndex)
    {

        if (roomData.state != (int)TaiXiuGameState.BET)
        {
            toastMessage.SetText("Hết thời gian đặt cửa!", 2);
            return;
        }
        if (Global._G.user.gold < Global._G.currentRoom.room.minBet)
        {
            toastMessage.SetText("Không đủ tiền!", 2);
            return;
        }
        if (isChipButtonBet)
        {
            long coin = 0;
            if (Global._G.currentRoom != null && Global._G.currentRoom.room != null)
            {
                // The amount is the selected listMoney multiple times minBet. The chip-type factor
                // is 1 in both branches, so gold and other rooms compute the same value.
                coin = Ultility.listMoney[coinSelected] * (long)Global._G.currentRoom.room.minBet * ((Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD) ? 1 : 1);
            }

            // Only a timeout callback is passed, so the board changes only when the server answers
            // through other handlers.
            BuildWarpHelper.CASINO_SetBet(doorIndex + 1, coin, () => { UIHelper.Log("CASINO_SetBet is time out"); });
        }
        else
        {
            // Without a selected chip, the bet form opens on its preset-value page, with the entry
            // cleared and the target pot set.
            betForm.gameObject.SetActive(true);
            betForm.valueGroup.gameObject.SetActive(true);
            betForm.numGroup.gameObject.SetActive(false);
            betForm.changeBtn.GetComponentInChildren<Text>().text = "Nhập số";
            betForm.DestroyValue();
            betForm.SetPotId(doorIndex + 1);
        }
    }

    /// <summary>
    /// Enters one-tap mode with the chosen chip. The second Image under the destroy button is made
    /// visible again, the reverse of the Start listener.
    /// </summary>
    public void CoinClick(int coinIndex)
    {
        coinSelected = coinIndex;
        UpdateChipStage();
        isChipButtonBet = true;
        Image panelDeleteBet = this.destroyChipButton.GetComponentsInChildren<Image>()[1];
        Color color = panelDeleteBet.color;
        color.a = 255f;
        panelDeleteBet.color = color;
    }
    /// <summary>
    /// Sums the local user's bet across every door. BackClick uses it to allow leaving at once when
    /// it is 0.
    /// </summary>
    public long GetTotalUserBet()
    {
        long userBetTotal = 0;
        foreach (Door door in doors)
        {
            userBetTotal += door.GetUserBetAmount();
        }
        return userBetTotal;
    }
    public void BackClick()
    {
        // Leaving is immediate when no round is running (UNKNOW or STOP), the user has no bet on
        // the board, or the user is alone in the room. Otherwise each click toggles a leave
        // registration.
        if (Instance.roomData.state == (int)TaiXiuGameState.UNKNOW || Instance.roomData.state == (int)TaiXiuGameState.STOP || Instance.GetTotalUserBet() == 0 || Global._G.currentRoom.users.Count == 1)
        {
            Instance.LeaveRoomReq();
        }
        else
        {
            // GetComponentInChildren checks the button's own GameObject first, so the Image it
            // changes is the first one found starting there.
            Image panelSubLeaveRoom = Instance.backBtn.GetComponentInChildren<Image>();
            Color color = panelSubLeaveRoom.color;
            color.a = !Instance.subLeaveRoom ? 255 : 0;
            panelSubLeaveRoom.color = color;
            Instance.toastMessage.SetText(!Instance.subLeaveRoom ? "Đăng ký rời bàn thành công!" : "Đã hủy đăng ký rời bàn!", 2);
            Instance.subLeaveRoom = !Instance.subLeaveRoom;
        }
    }
    public void LeaveRoomReq()
    {

        BuildWarpHelper.LeaveRoom(() => { UIHelper.Log("Leave room is timeout"); });
    }

    /// <summary>
    /// Keeps the latest nine results by dropping from the front: twelve entries lose the three
    /// oldest.
    /// </summary>
    public void UpdateHistory()
    {
        while (historyData.Count > 9)
        {
            historyData.RemoveAt(0);
        }
        historyPanel.SetData(historyData);
    }


    public void SoundClick()
    {
        UIHelper.Toast("Chức năng chưa được hoàn thiện");
    }

    public void SettingClick()
    {
        UIHelper.Toast("Chức năng chưa được hoàn thiện");
    }

    public void showDonateStreamer()
    {
        donateGroup.SetActive(true);
    }

    /// <summary>
    /// Clear the current bet
    /// </summary>
    public void ClearBetClick()
    {

        UIHelper.Loading(true);
        BuildWarpHelper.CASINO_ClearBet(() =>
           {
               UIHelper.Log("CASINO_ClearBet is time out");
               UIHelper.Loading(false);
           });

    }
    #region Player avatar
    /// <summary>
    /// Only index 0 sets the request, and then to the local user. The popup is created once, filled
    /// with the local user's data, shown, and moved under the current canvas.
    /// </summary>
    public void Avatar_Click(int index)
    {

        userRequest request = new userRequest();
        RootUserInfo userInfor = new RootUserInfo();

        if (index == 0)
        {
            request.userId = Global._G.user.id;
            userInfor.user = Global._G.user;
        }
        if (request.userId > 0)
        {
            request.userId = Global._G.user.id;
            userInfor.user = Global._G.user;
            TemplateWarpRequestBuilder.getUserInfo(request);
            if (this.popupUserInfo == null)
            {
                this.popupUserInfo = Instantiate(this.popupUserPrefab).GetComponent<popup_userInfo>();
            }
            this.popupUserInfo.displayInfo(userInfor);
            this.popupUserInfo.displayType(true, false);
            this.popupUserInfo.OnShow(0);
            this.popupUserInfo.transform.SetParent(UIHelper.GetCurrentCanvas(), false);
        }
    }

    /// <summary>
    /// Requests info for userId, but the popup first shows the local user's data. SetUserInfo
    /// refills the same popup instance. Ids of 0 or below do nothing.
    /// </summary>
    public void Avatar_Click2(int userId)
    {

        userRequest request = new userRequest();
        RootUserInfo userInfor = new RootUserInfo();
        userInfor.user = Global._G.user;
        request.userId = userId;

        if (request.userId > 0)
        {
            TemplateWarpRequestBuilder.getUserInfo(request);
            if (this.popupUserInfo == null)
            {
                this.popupUserInfo = Instantiate(this.popupUserPrefab).GetComponent<popup_userInfo>();
            }
            this.popupUserInfo.displayInfo(userInfor);
            this.popupUserInfo.displayType(true, false);
            this.popupUserInfo.OnShow(0);
            this.popupUserInfo.transform.SetParent(UIHelper.GetCurrentCanvas(), false);
        }
    }
    #endregion

    /// <summary>
    /// Only users whose gold is strictly above minBet are seated here, whereas OnNotifyJoinRoom
    /// seats at minBet or above. The local user goes to currentUser and its coin always shows gold.
    /// Other users' seats show koin unless the room uses gold.
    /// </summary>
    private void InitPlayersUI(List<UserData> users)
    {
        foreach (var u in users)
        {
            if (u.gold > Global._G.currentRoom.room.minBet)
            {
                if (u.id == Global._G.user.id)
                {
                    currentUser.gameObject.SetActive(true);
                    if (currentUser.Data == null)
                    {
                        currentUser.Data = u;
                    }
                    else
                    {
                        currentUser.Data.gold = u.gold;
                        currentUser.Data.koin = u.koin;
                    }
                    currentUser.SetData(u);
                    currentUser.SetCoin(u.gold);
                    currentUser.SetChipType(Global._G.currentRoom.room.chipType);
                    currentUser.SetReady(true);
                    currentUser.SetTurn(false, 0f);
                    currentUser.SetStatus(string.Empty);
                }
                else
                {
                    // Slots are scanned in order, and the first slot that is either inactive or
                    // already holds this user takes them. Active slots have Data dereferenced.
                    foreach (var other in listUserToShow)
                    {


                        if (!other.gameObject.activeSelf)
                        {

                            other.gameObject.SetActive(true);
                            other.Data = u;
                            other.SetData(u);
                            other.SetCoin((Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD) ? u.koin : u.gold);
                            other.SetChipType(Global._G.currentRoom.room.chipType);
                            other.SetReady(true);
                            other.SetTurn(false, 0f);
                            other.SetStatus(string.Empty);
                            break;
                        }

                        if (other.Data.id == u.id)
                        {

                            other.Data.gold = u.gold;
                            other.Data.koin = u.koin;
                            other.SetData(u);
                            other.SetCoin((Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD) ? u.koin : u.gold);
                            other.SetChipType(Global._G.currentRoom.room.chipType);
                            other.SetReady(true);
                            other.SetTurn(false, 0f);
                            other.SetStatus(string.Empty);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the seat of each listed user who is no longer in the global room list, or whose gold
    /// has fallen below minBet.
    /// </summary>
    public void UpdatePlayersUI(List<UserData> users)
    {
        foreach (var u in users)
        {
            if (!isPlayerInRoom(u.id) || u.gold < Global._G.currentRoom.room.minBet)
            {
                RemovePlayerUI(u.id);
            }
        }
    }

    private bool isPlayerInRoom(int userId)
    {
        foreach (var u in Global._G.currentRoom.users)
        {
            if (u.id == userId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends the user only when no entry with the same id exists, which keeps the ids in the room
    /// list unique.
    /// </summary>
    public void UpdateUserCurrRoom(UserData user)
    {
        foreach (var u in Global._G.currentRoom.users)
        {
            if (u.id == user.id)
            {
                return;
            }
        }
        Global._G.currentRoom.users.Add(user);
    }

    public void RemoveUserCurrRoom(int userId)
    {
        foreach (var u in Global._G.currentRoom.users)
        {
            if (u.id == userId)
            {
                // The break right after Remove is required: changing a List during foreach makes
                // the next MoveNext throw InvalidOperationException.
                Global._G.currentRoom.users.Remove(u);
                break;
            }
        }
    }

    /// <summary>
    /// Only the visible seat slots are searched, never currentUser. A freed slot is refilled with
    /// the next unseated user, or cleared with a fresh UserData and hidden.
    /// </summary>
    public void RemovePlayerUI(int userId)
    {

        foreach (var other in Instance.listUserToShow)
        {

            if (other.Data.id == userId)
            {
                UserData user = GetUserNotShow();
                if (user != null)
                {
                    other.Data = user;
                    other.SetData(user);
                    other.SetCoin((Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD) ? user.koin : user.gold);
                    other.SetChipType(Global._G.currentRoom.room.chipType);
                    other.SetReady(true);
                    other.SetTurn(false, 0f);
                    other.SetStatus(string.Empty);
                }
                else
                {
                    other.Data = new UserData();
                    other.gameObject.SetActive(false);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first user in the room list who is neither the room owner nor the local user and
    /// is not held by any slot, including hidden ones. room.ownerUser must be set.
    /// </summary>
    private UserData GetUserNotShow()
    {
        foreach (var u in Global._G.currentRoom.users)
        {
            bool isOtherPlayer = u.id != Global._G.currentRoom.room.ownerUser.id && u.id != Global._G.user.id;
            if (isOtherPlayer)
            {
                bool isShown = false;

                foreach (var p in listUserToShow)
                {
                    if (u.id == p.Data.id)
                    {
                        isShown = true;
                        break;
                    }
                }
                if (!isShown)
                {
                    return u;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The user is always added to the room list and the join line is always logged. A seat is
    /// given only when the user is not local, has at least minBet gold, and an inactive slot
    /// exists.
    /// </summary>
    public void OnNotifyJoinRoom(Room data)
    {
        if (Instance == null)
        {
            return;
        }
        UpdateUserCurrRoom(data.user);
        if (data.user.id != Global._G.user.id && data.user.gold >= Global._G.currentRoom.room.minBet)
        {
            foreach (var other in listUserToShow)
            {
                if (!other.gameObject.activeSelf)
                {
                    other.gameObject.SetActive(true);
                    other.Data = data.user;
                    other.SetData(data.user);
                    other.SetCoin((Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD) ? data.user.koin : data.user.gold);
                    other.SetChipType(Global._G.currentRoom.room.chipType);
                    other.SetReady(true);
                    other.SetTurn(false, 0f);
                    other.SetStatus(string.Empty);
                    break;
                }
            }

        }

        logActive.SetData(data.user.displayName + " đã vào phòng");
    }

    /// <summary>
    /// Each chip highlight mirrors its button's toggle.
    /// </summary>
    public void UpdateChipStage()
    {
        foreach (var chipButton in chipButtons)
        {
            chipButton.lightChip.gameObject.SetActive(chipButton.toggle.isOn);
        }
    }

    /// <summary>
    /// 获取用户列表里用户的名字
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetDisplayNameById(int id)
    {
        string name = string.Empty;
        foreach (var u in Global._G.currentRoom.users)
        {
            if (u.id == id)
            {
                name = u.displayName;
                break;
            }
        }
        return name;
    }
    /// <summary>
    /// 获取当前在rom里的用户 根据用户的userid
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private UserData GetUserCurrRoomById(int id)
    {
        foreach (var u in Global._G.currentRoom.users)
        {
            if (u.id == id)
            {
                return u;
            }
        }
        return null;
    }

    /// <summary>
    /// 获得投注池的名称
    /// </summary>
    /// <param name="potId"></param>
    /// <returns></returns>
    public string getPotName(int potId)
    {
        string name = string.Empty;
        switch (potId)
        {
            case (int)Aspot.TAI:
                name = "Tài";
                break;
            case (int)Aspot.XIU:
                name = "Xỉu";
                break;
            case (int)Aspot.BO_BA:
                name = "Bộ 3 đồng nhất";
                break;
            case (int)Aspot.TAM_PHA:
                name = "Bộ 3 đồng nhất lẻ";
                break;
            case (int)Aspot.TAM_MOI:
                name = "Bộ 3 đồng nhất chẵn";
                break;
            case (int)Aspot.TAI_LE:
                name = "Tài lẻ";
                break;
            case (int)Aspot.TAI_CHAN:
                name = "Tài chẵn";
                break;
            case (int)Aspot.XIU_LE:
                name = "Xỉu lẻ";
                break;
            case (int)Aspot.XIU_CHAN:
                name = "Xỉu chẵn";
                break;
        }
        return name;
    }

    /// <summary>
    /// Handles a refund notice: data carries the 1-based "pot", a "data" array of userId and amount
    /// entries, and the door's new total in "value". Chips fly from the door to each recipient.
    /// </summary>
    public void OnNotifyOwnerReturnBet(JSONObject data)
    {
        int potId = int.Parse(data["pot"].ToString());
        JSONObject details = data["data"];
        long changeValue = 0;
        for (int i = 0; i < details.Count; i++)
        {

            int userId = int.Parse(details[i]["userId"].ToString());
            long value = System.Convert.ToInt64(details[i]["amount"].ToString());
            if (userId == currentUser.Data.id)
            {
                ReturnBetToUser(currentUser.transform, potId, value);
                // The notice carries the amount returned: it comes off the user's bet on this door.
                changeValue = value;
                // With an own bet of 1000 and 300 returned, the door then shows 700 for this user.
                // If the local user appears twice, changeValue keeps the later amount.
                doors[potId - 1].SetCurrentUserBet(doors[potId - 1].GetUserBetAmount() - value);
            }
            else
            {
                int isHasUserDisplay = 0;
                foreach (var item in listUserToShow)
                {
                    if (userId == item.Data.id)
                    {
                        ReturnBetToUser(item.transform, potId, value);
                        isHasUserDisplay = 1;
                        break;
                    }
                }



                if (isHasUserDisplay == 0)
                    ReturnBetToUser(TaiXiuUIController.Instance.anotherTransform, potId, value);

            }
        }
        // The server total replaces the door's total. When it reaches 0, every chip on that door
        // is recycled and the door is reset, as in ClearBetByPot.
        doors[potId - 1].SetAllBet(System.Convert.ToInt64(data["value"].ToString()));
        if (doors[potId - 1].GetBetAmount() == 0)
        {
            try
            {
                /* Destroy chip in area or column */
                foreach (ChipSprite sprite in doors[potId - 1].chipOnColumn)
                {
                    sprite.gameObject.Recycle();
                }
                foreach (ChipSprite sprite in doors[potId - 1].chipOnArea)
                {
                    sprite.gameObject.Recycle();
                }
                doors[potId - 1].Reset();
            }
            catch (Exception ex)
            {
                UIHelper.Log("TaiXiuUIController/ClearChips: " + ex.Message);
            }
        }
        // The toast is shown only when the local user actually got something back.
        if (changeValue > 0)
        {
            this.toastMessage.SetText("Bạn bị trả lại " + Ultility.FormatNumber(changeValue), 2);
        }
    }

    /// <summary>
    /// One new chip per entry from ConvertBet2Chip starts at the door's stack for that type and
    /// flies to the target. If the pool returns null, the remaining chips are skipped.
    /// </summary>
    private void ReturnBetToUser(Transform userTransform, int potId, long value)
    {
        List<int> coins = Ultility.ConvertBet2Chip(value, Global._G.currentRoom.room.chipType);
        foreach (int currentTypeIndex in coins)
        {
            GameObject chip = chipPrefabs[currentTypeIndex].Spawn();
            if (chip == null)
            {
                return;
            }
            ChipSprite chipSprite = chip.GetComponent<ChipSprite>();
            chip.transform.SetParent(chipsPanelTransform, false);
            chip.transform.position = doors[potId - 1].chipsTransform[currentTypeIndex].position;
            chipSprite.SetPosition(userTransform.position, true, 0f, true, 0f);
        }
    }

    #endregion
}
