/*
 * Drives the table screen of a six-door betting game. Static entry points guard against a missing
 * Instance, which Awake sets, and let network handlers update the bowl, timer, doors, history,
 * chat and seats; instance methods turn server replies and notifications into chip animations,
 * toasts and log lines. Chips come from pooled prefabs, fly to a door's column or area, and later
 * fly to the host or to players, or are recycled; pot numbers from the server are 1-based and
 * index doors as pot - 1. Player actions go out through BuildWarpHelper, often after a slider
 * value is picked, and the matching ...Done and OnNotify... methods apply the results. Much state
 * is read from and written to Global._G.currentRoom and Global._G.user directly, so Awake and
 * Start need the current room to be filled before the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// A MonoBehaviour used through one live Instance; most public fields are scene references set in
/// the inspector, and the rest hold per-table state shared between the click handlers and the
/// server callbacks.
/// </summary>
public class XocdiaUIController : MonoBehaviour {
	/// <summary>
	/// Id attached to the delayed chip drops scheduled in AddChips, so other code can find or kill
	/// all pending drops together through DOTween by this id.
	/// </summary>
	public static readonly string AddChipsTweenId = "AddChipsTweenId";

	public Button donateBtn, soundSetting;
	public GameObject donateGroup;
	public AutoCloseMessage toastMessage;
	public StateMessage stateMessage;
	public RawImage bgVideoDefault;
	public GameObject streamVideo;
	public LogActive logActive;
	public Toggle videoToggle;
	public Image bgGameToggle;
	public Sprite musicOnImage;
	public Sprite musicOffImage;

	#region singleton
	/// <summary>
	/// Assigned in Awake; every static method checks it and only logs when it is null, so callers
	/// can invoke them after the scene has gone without their own check.
	/// </summary>
	public static XocdiaUIController Instance;


	/// <summary>
	/// Code here indexes up to six doors directly: UpdateRoomBet writes doors[0] to doors[5] and
	/// SetLucky picks a random index from 0 to 5, so the array needs at least six entries.
	/// </summary>
	public Door[] doors;
	/// <summary>
	/// Indexed by the chip numbers that Ultility.ConvertBet2Chip returns; each door keeps a column
	/// transform at the same index, so chip number 2 always lands on chipsTransform[2].
	/// </summary>
	public GameObject[] chipPrefabs;
	public Transform hostTransform;
	/// <summary>
	/// Labels are written in Start from Ultility.listMoney (gold rooms) or a fixed list of four
	/// labels, so there can be no more buttons than either list has entries.
	/// </summary>
	public ChipButton[] chipButtons;
	public Transform anotherTransform;
	public Image chipTypeImg;

	public Transform chipsPanelTransform;
	public BatDia batdia;

	public _PlayerScript currentUser;
	public _PlayerScript ownerUser;
	public _PlayerScript[] listUserToShow;
	public _PlayerList_Helper playerListView;
	public _ChatView_Helper chatViewHelper;

	/// <summary>
	/// Index of the chosen chip button; BetClick multiplies Ultility.listMoney at this index by the
	/// room's minimum bet to get the amount sent.
	/// </summary>
	public int coinSelected = 0;
	
	/// <summary>
	/// Gets each spawned chip flagged isOwner in AddChips; Start replaces it with a new empty list.
	/// </summary>
	public List<GameObject> ownerCoins;
	public HistoryController historyPanel;
	public RoomInfo roomData;
	/// <summary>
	/// Created in Start; SetHistory swaps in a new list, while AddHistory appends to whatever list
	/// is current, so AddHistory needs Start to have run first.
	/// </summary>
	private List<CasinoVi> historyData;
	public GameObject popupUserPrefab;
	public GameObject popupTopup;
	/// <summary>
	/// Instantiated on the first avatar click and reused afterwards; SetUserInfo fills it when the
	/// server answers the info request.
	/// </summary>
	private popup_userInfo popupUserInfo;

	public Button shouldPlayBtn;
	/// <summary>
	/// True while the ownership button offers registering: ShouldPlay then asks to become owner
	/// with the whole balance, otherwise it asks to stop. RegisterOwner sets it and StopOwner
	/// clears it.
	/// </summary>
	public bool allowRegisterOwner = false;
	public Sprite[] shouldPlayBg;

	public Button clearBetBtn;

	public Button quickBetBtn;

	public Button[] listReturnBtn;
	public Button ownerBetOddBtn;
	public  Button ownerBetEvenBtn;
	public Button cashOutBtn;
	public Button addMoneyBtn;
	public Button[] listOwnerSellBtn;
	public Button[] listBuyBtn;
	public Button[] listEatBtn;
	/// <summary>
	/// Amount still offered for sale, one value shared by both sale pots. SetUserBuyPot,
	/// ownerSellPotDone and OnNotifyOwnerSellPot set it, OnNotifyUserBuyPot lowers it, and
	/// buyPotClick uses it as the slider maximum.
	/// </summary>
	private long sellAmount;
	/// <summary>
	/// Amount still open to eat, shared by both pots like sellAmount; set by SetUserEatPot and
	/// OnNotifyOwnerBetPot, lowered by OnNotifyUserEatPot, and used as the eat slider maximum.
	/// </summary>
	private long eatAmount;

	public SliderController sliderCell;

	public GameObject chipMenu;
	/// <summary>
	/// Set by quickBetClick and read once by the next BetClick, which clears it and quickBetValue
	/// whatever the server answers.
	/// </summary>
	public bool isQuickbet = false;
	private long quickBetValue = 0;

	public Button backBtn;
	/// <summary>
	/// Flipped by BackClick when leaving cannot happen at once; the same flag picks the toast and
	/// the back button's alpha on the next press.
	/// </summary>
	public bool subLeaveRoom;

	public Text RoomId;
	public Text RoomBet;

	/// <summary>
	/// Created by the first BuyCoinClick and reused on later clicks.
	/// </summary>
	private GameObject topupPopup;
	#endregion



	#region API

	/// <summary>
	/// Set the time display of timer.
	/// </summary>
	/// <param name="time">Time.</param>
	public static void SetTime (int time) {
		// Each static wrapper in this region follows the same shape: forward to the live Instance,
		// or log with the error flag when the controller has been destroyed.
		if (Instance != null) {
			Instance.batdia.SetTime(time);
		} else {
			UIHelper.Log("SetTime: Xocdia UI Controller has been destroyed", true);
		}
	}

	public static void StartShake () {
		if (Instance != null) {
			Instance.batdia.StartShake();
		} else {
			UIHelper.Log("StartShake: Xocdia UI Controller has been destroyed", true);
		}
	}

	public static void StopShake () {
		if (Instance != null) {
			Instance.batdia.StopShake();
		} else {
			UIHelper.Log("StopShake: Xocdia UI Controller has been destroyed", true);
		}
	}

	public static void Open () {
		if (Instance != null) {
			Instance.batdia.Open();
			// The bowl-open sound plays together with the open animation, and only when the
			// controller exists.
			SoundManager.instance.Play(AudioList.mobatIngame);
		} else {
			UIHelper.Log("Open: Xocdia UI Controller has been destroyed", true);
		}
	}

	public static void Close () {
		if (Instance != null) {
			Instance.batdia.Close();
		} else {
			UIHelper.Log("Close: Xocdia UI Controller has been destroyed", true);
		}
	}

	public static void SetVis(List<int> vis) {
		if (Instance != null) {
			Instance.batdia.SetVis(vis);
		} else {
			UIHelper.Log("SetVis: Xocdia UI Controller has been destroyed", true);
		}
	}

	/// <summary>
	/// Pot numbers are 1-based, so door i wins when pot contains i + 1; SetResult(1, 4) marks
	/// doors[0] and doors[3] and leaves the rest unchanged.
	/// </summary>
	public static void SetResult(params int[] pot) {
		if (Instance != null) {
			for (int i = 0; i < Instance.doors.Length; i++) {
				if (pot.Contains(i + 1)) {
					Door door = Instance.doors[i];
					door.SetWin(true);
				}
			}
		} else {
			UIHelper.Log("SetResult: Xocdia UI Controller has been destroyed", true);
		}
	}

	/// <summary>
	/// Unlike SetResult, pot here is a zero-based door index, since it goes straight into
	/// doors[pot]; rate is passed to every flash and to the final mark.
	/// </summary>
	public static void SetLucky(int pot, int rate, bool isAnimate = true) {
		if(Instance != null) {
			if(isAnimate) {
				// Eight flashes on random doors at 0.4 s steps, from 0 s to 2.8 s; Random.Range
				// with ints excludes the upper bound, so only doors 0 to 5 can flash.
				for(int i = 0; i < 8; i++) {
					DOVirtual.DelayedCall(0.4f * i, () => {
						int randomDoor = UnityEngine.Random.Range(0, 6);
						Instance.doors[randomDoor].SetLucky(true, rate);
					});
				}
				// The real lucky door is marked at 3.5 s, after the last random flash at 2.8 s, so
				// the final mark is the last one shown.
				DOVirtual.DelayedCall(3.5f, () => {
					Instance.doors[pot].SetLucky(true, rate, 0f);
				});
			} else {
				// Without animation the lucky door is marked at once, which suits redrawing a
				// table that is already in progress.
				Instance.doors[pot].SetLucky(true, rate, 0f);
			}
		} else {
			UIHelper.Log("SetLucky: Xocdia UI Controller has been destroyed", true);
		}
	}

	/// <summary>
	/// Seats are filled by InitPlayersUI; the list is not copied, so the caller keeps ownership of
	/// it.
	/// </summary>
	public static void SetUsers (List<UserData> users) {
		if (Instance == null) {
			UIHelper.Log("SetUsers: Game UI Controller has been destroyed", true);
			return;
		}

		Instance.InitPlayersUI(users);
	}

	public static void SetPlayersInRoom (List<UserData> users) {
		if (Instance == null) {
			UIHelper.Log("SetPlayersInRoom: Game UI Controller has been destroyed", true);
			return;
		}

		// The list view is cleared before filling so repeated calls replace the rows instead of
		// adding to them.
		Instance.playerListView.ClearList();
		Instance.playerListView.FillData(users, Instance.roomData.chipType);
	}

	/// <summary>
	/// Writes only shared data and never touches Instance, so it works without a live controller;
	/// seat coins are not refreshed here.
	/// </summary>
	public static void UpdateRoomData (CasinoTurnData data) {
		
			Global._G.currentRoom.users = data.users;
		Global._G.user.koin = data.user.koin;
		Global._G.user.gold = data.user.gold;
		Global._G.user.buyinKoin = data.user.buyinKoin;
		Global._G.user.buyinGold = data.user.buyinGold;


	}

	/// <summary>
	/// Only replaces the stored room info; no UI is redrawn.
	/// </summary>
	public static void UpdateRoomInfo (RoomInfo data) {
		
			Global._G.currentRoom.room = data;
		
		
	}

	/// <summary>
	/// Rebuilds the whole table view from a room snapshot. A null snapshot is still stored in
	/// roomData but nothing is redrawn.
	/// </summary>
	public static void SetRoomData (RoomInfo roomData) {
		if (Instance != null) {
			Instance.roomData = roomData;
			if (roomData != null) {
				// The board is cleared first so chips from the previous view don't stay under the
				// rebuilt stacks.
				Instance.ResetBoard();

				
				Instance.roomData = roomData;
				// The chip type image is shown only for rooms whose chip type is not gold.
				Instance.chipTypeImg.gameObject.SetActive(roomData.chipType != GameConstants.CHIP_TYPE_GOLD);
				if (roomData.slots != null && roomData.slots.Any()) {
					foreach(Slot slot in roomData.slots) {

						// Each slot with a bet is turned into chip numbers and dropped on its pot
						// without animation; with coinIndex -1 AddChipsFromUser picks the start
						// point by user id, and the chips are not flagged isOwner.
						if (slot.bet > 0) {
							List<int> chips = Ultility.ConvertBet2Chip(slot.bet, roomData.chipType);
							Instance.AddChipsFromUser(slot.pot, chips, -1, false);
						}
					}
					// Door totals and the local user's own bets are refreshed only when the
					// snapshot has slots.
					Instance.UpdateRoomBet(roomData, Global._G.user);
				}



				int timer = roomData.timeCountDown;
				// The quick bet button shows only during the betting state and never for the table
				// owner.
				Instance.quickBetBtn.gameObject.SetActive(roomData.state == ((int)CASINOGameState.BET) && !Instance.isOwner(Global._G.user));
				
				// Each state sets its own status line; states not listed keep the previous text.
				switch ((CASINOGameState)roomData.state) {
					case CASINOGameState.STOP:
						Instance.stateMessage.SetText("Vui lòng đợi ván tiếp theo!");
						break;
                    case CASINOGameState.DEAL:
						Instance.stateMessage.SetText("Xóc nào! Xóc nào");
						// While dealing the countdown is shown as 0 and the bowl shakes, whatever
						// time the server sent.
						timer = 0;
						StartShake();
						break;
                    case CASINOGameState.BET:
						Instance.stateMessage.SetText("Nhà cái bắt đầu nhận cược!");
						// Stopping the shake when betting starts also covers a table rejoined
						// after the shake began.
						StopShake();
						break;
                    case CASINOGameState.CELL_POT:
						Instance.stateMessage.SetText("Nhà cái đang bán cửa!");
						UIHelper.Toast(string.Empty);
						break;
					case CASINOGameState.BUY_POT:
						Instance.stateMessage.SetText("Bán cửa. Mua đê! Mua đê!");
						break;
                    case CASINOGameState.END:
						Instance.stateMessage.SetText("Kết quả!");
						// At the end state the bowl opens, which also plays the open sound.
						Open();
						break;
					case CASINOGameState.CALCULATE:
						Instance.stateMessage.SetText("Xin vui lòng chờ ván mới");
						break;
                    
				}
				// Called after the switch so the DEAL case can zero the timer first.
				SetTime(timer);
			}
			
			
		} else {
			UIHelper.Log("SetRoomData: Game UI Controller has been destroyed", true);
		}
	}

	/// <summary>
	/// Gets the room data.
	/// </summary>
	/// <returns>The room data.</returns>
	public static RoomInfo GetRoomData () {
		if (Instance == null) {
			UIHelper.Log("GetRoomData: Game UI Controller has been destroyed", true);
			return null;
		}
		return Instance.roomData;
	}

	/// <summary>
	/// Gets the user info.
	/// </summary>
	/// <returns>The user info.</returns>
	public static _PlayerScript GetUser() {
		if (Instance == null) {
			UIHelper.Log("GetRoomData: Game UI Controller has been destroyed", true);
			return null;
		}
		return Instance.currentUser;
	}

	/// <summary>
	/// Searches only the other-player seats in listUserToShow; the owner and current user seats are
	/// not checked, and null is returned when no seat matches.
	/// </summary>
	public static _PlayerScript GetUserById (int idPlayer) {
		if (Instance == null) {
			UIHelper.Log("GetRoomData: Game UI Controller has been destroyed", true);
			return null;
		}

		for (int i = 0; i < Instance.listUserToShow.Length; i++) {
			if (Instance.listUserToShow[i].Data.id == idPlayer) {
				return Instance.listUserToShow[i];
			}
		}
		return null;
	}

	public static void SetChat (RootChatData data) {

		if (Instance == null) {
			UIHelper.Log("SetUIPlayers: Game UI Controller has been destroyed", true);
			return;
		}
		Instance.chatViewHelper.FillData(data);
	}

	/// <summary>
	/// Gets the door by index.
	/// </summary>
	/// <returns>The door by index.</returns>
	/// <param name="doorIndex">Door index.</param>
	public static Door GetDoor (int doorIndex) {
		// Door numbers are 1-based here: GetDoor(1) returns doors[0] and GetDoor(6) returns
		// doors[5].
		if (Instance == null) {
			UIHelper.Log("GetDoor: Game UI Controller has been destroyed", true);
			return null;
		}

		if (doorIndex <= Instance.doors.Length) {
			return Instance.doors[doorIndex - 1];
		}
		return null;
	}

	public static void SetHistory (List<CasinoVi> hisData) {
		if (Instance == null) {
			UIHelper.Log("SetHistory: Game UI Controller has been destroyed", true);
			return;
		}
		
		// A null list is ignored and the old history kept; otherwise the list is taken as is and
		// trimmed to the newest 15 entries by UpdateHistory.
		if (hisData != null) {
			
			Instance.historyData = hisData;
			Instance.UpdateHistory();
		}
	}

	public static void AddHistory (CasinoVi hisData) {
		
		if (Instance == null) {
			UIHelper.Log("AddHistory: Game UI Controller has been destroyed", true);
			return;
		}
		if (hisData != null) {

			// Only appends; the panel is redrawn and trimmed the next time UpdateHistory runs.
			Instance.historyData.Add(hisData);

		}
	}


	public static void SetUserInfo (RootUserInfo data) {
		if (Instance != null) {
			Instance.popupUserInfo.displayInfo(data);
		} else {
			UIHelper.Log("SetUserInfo: Xocdia UI Controller has been destroyed", true);
		}
	}





	#endregion

	/// <summary>
	/// Runs before Start, so the static API works as soon as Awake has set Instance.
	/// </summary>
	private void Awake() {
		Instance = this;
		UIHelper.Init(gameObject);
		// Reads the room from Global._G here, because roomData is not set until SetRoomData.
		this.chipTypeImg.gameObject.SetActive(Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD);
		// CreatePool is called with 2000 for each chip prefab; chips elsewhere come from Spawn and
		// are returned with Recycle.
		for (int i = 0; i < this.chipPrefabs.Length; i++) {
			this.chipPrefabs[i].CreatePool(2000);
		}
		// OnLeaveScene removes this handler so UIHelper stops calling into a controller that is
		// leaving.
		UIHelper.instance.OnSizeChanged += Instance_OnSizeChanged;

		string streamlinkURL = string.Empty;
		if(Global._G.currStreamer!=null)
		{streamlinkURL = Global._G.currStreamer.rtmp_url;}
		// The stream player is started only when a streamer URL exists and the player has no path
		// yet, so a player already pointed at a stream keeps it.
		if(Global._G.currStreamer != null && Global._G.currStreamer.rtmp_url != null  && this.streamVideo.GetComponent<UniversalMediaPlayer>().Path.Length == 0)
		{
			this.streamVideo.GetComponent<UniversalMediaPlayer>().gameObject.SetActive(true);
			this.streamVideo.GetComponent<UniversalMediaPlayer>().Path=streamlinkURL;
			if(this.streamVideo.GetComponent<UniversalMediaPlayer>().Path.Length>0)
				this.streamVideo.GetComponent<UniversalMediaPlayer>().Play();
			
		}
	}

	/// <summary>
	/// Re-lays out every chip one second after the screen size changes, using the door transforms'
	/// positions at that time.
	/// </summary>
	void Instance_OnSizeChanged () {
		DOVirtual.DelayedCall(1f, () => {
			for (int i = 0; i < doors.Length; i++) {
				int index = 0;
				foreach (ChipSprite chipSprite in doors[i].chipOnArea) {
					
					// Loose chips are scattered around chipsTransform[4] by up to 1 unit sideways
					// and 0.4 units vertically.
					Vector3 diff = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-0.4f, 0.4f), 0);
					chipSprite.SetPosition(doors[i].chipsTransform[4].position + diff);
					index++;
				}
				index = 0;
				// perColumn counts the chips already placed per chip number, so each one stacks
				// 0.01 above the previous: the third chip of number 2 sits 0.02 up, and from the
				// 41st on all sit 0.4 up.
				int[] perColumn = new int[doors[i].chipPerColumns.Length];
				foreach (ChipSprite chipSprite in doors[i].chipOnColumn) {
					Vector3 diff = Vector3.up * Math.Min(perColumn[chipSprite.chipIndex]++, 40) * 0.01f;
					chipSprite.SetPosition(doors[i].chipsTransform[chipSprite.chipIndex].position + diff);
					index++;
				}
			}
		});
	}

	void Start() {
		// When under review or outside location "VN", the video and its toggle are hidden and the
		// static background shown instead.
		if (Global._G.underReview || Global._G.location != "VN") {
			streamVideo.gameObject.SetActive(false);
			bgVideoDefault.gameObject.SetActive(false);
			bgGameToggle.gameObject.SetActive(true);
			videoToggle.gameObject.SetActive(false);
		}
		ownerCoins = new List<GameObject>();

		historyData = new List<CasinoVi>();

		// Gold rooms label chips with listMoney times the room's minimum bet; an entry of 5 with a
		// minimum bet of 1000 gives a label for 5000.
		string[] betValues = new string[Ultility.listMoney.Length];
		for (int i = 0; i < Ultility.listMoney.Length; i++) {
			betValues[i] = (Ultility.listMoney[i] * Global._G.currentRoom.room.minBet).FormatNumber();
		}
		string[] KPValues ={ "10K", "50K", "100K", "500K" };
		for (int i = 0; i < chipButtons.Length; i++) {
			if (Global._G != null && Global._G.currentRoom != null && Global._G.currentRoom.room != null && Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD) {
				chipButtons[i].SetText(betValues[i]);
			} else {
				chipButtons[i].SetText(KPValues[i]);
			}
		}
		// Lights up the chip button whose toggle starts on.
		UpdateChipStage();
		if(videoToggle!=null && streamVideo!=null)
		{
			Instance.videoToggle.onValueChanged.AddListener((bool t) => {

				// The toggle's value is read from videoToggle.isOn rather than the callback
				// argument; on plays the stream over the default background, off stops it and
				// shows the game background.
				if(videoToggle.isOn)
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
		
		Instance.clearBetBtn.onClick.AddListener(() => { Instance.ClearBetClick(); });
		Instance.donateBtn.onClick.AddListener(() => { Instance.showDonateStreamer(); });
		Instance.soundSetting.onClick.AddListener(() => {
        // The sound button flips SoundManager.isMute and swaps its sprite to match.
        if (SoundManager.isMute == true) {
			soundSetting.image.sprite = musicOnImage;
            	SoundManager.isMute = false;
        } else {
			soundSetting.image.sprite = musicOffImage;
            	SoundManager.isMute = true;
        }
    });
		

		Instance.shouldPlayBtn.onClick.AddListener(() => { Instance.ShouldPlay(); });
		if (Instance.isOwner(Global._G.user)) {
			Instance.cashOutBtn.gameObject.SetActive(true);
			Instance.addMoneyBtn.gameObject.SetActive(true);
		}

		for (int j = 0; j < listReturnBtn.Length; j++) {
			// potId is copied inside the loop so each listener keeps its own pot number; return
			// button j sends pot j + 1.
			int potId = j + 1;
			listReturnBtn[j].onClick.AddListener(() => { Instance.returnBetClick(potId); });
		}

		Instance.ownerBetEvenBtn.onClick.AddListener(() => { Instance.ownerBetPotClick(GameConstants.CHAN); });
		Instance.ownerBetOddBtn.onClick.AddListener(() => { Instance.ownerBetPotClick(GameConstants.LE); });

		for (int k = 0; k < listOwnerSellBtn.Length; k++) {
			int potId = k + 1;
			listOwnerSellBtn[k].onClick.AddListener(() => { Instance.ownerSellPotClick(potId); });
		}

		// The chip menu is shown only to non-owners; the owner bets through the owner controls
		// instead.
		if (!Instance.isOwner(Global._G.user)) {
			chipMenu.SetActive(true);
		}

		Instance.ownerUser.GetComponent<Button>().onClick.AddListener(() => { Instance.Avatar_Click2(Instance.ownerUser.Data.id); });
		Instance.currentUser.GetComponent<Button>().onClick.AddListener(() => { Instance.Avatar_Click2(Instance.currentUser.Data.id); });
		foreach (_PlayerScript player in Instance.listUserToShow) {
			// target is a per-iteration copy, so each avatar button opens its own player's info.
			_PlayerScript target = player;
			target.GetComponent<Button>().onClick.AddListener(() => { Instance.Avatar_Click2(target.Data.id); });
		}

		Instance.quickBetBtn.onClick.AddListener(() => { Instance.quickBetClick(); });

		Instance.addMoneyBtn.onClick.AddListener(() => { Instance.OwnerAddMoney(); });
		Instance.cashOutBtn.onClick.AddListener(() => { Instance.OwnerCashOut(); });

		for (int m = 0; m < listBuyBtn.Length; m++) {
			int potId = m + 1;
			listBuyBtn[m].onClick.AddListener(() => { Instance.buyPotClick(potId); });
		}

		for (int m = 0; m < listEatBtn.Length; m++) {
			int potId = m + 1;
			listEatBtn[m].onClick.AddListener(() => { Instance.EatPotClick(potId); });
		}

		Instance.backBtn.onClick.AddListener(() => { Instance.BackClick(); });

		if (Instance.isOwner(Global._G.user)) {
			// An owner starts with the button set to stop being owner.
			Instance.StopOwner();
		}
		
		RoomId.text = "#" + Global._G.currentRoom.room.id;
		this.InitRoomInfo();
	}

	void InitRoomInfo() {
		// Back into a table at log-in the room comes without its users.
		if (Global._G.currentRoom.users == null) Global._G.currentRoom.users = new List<UserData>();
		SetUsers(Global._G.currentRoom.users);

	}

	/// <summary>
	/// Empties every door and recycles its chips; each of the two passes catches its own exceptions
	/// and logs them, so a failure in the first still lets the second run.
	/// </summary>
	private void ClearChips() {
		
try
		{
			// Chips are gathered and each door reset before any chip is recycled, so no door list
			// is iterated while chips go back to the pool.
			List<GameObject> chips = new List<GameObject>();
			for (int i = 0; i < this.doors.Length; i++) {
				foreach (ChipSprite chip in this.doors[i].chipOnArea) {
				chips.Add(chip.gameObject);
				}
				foreach (ChipSprite chip in this.doors[i].chipOnColumn) {
					chips.Add(chip.gameObject);
				}
				this.doors[i].Reset();
			}
			foreach (GameObject chip in chips) {
				chip.Recycle();
			}
		}
		catch (System.Exception e)
		{
			UIHelper.Log("XocdiaUIController/ClearChips: " + e.Message, true);
		}
		try {
		// This pass recycles active objects tagged "chip" that no door held, such as the chips
		// spawned by ReturnBetToUser and ClearBetByPot, which are never added to a door.
		GameObject[] taggedChips=GameObject.FindGameObjectsWithTag("chip");
		if(taggedChips.Any())
		{
			foreach(GameObject chip in taggedChips)
			{
			chip.Recycle();
			}
		}
		}
		catch (System.Exception e)
		{
			UIHelper.Log("XocdiaUIController/ClearChips: " + e.Message, true);
		}
		
		
		
	}

	/// <summary>
	/// Spawns one chip per entry in coins, starting at from, and flies it to the door's column for
	/// that chip number; userId and isOwner are stored on each chip for later payouts.
	/// </summary>
	private void AddChips(List<int> coins, Vector3 from, Door door, bool isOwner, bool beDelay, bool isAnimate, int userId) {
		// More than three chips are spread over about two seconds: 8 chips give a 0.25 s step, so
		// the last drops at 1.75 s; three or fewer all drop at once.
		float delay = coins.Count > 3 ? 2f / coins.Count : 0f;
		SoundManager.instance.Play(AudioList.dropcoin);
		for (int i = 0; i < coins.Count; i++) {
			// current is copied so each delayed callback reads its own entry of coins.
			int current = i;
			TweenCallback action = () => {
				int index = coins[current];
				GameObject chipObject = Instance.chipPrefabs[index].Spawn();
				ChipSprite chip = chipObject.GetComponent<ChipSprite>();
				chipObject.transform.SetParent(chipsPanelTransform, false);
				chipObject.transform.position = from;
				chip.isOwner = isOwner;
				chip.userId = userId;
				chip.chipIndex = index;

				Vector3 diff = Vector3.zero;
				// The stack height is read before AddChip, so it counts only chips already in that
				// column; 10 chips there put the new one 0.1 up, and the offset stops at 0.4 from
				// 40 chips.
				diff = Vector3.up * (Mathf.Min(door.ChipCountAt(index), 40)) * 0.01f;
				// Once a column holds 40 or more chips, chips not flagged isOwner get true in
				// SetPosition's fourth argument and 400 as its last one, and false in AddChip's
				// third argument.
				chip.SetPosition(door.chipsTransform[index].position + diff,
					isAnimate,
					0,
					!isOwner && door.ChipCountAt(index) >= 40,
					door.ChipCountAt(index) < 40 ? 0 : 400
					);
				if (door.ChipCountAt(index) < 40 || isOwner) {

					if (isOwner) {
						ownerCoins.Add(chipObject);
					}
				}
				door.AddChip(index, chip, isOwner || door.ChipCountAt(index) < 40);
			};
			// Delays are used only when beDelay is set and there are more than three chips;
			// otherwise every chip is spawned at once.
			if (delay > 0 && beDelay) {
				DOVirtual.DelayedCall(delay * current, action).SetId(AddChipsTweenId);
			} else {
				action();
			}
		}
	}

	public void OnLeaveScene() {
		// Unsubscribes before resetting the board, so a late size change cannot re-lay out chips
		// the reset just recycled.
		UIHelper.instance.OnSizeChanged -= Instance_OnSizeChanged;
		Instance.ResetBoard();
	}

	/// <summary>
	/// Clears chips and bet texts on every door and resets all seats to ready, not on turn and with
	/// no status.
	/// </summary>
	public void ResetBoard() {
		this.ClearChips();
		foreach (Door door in doors) {
			door.SetAllBet(0);
			door.SetCurrentUserBet(0);
			// Clears the lucky mark; rate 2 and 0 are passed along with false.
			door.SetLucky(false, 2, 0);
		}
		if (currentUser != null) {
			currentUser.Reset();
			currentUser.SetReady(true);
			currentUser.SetTurn(false);
			currentUser.SetStatus(string.Empty);

		}



		if (ownerUser != null) {
			ownerUser.Reset();
			ownerUser.SetReady(true);
			ownerUser.SetTurn(false);
			ownerUser.SetStatus(string.Empty);
		}


		foreach (var user in listUserToShow) {
			if (user != null) {
				user.Reset();
				user.SetReady(true);

				user.SetTurn(false);
				user.SetStatus(string.Empty);
			}

		}

	}

	/// <summary>
	/// doorIndex is 1-based; coinIndex is a chip button index, or -1 when the chips come from the
	/// server rather than from the local player's buttons.
	/// </summary>
	public void AddChipsFromUser(int doorIndex, List<int> coins, int coinIndex = -1, bool isAnimate = true, int userId = 0) {
		Vector3 from = new Vector3();
		if (doorIndex > doors.Length) {
			UIHelper.Log(GetType().Name + " AddChips: doorIndex is out of array 'doors'", true);
			return;
		}
		// With no chip button, chips start at the seat of the user if a player seat shows that id,
		// otherwise at anotherTransform; with a button they start at that button.
		if (coinIndex == -1 && (GetUserById(userId) != null)) {
			_PlayerScript player = GetUserById(userId);

			from = player.gameObject.transform.position;
		} else if (coinIndex == -1 && (GetUserById(userId) == null)) {
			from = anotherTransform.position;
		} else {
			from = (coinIndex == -1) ? anotherTransform.position : chipButtons[coinIndex].gameObject.transform.position;
		}

		// Chips from a chip button are flagged isOwner, and isAnimate is passed as both beDelay
		// and isAnimate, so an unanimated call also drops every chip at once.
		this.AddChips(coins, from, doors[doorIndex - 1], coinIndex != -1, isAnimate, isAnimate, userId);
	}

	/// <summary>
	/// Sets each door's total from the room slots and, when a user is given, the user's own bets,
	/// buy and eat buttons and coin display.
	/// </summary>
	public void UpdateRoomBet(RoomInfo room, UserData user = null) {
		if (room.slots == null || !room.slots.Any()) {
			UIHelper.Log("UpdateRoomBet: slots is null or empty", true);
			return;
		}
		foreach (Slot slot in room.slots) {
			// A pot number above the door count is logged and skipped, so the other slots still
			// update.
			if (slot.pot > doors.Length) {
				UIHelper.Log(GetType().Name + " UpdateRoomBet: 'pot' is out of array 'doors'", true);
				continue;
			}
			doors[slot.pot - 1].SetAllBet(slot.bet);
		}

		if (user != null ) {
			if (user.properties != null) {
				// Own bets come from pot_bet_1 to pot_bet_6 in user.properties, one per door in
				// order.
				this.doors[0].SetCurrentUserBet(user.properties.pot_bet_1);
				this.doors[1].SetCurrentUserBet(user.properties.pot_bet_2);
				this.doors[2].SetCurrentUserBet(user.properties.pot_bet_3);
				this.doors[3].SetCurrentUserBet(user.properties.pot_bet_4);
				this.doors[4].SetCurrentUserBet(user.properties.pot_bet_5);
				this.doors[5].SetCurrentUserBet(user.properties.pot_bet_6);
				
				
				// Only pots 1 and 2 have buy and eat buttons, so only pot_buy_1, pot_buy_2,
				// pot_eat_1 and pot_eat_2 are read.
				Instance.SetUserBuyPot(1, user.properties.pot_buy_1);
				Instance.SetUserBuyPot(2, user.properties.pot_buy_2);

				Instance.SetUserEatPot(1, user.properties.pot_eat_1);
				Instance.SetUserEatPot(2, user.properties.pot_eat_2);

			}
			
			// Runs whenever a user is given, even without properties; the owner is shown a buy-in
			// and others a wallet balance, by GetCoinToShow.
			currentUser.SetCoin(GetCoinToShow(user));
			 			
		}


	}

	/// <summary>
	/// Stores amount as the shared sellAmount and shows the pot's buy button when it reaches the
	/// minimum bet; this method never hides the button.
	/// </summary>
	private void SetUserBuyPot(int potId, long amount) {
		Instance.sellAmount = amount;

		if (Instance.sellAmount >= Global._G.currentRoom.room.minBet) {
			 Instance.listBuyBtn[potId - 1].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Same as SetUserBuyPot but for eatAmount and the eat buttons.
	/// </summary>
	private void SetUserEatPot(int potId, long amount) {
		Instance.eatAmount = amount;

		if (Instance.eatAmount >= Global._G.currentRoom.room.minBet) {
			 Instance.listEatBtn[potId - 1].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// potId is 1-based; a positive amount shows that pot's return button and nothing is hidden.
	/// </summary>
	private void SetOwnerReturnPot(int potId,long amount) {

		if(amount>0)
         {
            listReturnBtn[potId-1].gameObject.SetActive(true);
        }
	}

	/// <summary>
	/// Chips from the host start at hostTransform, drop all at once with animation and carry user
	/// id 0; an empty list does nothing.
	/// </summary>
	public void AddChipFromHost(int doorIndex, List<int> coins, bool isOwner) {
		if (doorIndex > doors.Length) {
			UIHelper.Log(GetType().Name + " AddChips: doorIndex is out of array 'doors'", true);
			return;
		}

		if (coins.Any()) {
			this.AddChips(coins, hostTransform.position, doors[doorIndex - 1], isOwner, false, true, 0);
		}
	}

	/// <summary>
	/// Take all bet of user by id to host
	/// </summary>
	/// <param name="pots"></param>
	public void TakeChipToHost(params int[] pots) {
		// Pots listed are winners and keep their chips; every other door's chips fly to the host
		// and the door is reset. TakeChipToHost(1) collects doors 2 to 6.
		for (int i = 0; i < this.doors.Length; i++) {
			if (pots.Contains(i + 1)) {
				continue;
			}
			foreach (ChipSprite chip in this.doors[i].chipOnArea) {
				chip.SetPosition(hostTransform.position, true, 0, true);
			}
			foreach (ChipSprite chip in this.doors[i].chipOnColumn) {
				chip.SetPosition(hostTransform.position, true, 0, true);
			}
			this.doors[i].Reset();
		}
	}

	/// <summary>
	/// Chips on the winning pots fly out: chips flagged isOwner go to chipTypeImg's position and
	/// the rest to anotherTransform, then the door is reset.
	/// </summary>
	public void TakeChipToUser(int[] pots, List<UserData> lstUser) {
		for (int i = 0; i < this.doors.Length; i++) {
			if (pots.Contains(i + 1)) {
				int areaCnt = 0, columnCnt = 0;
				foreach (ChipSprite chip in this.doors[i].chipOnArea) {
					// Start delays step 0.1 s: chips not flagged isOwner cycle through 15 steps,
					// up to 1.4 s, and flagged chips through 5, up to 0.4 s; areaCnt runs on
					// across area and column chips.
					chip.SetPosition(chip.isOwner ? chipTypeImg.transform.position : anotherTransform.position, true, (!chip.isOwner ? areaCnt % 15 : columnCnt % 5) * 0.1f, true);
					areaCnt++;
					if (chip.isOwner) {
						columnCnt++;
					}
				}
				foreach (ChipSprite chip in this.doors[i].chipOnColumn) {
					chip.SetPosition(chip.isOwner ? chipTypeImg.transform.position : anotherTransform.position, true, (!chip.isOwner ? areaCnt % 15 : columnCnt % 5) * 0.1f, true);
					areaCnt++;
					if (chip.isOwner) {
						columnCnt++;
					}
				}
				this.doors[i].Reset();
			}
		}

 	}

/// <summary>
/// Picks where cleared chips fly to: the local seat for the current user, a matching player seat,
/// or anotherTransform for users with no seat shown.
/// </summary>
public	void ClearBet(UserData data) {
		if (data.id == currentUser.Data.id) {
			   ClearBetUser(currentUser.transform, data);
		} else {
			int found = 0;
			foreach (_PlayerScript player in listUserToShow) {

				if (player.Data.id == data.id) {
					 ClearBetUser(player.transform, data);
					 found = 1;
					break;
				}
			}
			if (found == 0) {
				ClearBetUser(anotherTransform, data);
			}
		}

	}

	/// <summary>
	/// Each pot whose old bet is larger than the new one sends back the difference: pot_bet_1 going
	/// from 5000 to 2000 flies chips worth 3000 from door 1.
	/// </summary>
	private void ClearBetUser(Transform playerTransform, UserData data) {
		if (data.oldProperties.pot_bet_1 > data.properties.pot_bet_1) {
			this.ClearBetByPot(playerTransform, 1, data.oldProperties.pot_bet_1 - data.properties.pot_bet_1);
		}
		if (data.oldProperties.pot_bet_2 > data.properties.pot_bet_2) {
			this.ClearBetByPot(playerTransform, 2, data.oldProperties.pot_bet_2 - data.properties.pot_bet_2);
		}
		if (data.oldProperties.pot_bet_3 > data.properties.pot_bet_3) {
			this.ClearBetByPot(playerTransform, 3, data.oldProperties.pot_bet_3 - data.properties.pot_bet_3);
		}
		if (data.oldProperties.pot_bet_4 > data.properties.pot_bet_4) {
			this.ClearBetByPot(playerTransform, 4, data.oldProperties.pot_bet_4 - data.properties.pot_bet_4);
		}
		if (data.oldProperties.pot_bet_5 > data.properties.pot_bet_5) {
			this.ClearBetByPot(playerTransform, 5, data.oldProperties.pot_bet_5 - data.properties.pot_bet_5);
		}
		if (data.oldProperties.pot_bet_6 > data.properties.pot_bet_6) {
			this.ClearBetByPot(playerTransform, 6, data.oldProperties.pot_bet_6 - data.properties.pot_bet_6);
		}
	}

	/// <summary>
	/// New chips are spawned at the door's columns and flown to the player; the chips already on
	/// the door stay until its bet amount reads 0, when all are recycled and the door reset.
	/// </summary>
	private void ClearBetByPot(Transform playerTransform, int pot, int value) {
		List<int> chips = Ultility.ConvertBet2Chip(value, Global._G.currentRoom.room.chipType);
		foreach (int i in chips) {
			GameObject chipObject = Instance.chipPrefabs[i].Spawn();
			ChipSprite chip = chipObject.GetComponent<ChipSprite>();
			chipObject.transform.SetParent(chipsPanelTransform, false);
			chipObject.transform.position = doors[pot-1].chipsTransform[i].position;
			chip.SetPosition(playerTransform.position, true, 0, true);
		}
		if (doors[pot - 1].GetBetAmount() == 0) {
			
				try
				{
			foreach (ChipSprite chip in doors[pot - 1].chipOnColumn) {
				chip.gameObject.Recycle();
			}
			foreach (ChipSprite chip in doors[pot - 1].chipOnArea) {
				chip.gameObject.Recycle();
			}
			doors[pot - 1].Reset();
				}
				catch (System.Exception e)
				{
					UIHelper.Log("XocdiaUIController/ClearChips: " + e.Message, true);
				}
			
		
		}
	
	}

	public void BuyCoinClick() {
		if (topupPopup == null) {
			// The popup is instantiated once and parented to the current canvas; later clicks only
			// show it again.
			topupPopup = GameObject.Instantiate(popupTopup);

			topupPopup.transform.SetParent(UIHelper.GetCurrentCanvas(), false);

		}
		popup_topup script = topupPopup.GetComponent<popup_topup>();
		script.OnShow();
	}

	public  void SetState(int state) {
		// Overwrites the state that BetClick and BackClick check.
		Instance.roomData.state = state;
	}

	/// <summary>
	/// doorIndex here is zero-based, unlike most door numbers in this class, and is sent as
	/// doorIndex + 1.
	/// </summary>
	public void BetClick(int doorIndex) {
		if (Instance.isOwner(Global._G.user)) {
			Instance.toastMessage.SetText("Bạn đang là chủ bàn!", 2);
			return;
		}
		if (roomData.state != (int)CASINOGameState.BET) {
					toastMessage.SetText("Hết thời gian đặt cửa!", 2);
			return;
		}
		// With no owner at the table only the first two doors, indexes 0 and 1, take bets.
		if (Global._G.currentRoom.room.ownerUser.id <= 0 && doorIndex > 1) {
			toastMessage.SetText("Đang cân cửa. Không được đặt vị!", 2);
			return;
		}
		if (Global._G.user.gold < Global._G.currentRoom.room.minBet) {
			toastMessage.SetText("Không đủ tiền!", 2);
			return;
		}
		long potResult = 0L;
		if (Global._G.currentRoom != null && Global._G.currentRoom.room !=null) {
			// A quick bet sends the stored slider value, or reads the slider under the quick bet
			// button when none was stored; otherwise the chip value is listMoney[coinSelected]
			// times the minimum bet.
			potResult = isQuickbet ? ((quickBetValue <= 0) ? quickBetBtn.GetComponentInChildren<SliderController>().GetValue() : quickBetValue)
: Ultility.listMoney[coinSelected] * Global._G.currentRoom.room.minBet / (Global._G.currentRoom.room.chipType==GameConstants.CHIP_TYPE_GOLD ? 1 : 1);
		 }

		BuildWarpHelper.CASINO_SetBet(doorIndex + 1, potResult, () => {
			UIHelper.Log("CASINO_SetBet is time out", true);
		});
		// Quick bet state is cleared right after sending, whatever the server answers.
		DestroySlider(quickBetBtn.transform);
		isQuickbet = false;
		quickBetValue = 0;
	}

	public void CoinClick(int coinIndex) {
		this.coinSelected = coinIndex;
		this.UpdateChipStage();
	}

	/// <summary>
	/// Sums the local user's bet on every door; BackClick treats 0 as free to leave.
	/// </summary>
	public long GetTotalUserBet() {
		long total = 0;
		foreach (Door door in this.doors) {
			total += door.GetUserBetAmount();
		}
		return total;
	}

	public void BackClick() {
		// Leaving is immediate while stopped or dealing, for a player with no bets, or for an
		// owner alone in the room; otherwise the press only toggles a leave request.
		if (Instance.roomData.state == (int)CASINOGameState.STOP || Instance.roomData.state == (int)CASINOGameState.DEAL ||
		    (!Instance.isOwner(Global._G.user) && Instance.GetTotalUserBet() == 0) ||
		    (Instance.isOwner(Global._G.user) && (Global._G.currentRoom.users.Count == 1))) {
			Instance.LeaveRoomReq();
		} else {
			Image img = Instance.backBtn.GetComponentInChildren<Image>();
			Color color = img.color;
			// The first press sets alpha to 255 and the next to 0, with the toast matching the
			// flag before it flips.
			color.a = !Instance.subLeaveRoom ? 255 : 0;
			img.color = color;
			Instance.toastMessage.SetText(!Instance.subLeaveRoom ? "Đăng ký rời bàn thành công!" : "Đã hủy đăng ký rời bàn!", 2);
			Instance.subLeaveRoom = !Instance.subLeaveRoom;
		}
	}

	public void LeaveRoomReq() {
		BuildWarpHelper.LeaveRoom(() => {
			UIHelper.Log("Leave room is timeout", true);
		});
	}

	public void UpdateHistory() {
		// Drops the oldest entries first: 17 entries lose the first two, keeping the newest 15.
		while (historyData.Count > 15) {
			historyData.RemoveAt(0);
		}
		historyPanel.SetData(historyData);
	}

	public void SoundClick() {
		UIHelper.Toast("Chức năng chưa được hoàn thiện");

	}

	public void SettingClick() {

		UIHelper.Toast("Chức năng chưa được hoàn thiện");

	}
public void showDonateStreamer()
{
	Instance.donateGroup.SetActive(true);
}
	public void ClearBetClick() {

		   // Loading is switched on here, and this method switches it off only in the timeout
		   // callback.
		   UIHelper.Loading(true);
		BuildWarpHelper.CASINO_ClearBet(() => {
                UIHelper.Log("CASINO_ClearBet is time out", true);
			UIHelper.Loading(false );
            });

		}

	/// <summary>
	/// Index 0 shows the local user; any other index leaves userId as the new request's value, and
	/// nothing is shown unless that is positive.
	/// </summary>
	public void Avatar_Click(int index) {
		userRequest user = new userRequest();
		RootUserInfo root = new RootUserInfo();
		if (index == 0) {
			user.userId = Global._G.user.id;
			root.user = Global._G.user;
		}

		if (user.userId > 0) {
			user.userId = Global._G.user.id;
			root.user = Global._G.user;
			TemplateWarpRequestBuilder.getUserInfo(user);

			if (popupUserInfo == null) {
				popupUserInfo = GameObject.Instantiate(this.popupUserPrefab).GetComponent<popup_userInfo>();

			}

			popupUserInfo.displayInfo(root);
			popupUserInfo.displayType(true);
			popupUserInfo.OnShow(0);
			popupUserInfo.transform.SetParent(UIHelper.GetCurrentCanvas(), false);
		}
	}

	/// <summary>
	/// Requests info for userId, then shows the shared popup filled with the local user's data
	/// until SetUserInfo replaces it with the reply; ids of 0 or below do nothing.
	/// </summary>
	public void Avatar_Click2(int userId) {

		userRequest user = new userRequest();
		RootUserInfo root = new RootUserInfo();
		root.user = Global._G.user;
		user.userId = userId;
		if (user.userId > 0) {
			TemplateWarpRequestBuilder.getUserInfo(user);

			if (popupUserInfo == null) {
				popupUserInfo = GameObject.Instantiate(this.popupUserPrefab).GetComponent<popup_userInfo>();

			}

			popupUserInfo.displayInfo(root);
			popupUserInfo.displayType(true);
			popupUserInfo.OnShow(0);
			popupUserInfo.transform.SetParent(UIHelper.GetCurrentCanvas(), false);
		}


	}


	private void InitPlayersUI(List<UserData> users) {

		if (Global._G.currentRoom.room.ownerUser.id <= 0) {
			UserData user = new UserData();
			user.id = 0;
			user.displayName = Global._G.gameName;
			UpdateOwnerUI(user);
		}
		foreach (UserData u in users) {
			// Only users with gold strictly above the minimum bet get a seat; the rest are skipped
			// silently.
			if (u.gold > Global._G.currentRoom.room.minBet) {
				if (isOwner(u)) {
					this.ownerUser.gameObject.SetActive(true);
					// An existing Data object keeps its identity and only gets gold and koin
					// copied, before SetData is called with the new object.
					if (this.ownerUser.Data == null) {
						this.ownerUser.Data = u;
					} else {
						this.ownerUser.Data.gold = u.gold;
						this.ownerUser.Data.koin = u.koin;
					}
					this.ownerUser.SetData(u, true);

					this.ownerUser.SetCoin(this.GetCoinToShow(u));
					this.ownerUser.SetChipType(Global._G.currentRoom.room.chipType);
					this.ownerUser.SetReady(true);
					this.ownerUser.SetTurn(false);
					this.ownerUser.SetStatus(string.Empty);
				} else if (u.id == Global._G.user.id) {
					this.currentUser.gameObject.SetActive(true);
					if (this.currentUser.Data == null) {
						this.currentUser.Data = u;
					} else {
						this.currentUser.Data.gold = u.gold;
						this.currentUser.Data.koin = u.koin;
					}
					this.currentUser.SetData(u, true);
					this.currentUser.SetCoin(this.GetCoinToShow(u));
					this.currentUser.SetChipType(Global._G.currentRoom.room.chipType);
					this.currentUser.SetReady(true);
					this.currentUser.SetTurn(false);
					this.currentUser.SetStatus(string.Empty);

				} else {


					// Walks the seats in order and stops at the first hidden seat or at the first
					// one already holding this user, whichever comes first.
					foreach (_PlayerScript p in this.listUserToShow) {
						if (!p.gameObject.activeSelf) {
							p.gameObject.SetActive(true);
							p.Data = u;
							p.SetData(u, true);
							// Other players show gold or koin by the room's chip type, never a
							// buy-in.
							p.SetCoin((Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD) ? u.gold : u.koin);
							p.SetChipType(Global._G.currentRoom.room.chipType);
							p.SetReady(true);
							p.SetTurn(false);
							p.SetStatus(string.Empty);
							break;
						} else if (p.Data.id == u.id) {
							p.Data.gold = u.gold;
							p.Data.koin = u.koin;
							p.SetData(u, true);
							p.SetCoin((Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD) ? u.gold : u.koin);
							p.SetChipType(Global._G.currentRoom.room.chipType);
							p.SetReady(true);
							p.SetTurn(false);
							p.SetStatus(string.Empty);
							break;
						}
					}
				}
			}
		}
	}

	public void  UpdatePlayersUI(List<UserData> users) {
		foreach (UserData user in users) {
			// Removes seats for users no longer listed in the room or whose gold fell below the
			// minimum bet.
			if (!this.isPlayerInRoom(user.id) || user.gold < Global._G.currentRoom.room.minBet) {
				RemovePlayerUI(user.id);
			}
		}
	}

	private bool isPlayerInRoom(int userId) {
		foreach (UserData user in Global._G.currentRoom.users) {
			if (user.id == userId) {
				return true;
			}
		}
		return false;
	}

	public void UpdateUserCurrRoom(UserData user) {

		// Adds the user only when no entry with the same id exists, so repeated join notices don't
		// duplicate users.
		foreach (UserData u in Global._G.currentRoom.users) {
			if (u.id == user.id) {
				return;
			}
		}
		Global._G.currentRoom.users.Add(user);
	}

	public void RemoveUserCurrRoom(int userId) {
		foreach (UserData user in Global._G.currentRoom.users) {
			if (user.id == userId) {
				Global._G.currentRoom.users.Remove(user);
				// The break is needed: removing from the list inside foreach would make the next
				// step of the loop throw.
				break;
			}
		}
	}

	/// <summary>
	/// The freed seat goes to the first room user not yet shown; when none is left it is hidden and
	/// given an empty UserData.
	/// </summary>
	public void RemovePlayerUI(int userId) {
		foreach (_PlayerScript p in Instance.listUserToShow) {
			if (p.Data.id == userId) {
				UserData userNotShow = GetUserNotShow();

				if (userNotShow != null) {
					p.Data = userNotShow;
					p.SetData(userNotShow, true);
					p.SetCoin(GetCoinToShow(userNotShow));
					p.SetChipType(Global._G.currentRoom.room.chipType);
					p.SetReady(true);
					p.SetTurn(false);
					p.SetStatus(string.Empty);

				} else {
					p.Data = new UserData();
					p.gameObject.SetActive(false);
				}
				break;
			}
		}
	}

	private UserData GetUserNotShow() {
		foreach (UserData user in Global._G.currentRoom.users) {
			// The owner and the local user have their own seats, so they are never taken for a
			// player seat.
			if (user.id != Global._G.currentRoom.room.ownerUser.id && user.id != Global._G.user.id) {
				bool isShown = false;
				foreach (_PlayerScript p in this.listUserToShow) {
					if (user.id == p.Data.id) {
						isShown = true;
						break;
					}
				}
				if (!isShown) {
					return user;
				}
			}
		}
		return null;
	}

	public void OnNotifyJoinRoom(Room data) {
		if (Instance == null) {
			return;
		}

		// The room list is updated even for players too poor to get a seat, so names and later
		// lookups still find them.
		UpdateUserCurrRoom(data.user);

		// Here a balance equal to the minimum bet is enough, whereas InitPlayersUI needs more than
		// the minimum.
		if (data.user.id != Global._G.user.id && data.user.gold >= Global._G.currentRoom.room.minBet) {
			foreach (_PlayerScript p in this.listUserToShow) {
				if (!p.gameObject.activeSelf) {

					p.gameObject.SetActive(true);
					p.Data = data.user;
					p.SetData(data.user, true);
					p.SetCoin((Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD ? data.user.gold : data.user.koin));
					p.SetChipType(Global._G.currentRoom.room.chipType);
					p.SetReady(true);
					p.SetTurn(false);
					p.SetStatus(string.Empty);
					break;
				}
			}
		}
		logActive.SetData(data.user.displayName + " đã vào phòng");
	}

	public bool isOwner(UserData user) {
		// Compares ids only, against the owner stored in Global._G.currentRoom.
		return user.id == Global._G.currentRoom.room.ownerUser.id;
	}

	private long GetCoinToShow(UserData user) {
		long coin = 0;
		// In a gold room the owner shows buyinGold and others gold; in other rooms buyinKoin and
		// koin are used the same way.
		if(Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD) {
		coin = isOwner(user) ? user.buyinGold : user.gold;
		} else {
		coin = isOwner(user) ? user.buyinKoin : user.koin;
		}
		return coin;
	}

	public  void  UpdateChipStage() {
		foreach (ChipButton chip in this.chipButtons) {
			// The light on each chip button follows its toggle, so exactly the toggled buttons are
			// lit.
			chip.lightChip.gameObject.SetActive(chip.toggle.isOn);
		}
	}

	public void ShouldPlay() {
		
		if (allowRegisterOwner) {
			// Example: a multiple of 10 and a minimum bet of 1000 give 10000; a balance of 10000
			// or less is refused, otherwise the whole balance is offered as buy-in.
			long minBuyIn = Global._G.currConfig.minMultipleMinBetBuyIn * Global._G.currentRoom.room.minBet;
			long currentKoin = (Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD ? Global._G.user.koin : Global._G.user.gold);
		

			if (minBuyIn >= currentKoin) {
				
				toastMessage.SetText("Không đủ tiền làm cái!", 2);
				return;
			}

			bool shouldPlay = true;
			long buyIn = currentKoin;

			BuildWarpHelper.CASINO_ShouldPlay(shouldPlay, buyIn, () => {
				UIHelper.Log("CASINO_ShouldPlay is time out", true);
			});
		} else {
			// When not registering, a stop request with a buy-in of 0 is sent.
			bool shouldPlay = false;
			long buyIn = 0;

			BuildWarpHelper.CASINO_ShouldPlay(shouldPlay, buyIn, () => {
				UIHelper.Log("CASINO_ShouldPlay is time out", true);
			});
		}
	}

	public void OnShouldPlayDone(int result, CasinoTurnData data) {
		// Only result 0 shows a toast; failures are silent here.
		if (result == 0) {
			if (data.targetOwner.id == 0) {//không có chỉ định
				if (!data.room.shouldPlay) {
					toastMessage.SetText("Dừng cái thành công!", 2);
				} else {
					toastMessage.SetText("Đăng ký làm cái thành công!", 2);
				}
			} else {
				toastMessage.SetText("Đăng ký làm cái thành công!", 2);
			}
		}
	}

	public void OnNotifyShouldPlay(CasinoTurnData data) {

		// With no chosen next owner, other players are told whether the current owner goes on or
		// stops, while the owner's own button flips between register and stop.
		if (data.targetOwner.id == 0) {
			if (data.room.ownerUser.id > 0) {
				if (!isOwner(Global._G.user)) {
					if (!data.room.shouldPlay) {
						Instance.toastMessage.SetText(Global._G.currentRoom.room.ownerUser.displayName + " sẽ dừng cái ván sau!", 2);
						logActive.SetData(Global._G.currentRoom.room.ownerUser.displayName + " sẽ dừng cái ván sau!");
					} else {
						Instance.toastMessage.SetText(Global._G.currentRoom.room.ownerUser.displayName + " sẽ tiếp tục làm cái ván sau!", 2);
						logActive.SetData(Global._G.currentRoom.room.ownerUser.displayName + " sẽ tiếp tục làm cái ván sau!");
					}
				} else {
					if (!data.room.shouldPlay) {
						RegisterOwner();
					} else {
						StopOwner();
					}
				}
			} else {
				// When the room has no owner, every client shows the register button again.
				toastMessage.SetText("Một người chơi đã hủy đăng ký cái!", 2);
				RegisterOwner();



			}

		} else {
			Instance.toastMessage.SetText(GetDisplayNameById(data.targetOwner.id) + " sẽ làm cái ván sau!", 2);
			logActive.SetData(GetDisplayNameById(data.targetOwner.id) + " sẽ làm cái ván sau!");
			// The chosen next owner gets the stop button; everyone else loses the ownership
			// button.
			if (data.targetOwner.id == Global._G.user.id) {
				StopOwner();
			} else {
				shouldPlayBtn.gameObject.SetActive(false);
			}
		}
	}

	public  void RegisterOwner() {
		shouldPlayBtn.gameObject.SetActive(true);
		// shouldPlayBg[1] is the register look and shouldPlayBg[0] the stop look, so the array
		// needs both entries.
		shouldPlayBtn.transform.GetComponentInChildren<Image>().sprite = shouldPlayBg[1];
		shouldPlayBtn.transform.GetComponentInChildren<Text>().text = "ĐĂNG KÝ\nLÀM CÁI";
		allowRegisterOwner = true;
	}

	public  void StopOwner() {
		shouldPlayBtn.gameObject.SetActive(true);
		shouldPlayBtn.transform.GetComponentInChildren<Image>().sprite = shouldPlayBg[0];
		shouldPlayBtn.transform.GetComponentInChildren<Text>().text = "DỪNG CÁI\nVÁN SAU";
		allowRegisterOwner = false;
	}

	public void UpdateOwnerUI(UserData user) {
		if (user.id <= 0) {
			if (ownerUser.Data.id == Global._G.user.id) {
				currentUser.gameObject.SetActive(true);
				currentUser.Data = Global._G.user;
				currentUser.SetData(Global._G.user, true);
				currentUser.SetCoin(GetCoinToShow(Global._G.user));
				currentUser.SetChipType(Global._G.currentRoom.room.chipType);
				currentUser.SetReady(true);
				currentUser.SetTurn(false);
				currentUser.SetStatus(string.Empty);
				chipMenu.SetActive(true);
			} else {
				UserData ownerData = GetUserCurrRoomById(ownerUser.Data.id);
				if (ownerData != null) {
					foreach (_PlayerScript p in this.listUserToShow) {
						if (!p.gameObject.activeSelf) {
							p.gameObject.SetActive(true);
							p.Data = ownerData;
							p.SetData(ownerData, true);
							p.SetCoin((Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD ? ownerData.gold : ownerData.koin));
							p.SetChipType(Global._G.currentRoom.room.chipType);
							p.SetReady(true);
							p.SetTurn(false);
							p.SetStatus(string.Empty);
							break;
						}
					}
				}
			}
			ownerUser.Data = user;
			ownerUser.SetData(user, true);
		} else {
			// A new owner is applied only when the owner seat holds id 0; the owner leaves their
			// old seat, a local owner also loses the chip menu, and the seat shows their buy-in.
			if (ownerUser.Data.id == 0) {
				if (user.id == Global._G.user.id) {
					currentUser.Data = new UserData();
					currentUser.gameObject.SetActive(false);
					chipMenu.SetActive(false);
				} else {
					foreach (_PlayerScript p in listUserToShow) {
						if (p.Data.id == user.id) {
							p.Data = new UserData();
							p.gameObject.SetActive(false);
							break;
						}
					}
				}
				ownerUser.Data = user;
				ownerUser.SetData(user, true);
				ownerUser.SetCoin((Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD ? user.buyinGold : user.buyinKoin));
				ownerUser.SetChipType(Global._G.currentRoom.room.chipType);
				ownerUser.SetReady(true);
				ownerUser.SetTurn(false);
				ownerUser.SetStatus(string.Empty);
			}
		}
	}

	public string getPotName(int potId) {
		// Unknown pot ids give an empty name.
		string potName = string.Empty;
		switch (potId) {
			case GameConstants.CHAN:
				potName = "cửa Chẵn";
				break;
			case GameConstants.LE:
				potName = "cửa Lẻ";
				break;
			case GameConstants.SAP_0:
				potName = "sấp 0";
				break;
			case GameConstants.SAP_1:
				potName = "sấp 4";
				break;
			case GameConstants.SAP_2:
				potName = "sấp 1";
				break;
			case GameConstants.SAP_3:
				potName = "sấp 3";
				break;
		}
		return potName;
	}

	/// <summary>
	/// Counts doors from index 2 on that hold bets and needs at least two: bets on doors 3 and 5
	/// give true, a bet on door 4 alone gives false.
	/// </summary>
	public bool allowOwnerSellandReturnVi() {
		int viSum = 0;
        for(int i=2;i < Instance.doors.Length;i++)
        {
        if(Instance.doors[i].GetBetAmount() >0) {
                viSum++;
        }
        }
		return viSum>1;
	}

	private void returnBetClick(int id ) {
		string potName = getPotName(id);

		// Asks for confirmation before sending the return request for that pot.
		UIHelper.ShowPopup("Xác nhận", "Bạn có muốn đuổi " + potName + "?", "Hủy bỏ", null, "Đuổi", () => {

			BuildWarpHelper.CASINO_ReturnForecast(id, () => {
                UIHelper.Log("CASINO_ReturnForecast is time out", true);
			});
        }, string.Empty, null);
	}

	public void OnReturnBetDone(int resultCode, JSONObject data) {
		if (resultCode == 0) {
			// pot and value are parsed from the reply's JSON; value is read but not used below.
			int pot = int.Parse(data["pot"].ToString());
			long value = System.Convert.ToInt64(data["value"].ToString());
			if (Instance.isOwner(Global._G.user)) {
				// Returning one of the two main pots closes both their sell and return buttons and
				// lets the owner bet on the pot that was returned.
				if (pot == GameConstants.CHAN || pot == GameConstants.LE) {

						Instance.listOwnerSellBtn[0].gameObject.SetActive(false);
						Instance.listOwnerSellBtn[1].gameObject.SetActive(false);
						Instance.listReturnBtn[0].gameObject.SetActive(false);
						Instance.listReturnBtn[1].gameObject.SetActive(false);

						doors[0].SetPosBetTxt(false, true);
							doors[1].SetPosBetTxt(false, true);
							
					
					if (pot == GameConstants.CHAN) {
						Instance.ownerBetEvenBtn.gameObject.SetActive(true);
						Instance.ownerBetOddBtn.gameObject.SetActive(false);
					} else {
						Instance.ownerBetEvenBtn.gameObject.SetActive(false);
						Instance.ownerBetOddBtn.gameObject.SetActive(true);
					}
				} else {
					listReturnBtn[pot - 1].gameObject.SetActive(false);
					doors[pot - 1].SetPosBetTxt(false, true);
				
					// If only one return button is left among doors 3 to 6, it is hidden too,
					// matching allowOwnerSellandReturnVi's need for at least two such pots.
					int unhidevi=0;int vi=-1;
				for(int i=2;i < listReturnBtn.Length;i++)
				{
				if(listReturnBtn[i].gameObject.activeSelf){
					unhidevi ++;
					vi=i;
				}
				}
				if(unhidevi==1)
				{
						listReturnBtn[vi].gameObject.SetActive(false);
						doors[vi].SetPosBetTxt(false, true);
						
				}
				}
				
				Instance.toastMessage.SetText("Đuổi thành công " + Instance.getPotName(pot), 2);
			}
		}
	}

	private int CountBetVi() {
		int cnt = 0;
		// Counts doors from index 2 on that hold any bet.
		for (int i = 2; i < doors.Length; i++) {
			if (doors[i].GetBetAmount() > 0) {
				cnt++;
			}
		}
		return cnt;
	}

	public void OnNotifyOwnerReturnBet(JSONObject data) {
		// A missing type becomes -1, which takes the partial return branch below.
		int ownerBetAction = data["type"] == null ? -1 : int.Parse(data["type"].ToString());
		int pot = int.Parse(data["pot"].ToString());
		JSONObject listUserBet = data["data"];

		if (ownerBetAction == (int)WarpPeerTypeCode.OWNER_RETURN_POT) {
			string potName = getPotName(pot);
            if (!Instance.isOwner(Global._G.user)) {
				toastMessage.SetText("Chủ bàn đuổi " + potName, 2);
            }
			logActive.SetData("Chủ bàn đuổi " + potName);
			// The door's bet texts are set to "0" directly before the chips are recycled.
			doors[pot-1].txtAllBet.text="0";
			doors[pot-1].txtOwnerBet.text="0";
			switch(pot)
			{
			case GameConstants.CHAN:
			SoundManager.instance.Play(AudioList.duoichan);
			break;
			case GameConstants.LE:
			SoundManager.instance.Play(AudioList.duoile);
			break;
			case GameConstants.SAP_0:
			SoundManager.instance.Play(AudioList.duoisap0);
			break;
			case GameConstants.SAP_1:
			SoundManager.instance.Play(AudioList.duoisap4);
			break;
			case GameConstants.SAP_2:
			SoundManager.instance.Play(AudioList.duoisap1);
			break;
			case GameConstants.SAP_3:
			SoundManager.instance.Play(AudioList.duoisap3);
			break;
			}
			
			try
			{
			foreach (ChipSprite chip in doors[pot-1].chipOnColumn) {
				chip.gameObject.Recycle();
			}
			foreach (ChipSprite chip in doors[pot - 1].chipOnArea) {
				chip.gameObject.Recycle();
			}
			doors[pot - 1].Reset();
			}
			catch (System.Exception e)
		{
			UIHelper.Log("XocdiaUIController/ClearChips: " + e.Message, true);
		}

			// Each user's returned amount flies from the pot to the local seat, a player seat or
			// anotherTransform for users with no seat shown.
			for (int i = 0; i < listUserBet.Count; i++) {
				int userId = int.Parse(listUserBet[i]["userId"].ToString());
				long amount = System.Convert.ToInt64(listUserBet[i]["amount"].ToString());
					
				
				if (userId == currentUser.Data.id) {
					ReturnBetToUser(currentUser.transform, pot, amount);
				} else {
					int found = 0;
					foreach (_PlayerScript p in listUserToShow) {
						if (userId == p.Data.id) {
							ReturnBetToUser(p.transform, pot, amount);
							found = 1;
							break;
						}
					}
					if (found == 0) {
						ReturnBetToUser(anotherTransform, pot, amount);
					}
				}
			}
			
		} else {
			// A partial return flies chips back, lowers the local user's own bet by what they got
			// back, and sets the door total from the server's value.
			long ownBetAmount = 0;
			for (int i = 0; i < listUserBet.Count; i++) {
				int userId = int.Parse(listUserBet[i]["userId"].ToString());
				long amount = System.Convert.ToInt64(listUserBet[i]["amount"].ToString());
				
				if (userId == currentUser.Data.id) {
					ReturnBetToUser(currentUser.transform, pot, amount);
					ownBetAmount = amount;
					// Assumes the returned amount is part of the local user's bet on that door;
					// 3000 bet with 1000 returned leaves 2000 shown.
					doors[pot - 1].SetCurrentUserBet(doors[pot - 1].GetUserBetAmount() - amount);
				} else {
					int found = 0;
					foreach (_PlayerScript p in listUserToShow) {
						if (userId == p.Data.id) {
							ReturnBetToUser(p.transform, pot, amount);
							found = 1;
							break;
						}
					}
					if (found == 0) {
						ReturnBetToUser(anotherTransform, pot, amount);
					}
				}
			}
			doors[pot - 1].SetAllBet(System.Convert.ToInt64(data["value"].ToString()));
			if (ownBetAmount > 0) {
				toastMessage.SetText("Bạn bị trả lại " + ownBetAmount.FormatNumber(), 2);
			}
		}
	}

	/// <summary>
	/// Spawns chips worth value at the door's columns and flies them to the seat; the door's own
	/// chips are not touched.
	/// </summary>
	private void ReturnBetToUser(Transform userTransform, int potId, long value) {
		List<int> coins = Ultility.ConvertBet2Chip(value, Global._G.currentRoom.room.chipType);

		foreach (int i in coins) {
			GameObject chipObject = chipPrefabs[i].Spawn();
			ChipSprite chip = chipObject.GetComponent<ChipSprite>();
			chipObject.transform.SetParent(chipsPanelTransform, false);
			chipObject.transform.position = doors[potId - 1].chipsTransform[i].position;
			chip.SetPosition(userTransform.position, true, 0, true);
		}
	}

	private void ownerBetPotClick(int potId) {
		// Old sliders on both owner bet buttons are removed first, so only one stays open.
		DestroySlider(Instance.ownerBetEvenBtn.transform);
		DestroySlider(Instance.ownerBetOddBtn.transform);
		SliderController betSlider = GameObject.Instantiate(sliderCell);
		// The slider runs from the minimum bet to the owner's buy-in in the room's currency.
		betSlider.SetValue(Global._G.currentRoom.room.minBet, (Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD ? Global._G.user.buyinGold : Global._G.user.buyinKoin));
		betSlider.AddAction(null, () => {
			
			BuildWarpHelper.CASINO_OwnerBetPot(potId, betSlider.GetValue(), () => {
				UIHelper.Log("CASINO_OwnerBetPot is time out", true);
			});
		});
		betSlider.transform.SetParent(potId == GameConstants.CHAN ? Instance.ownerBetEvenBtn.transform : Instance.ownerBetOddBtn.transform);
		betSlider.transform.localScale = Vector3.one;
		betSlider.transform.localPosition = new Vector3(-10,80,0);
	}

	public void DestroySlider(Transform parent) {
		// Child 0 is kept, and only the children after it are removed; Unity's Destroy is deferred
		// to the end of the frame, so childCount stays fixed during the loop.
		for (int i = 1; i < parent.childCount; i++) {
			Destroy(parent.GetChild(i).gameObject);
		}
	}
	
	public void OnOwnerBetPotDone(int resultCode, JSONObject data) {
		if (resultCode == 0) {
			int pot = int.Parse(data["pot"].ToString());
			if (Instance.isOwner(Global._G.user)) {

				Instance.ownerBetEvenBtn.gameObject.SetActive(false);
				Instance.ownerBetOddBtn.gameObject.SetActive(false);

				// After the owner bets one main pot, the other pot's return and sell buttons show
				// only if it holds bets, and the chosen pot's are hidden.
				if (pot == GameConstants.CHAN && Instance.doors[GameConstants.LE - 1].GetBetAmount() > 0) {
					Instance.listReturnBtn[GameConstants.LE - 1].gameObject.SetActive(true);
					Instance.listOwnerSellBtn[GameConstants.LE - 1].gameObject.SetActive(true);
					Instance.listReturnBtn[GameConstants.CHAN - 1].gameObject.SetActive(false);
					Instance.listOwnerSellBtn[GameConstants.CHAN - 1].gameObject.SetActive(false);
					doors[GameConstants.CHAN-1].SetPosBetTxt(false, true);
					doors[GameConstants.LE-1].SetPosBetTxt(true, true);
				} else if (pot == GameConstants.LE && Instance.doors[GameConstants.CHAN - 1].GetBetAmount() > 0) {
					Instance.listReturnBtn[GameConstants.CHAN - 1].gameObject.SetActive(true);
					Instance.listOwnerSellBtn[GameConstants.CHAN - 1].gameObject.SetActive(true);
					Instance.listReturnBtn[GameConstants.LE - 1].gameObject.SetActive(false);
					Instance.listOwnerSellBtn[GameConstants.LE - 1].gameObject.SetActive(false);
					doors[GameConstants.CHAN-1].SetPosBetTxt(true, true);
					doors[GameConstants.LE-1].SetPosBetTxt(false, true);
				}
			}
		} else {
			Instance.toastMessage.SetText("Thừa không thành công!", 2);
		}
	}

	public void OnNotifyOwnerBetPot(JSONObject data) {

		// This local sellAmount hides the field of the same name; only eatAmount is stored from
		// totalValue.
		long sellAmount = System.Convert.ToInt64(data["totalValue"].ToString());
		eatAmount = sellAmount;

		long betValue = System.Convert.ToInt64(data["value"].ToString());
		int pot = int.Parse(data["pot"].ToString());
		string potName = Instance.getPotName(pot);

		List<int> coins = Ultility.ConvertBet2Chip(betValue, Global._G.currentRoom.room.chipType);
		// The owner's chips start at the owner seat, are flagged isOwner and carry the id from the
		// notice.
		Instance.AddChips(coins, ownerUser.transform.position, this.doors[pot - 1], true, true, true, int.Parse(data["id"].ToString()));

		
		// The door total becomes totalValue added to the amount it already showed.
		doors[pot - 1].SetAllBet(sellAmount + doors[pot - 1].GetBetAmount());

		if (Instance.isOwner(Global._G.user)) {
			Instance.toastMessage.SetText((pot == GameConstants.CHAN ? "Chẵn thừa " : "Lẻ thừa ") + betValue.FormatNumber() + " thành công!", 2);
			// Only the owner's own bet on that door is set to totalValue; other clients get the
			// eat button for that pot instead.
			doors[pot - 1].SetCurrentUserBet(sellAmount);
			logActive.SetData((pot == GameConstants.CHAN ? "Chẵn thừa " : "Lẻ thừa ") + betValue.FormatNumber() + " thành công!");
		} else {
			Instance.toastMessage.SetText("Chủ bàn " + (pot == GameConstants.CHAN ? "Chẵn thừa " : "Lẻ thừa ") + betValue.FormatNumber(), 2);
			Instance.listEatBtn[pot - 1].gameObject.SetActive(true);
			doors[pot - 1].SetPosBetTxt(true, true);
			
			logActive.SetData("Chủ bàn " + (pot == GameConstants.CHAN ? "Chẵn thừa " : "Lẻ thừa ") + betValue.FormatNumber());
			if(pot==GameConstants.CHAN)
			{
			SoundManager.instance.Play(AudioList.chanthua);
			}else
			{
			SoundManager.instance.Play(AudioList.lethua);
			}
		}
	}

	public void ownerSellPotClick(int potId) {
		string potName = getPotName(potId);

		// Asks for confirmation before sending the sell request for that pot.
		UIHelper.ShowPopup("Xác nhận", "Bạn có muốn bán " + potName + "?", "Hủy bỏ", null, "Bán", () => {

			BuildWarpHelper.CASINO_OwnerSellPot(potId, () => {
                UIHelper.Log("CASINO_OwnerSellPot is time out", true);
			});
        }, string.Empty, null);
	}

	public void ownerSellPotDone(int resultCode, JSONObject data) {

		if (resultCode == 0) {
			
				int pot = int.Parse(data["pot"].ToString());
				string potName = Instance.getPotName(pot);
				Instance.toastMessage.SetText("Bán " + potName + " thành công!", 2);
			logActive.SetData("Bán " + potName + " thành công!");
				// The sold value is kept in sellAmount for every caller, and only the owner then
				// loses the bet, sell and return buttons on both main pots.
				sellAmount = System.Convert.ToInt64(data["value"].ToString());
				if (Instance.isOwner(Global._G.user)) {

					Instance.listOwnerSellBtn[0].gameObject.SetActive(false);
					Instance.listOwnerSellBtn[1].gameObject.SetActive(false);
					Instance.listReturnBtn[0].gameObject.SetActive(false);
					Instance.listReturnBtn[1].gameObject.SetActive(false);
					Instance.ownerBetOddBtn.gameObject.SetActive(false);
					Instance.ownerBetEvenBtn.gameObject.SetActive(false);
					doors[0].SetPosBetTxt(false, true);
							doors[1].SetPosBetTxt(false, true);
				}
		
		} else {
			Instance.toastMessage.SetText("Bán cửa không thành công!", 2);
		}

	}

	private long GetSellAmount() {
		return sellAmount;
	}

	public void OnNotifyOwnerSellPot(JSONObject data) {
		// Only non-owners react: they store the amount for sale and get the buy button and bet
		// text for that pot.
		if (!isOwner(Global._G.user)) {
			int pot = int.Parse(data["pot"].ToString());
			sellAmount = System.Convert.ToInt64(data["value"].ToString());
			int idx = pot - 1;
			// Pot 1 plays one sound and any other pot the second.
			if (idx == 0) {
				SoundManager.instance.Play(AudioList.banchan);
			} else {
				SoundManager.instance.Play(AudioList.banle);
			}
			listBuyBtn[idx].gameObject.SetActive(true);
			doors[idx].SetPosBetTxt(true, true);
		}
	}

	public void buyPotClick(int potId) {
		// Sliders under every buy button are removed first, so only one is open.
		foreach (Button button in Instance.listBuyBtn) {
			DestroySlider(button.transform);
		}
		
		SliderController buySlider = GameObject.Instantiate(sliderCell);
		// The slider runs from the minimum bet up to what is still for sale.
		buySlider.SetValue(Global._G.currentRoom.room.minBet, Instance.GetSellAmount());
		buySlider.AddAction(null, () => {
			BuildWarpHelper.CASINO_UserBuyPot(potId, buySlider.GetValue(), () => {
                UIHelper.Log("CASINO_UserBuyPot is time out", true);
			});
		});
		// The slider sits under the first buy button for CHAN and under the second for any other
		// pot.
		buySlider.transform.SetParent(potId == GameConstants.CHAN ? Instance.listBuyBtn[0].transform : Instance.listBuyBtn[1].transform);
		buySlider.transform.localScale = Vector3.one;
		buySlider.transform.localPosition = new Vector3(-10, 80, 0);
	}

	public void OnBuyPotDone(int resultCode, JSONObject data) {

		if (resultCode == 0) {
			int potId = int.Parse(data["pot"].ToString());
			string potName = Instance.getPotName(potId);
			Instance.toastMessage.SetText("Bạn đã mua thành công " + (System.Convert.ToInt64(data["value"].ToString())).FormatNumber() + " " + potName, 2);
			logActive.SetData("Bạn đã mua thành công " + (System.Convert.ToInt64(data["value"].ToString())).FormatNumber() + " " + potName);
		} else {
			Instance.toastMessage.SetText("Mua cửa không thành công!", 2);
		}
	}

	public void OnNotifyUserBuyPot(JSONObject data) {
		int potId = int.Parse(data["pot"].ToString());
		string potName = Instance.getPotName(potId);
		int userId = int.Parse(data["userId"].ToString());
		// Every purchase lowers the shared amount for sale, the buyer's own included; only other
		// buyers' purchases are announced.
		Instance.sellAmount -= System.Convert.ToInt64(data["value"].ToString());
		
		if (Global._G.user.id != userId) {
			string displayName = Instance.GetDisplayNameById(userId);
			Instance.toastMessage.SetText(displayName + " đã mua " + (System.Convert.ToInt64(data["value"].ToString())).FormatNumber() + " " + potName, 2);
			logActive.SetData(displayName + " đã mua " + (System.Convert.ToInt64(data["value"].ToString())).FormatNumber() + " " + potName);
		}
		// With 5000 for sale and a minimum bet of 1000, a purchase of 4500 leaves 500, so the buy
		// button is hidden.
		if (Instance.sellAmount < Global._G.currentRoom.room.minBet) {
			
			Instance.listBuyBtn[potId - 1].gameObject.SetActive(false);
			doors[potId - 1].SetPosBetTxt(false, true);
		}
	}

	public string GetDisplayNameById(int id) {
		// Returns an empty string when the id is not in the room list.
		string name =  string.Empty;
		foreach (UserData user in Global._G.currentRoom.users) {
			if (user.id == id) {
				name = user.displayName;
				break;
			}
		}
		return name;
	}

	public void quickBetClick() {
		DestroySlider(quickBetBtn.transform);
		// The balance is taken in the room's currency, gold or koin.
		long coin = (Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD ? Global._G.user.gold : Global._G.user.koin);

		// A quick bet needs at least the minimum bet plus 10000.
		if (coin < Global._G.currentRoom.room.minBet + 10000) {
			Instance.toastMessage.SetText("Không đủ tiền cược!", 2);
			return;
		}
		SliderController betSlider = GameObject.Instantiate(sliderCell);
		betSlider.SetValue(Global._G.currentRoom.room.minBet, coin);
		
		betSlider.transform.SetParent(Instance.quickBetBtn.transform);
		betSlider.transform.localScale = Vector3.one;
		betSlider.transform.localPosition = new Vector3(-10, 80, 0);
		
		// isQuickbet is set as soon as the slider opens; the first slider callback clears it and
		// the second stores the chosen value for BetClick.
		Instance.isQuickbet = true;

		betSlider.AddAction(() => {
			Instance.isQuickbet = false;
			}, () => {
			Instance.quickBetValue = betSlider.GetValue();
			
		});
	}

	public void OwnerAddMoney() {

		DestroySlider(Instance.addMoneyBtn.transform);

		// Only wallet money outside the buy-in can be added: a koin balance of 80000 with a buy-in
		// of 50000 gives 30000 for the slider.
		long coin = Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD ? Global._G.user.koin - Global._G.user.buyinKoin : Global._G.user.gold - Global._G.user.buyinGold;
		if (coin <= Global._G.currentRoom.room.minBet) {
			 Instance.toastMessage.SetText("Không còn tiền trong ví!", 2);
			return;
		}
		SliderController addSlider = GameObject.Instantiate(sliderCell);
		addSlider.SetValue(Global._G.currentRoom.room.minBet, coin);
		addSlider.transform.SetParent(Instance.addMoneyBtn.transform);
		addSlider.transform.localScale = Vector3.one;
		addSlider.transform.localPosition = new Vector3(-10, 80, 0);
		addSlider.AddAction(null, () => {
			BuildWarpHelper.CASINO_UpdateBuyIn(addSlider.GetValue(), () => {
                   UIHelper.Log("CASINO_UpdateBuyIn is time out", true);
			});
		});
	}

	public void OnUpdateBuyInDone(int resultCode, JSONObject data) {
		if (resultCode == 0) {
			// The new buy-in is read from the owner object in the reply, under the key matching
			// the room's chip type.
			long currBuyInDone = System.Convert.ToInt64(data["owner"][Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD ? "buyinKoin" : "buyinGold"].ToString());
			long currBuyInOwn = Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD ? Global._G.user.buyinKoin : Global._G.user.buyinGold;
			// A larger new buy-in shows one toast and a smaller or equal one the other, each with
			// the difference: from 50000 to 30000 the difference is 20000.
			if (currBuyInDone > currBuyInOwn) {
				Instance.toastMessage.SetText("Bạn đã lấy thêm " + (currBuyInDone - currBuyInOwn).FormatNumber(), 2);
			} else {
				Instance.toastMessage.SetText("Bạn đã găm " + (currBuyInOwn - currBuyInDone).FormatNumber() + " vào ví!", 2);
			}
			// The seat, Global._G.user and the owner seat's data all get the new buy-in so later
			// slider limits use it.
			ownerUser.SetCoin(currBuyInDone);
			
			if(Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD) {
			Global._G.user.buyinGold = currBuyInDone;
			ownerUser.Data.buyinGold= currBuyInDone;
			} else {
			Global._G.user.buyinKoin = currBuyInDone;
			ownerUser.Data.buyinKoin= currBuyInDone;
			}
		}

	}

	public void OnNotifyUpdateBuyIn(JSONObject data) {
		// Other players compare against the owner seat's stored buy-in, then overwrite it with the
		// new value.
		if (!Instance.isOwner(Global._G.user)) {
			long currBuyInDone = System.Convert.ToInt64(data["owner"][Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD ? "buyinKoin" : "buyinGold"].ToString());
			long currBuyInOwn = Global._G.currentRoom.room.chipType != GameConstants.CHIP_TYPE_GOLD ? ownerUser.Data.buyinKoin : ownerUser.Data.buyinGold;
			if (currBuyInDone > currBuyInOwn) {
				Instance.toastMessage.SetText("Chủ bàn đã lấy thêm " + (currBuyInDone - currBuyInOwn).FormatNumber(), 2);
			} else {
				Instance.toastMessage.SetText("Chủ bàn đã găm " + (currBuyInOwn - currBuyInDone).FormatNumber() + " vào ví!", 2);
			}
			ownerUser.SetCoin(currBuyInDone);
			
			if(Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD) {
			ownerUser.Data.buyinGold = currBuyInDone;
			} else {
			ownerUser.Data.buyinKoin = currBuyInDone;
			}
		}
	}

	public void OwnerCashOut() {
		DestroySlider(Instance.cashOutBtn.transform);
		// What can be drawn is the buy-in above the required multiple of the minimum bet: 50000
		// minus 10 times 1000 leaves 40000.
		long coin = (Global._G.currentRoom.room.chipType == GameConstants.CHIP_TYPE_GOLD ? Global._G.user.buyinGold : Global._G.user.buyinKoin) - (Global._G.currConfig.minMultipleMinBetBuyIn * Global._G.currentRoom.room.minBet);
		// Drawing needs at least the minimum bet plus 10000 available; with a minimum bet of 1000
		// that is 11000.
		if (coin < Global._G.currentRoom.room.minBet + 10000) {
			Instance.toastMessage.SetText("Không đủ tiền để rút!", 2);
			return;
		}
		SliderController cashOutSlider = GameObject.Instantiate(sliderCell);
		cashOutSlider.SetValue(Global._G.currentRoom.room.minBet, coin);
		cashOutSlider.transform.SetParent(Instance.cashOutBtn.transform);
		cashOutSlider.transform.localScale = Vector3.one;
		cashOutSlider.transform.localPosition = new Vector3(-10, 80, 0);
		cashOutSlider.AddAction(null, () => {
			// Cash-out reuses the buy-in update with a negative amount.
			BuildWarpHelper.CASINO_UpdateBuyIn(-1 * cashOutSlider.GetValue(), () => {
                  UIHelper.Log("CASINO_UpdateBuyIn is time out", true);
			});
		});
	}

	public void EatPotClick(int potId) {
		// Sliders under every eat button are removed first, so only one is open.
		foreach (Button button in Instance.listEatBtn) {
			DestroySlider(button.transform);
		}
		SliderController eatSlider = GameObject.Instantiate(sliderCell);
		eatSlider.SetValue(Global._G.currentRoom.room.minBet, Instance.GetEatAmount());
		eatSlider.AddAction(null, () => {
			
			BuildWarpHelper.CASINO_UserEatPot(potId, eatSlider.GetValue(), () => {
                    UIHelper.Log("CASINO_UserEatPot is time out", true);
            });
		});
		// The slider sits under the first eat button for CHAN and under the second for any other
		// pot.
		eatSlider.transform.SetParent(potId == GameConstants.CHAN ? Instance.listEatBtn[0].transform : Instance.listEatBtn[1].transform);
		eatSlider.transform.localScale = Vector3.one;
		eatSlider.transform.localPosition = new Vector3(-10, 80, 0);
	}

	public void OnEatPotDone(int resultCode, JSONObject data) {

		if (resultCode == 0) {
			int pot = int.Parse(data["pot"].ToString());
			string potName = Instance.getPotName(pot);
			Instance.toastMessage.SetText("Bạn đã ăn thành công " + (System.Convert.ToInt64(data["value"].ToString())).FormatNumber() + " " + potName, 2);

		} else {
			Instance.toastMessage.SetText("Ăn cửa không thành công!", 2);
		}
	}

	public void OnNotifyUserEatPot(JSONObject data) {
		int pot = int.Parse(data["pot"].ToString());
		string potName = Instance.getPotName(pot);
		int userId = int.Parse(data["userId"].ToString());
		// Every eat lowers the shared eatAmount; the button for that pot hides once less than the
		// minimum bet remains.
		Instance.eatAmount -= System.Convert.ToInt64(data["value"].ToString());

		if (Global._G.user.id != userId) {
			string displayName = Instance.GetDisplayNameById(userId);
			Instance.toastMessage.SetText(displayName + " đã ăn " + (System.Convert.ToInt64(data["value"].ToString())).FormatNumber() + " " + potName, 2);
			logActive.SetData(displayName + " đã ăn " + (System.Convert.ToInt64(data["value"].ToString())).FormatNumber() + " " + potName);
		}
		if (Instance.eatAmount < Global._G.currentRoom.room.minBet) {

			Instance.listEatBtn[pot - 1].gameObject.SetActive(false);
		}
	}

	private long GetEatAmount() {
		return eatAmount;
	}

	private UserData GetUserCurrRoomById(int id) {
		// Returns the first room user with this id, or null; UpdateOwnerUI uses it to re-seat a
		// former owner.
		foreach (UserData user in Global._G.currentRoom.users) {
			if (user.id == id) {
				return user;
			}
		}
		return null;
	}
}
