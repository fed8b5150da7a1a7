/*
 * Drives the login screen: it sets up the analytics, push and Facebook SDKs, fetches a version
 * configuration, and then signs the player in by username, Facebook or quick login, registers new
 * accounts or requests a password reset. Network results arrive through delegates on the shared
 * TemplateWarpClient._wc, are queued on ExecuteOnMainThread, and run in Update, where UI work is
 * allowed. Version and provider data fetched at start are written into Global._G, and every entry
 * point checks Global._G.forceDownload before sending anything. A successful login picks the next
 * scene from the server's reply, saves credentials to PlayerPrefs when the toggle is on, and
 * detaches the client delegates before the scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MsgPack;
using System.Text;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using Facebook.Unity;
using System.Linq;

public class login : MonoBehaviour {
	/// <summary>
	/// Static queue of UI work handed over by client callbacks. Update drains it each frame, so
	/// every handler runs on Unity's main thread in the order it was queued.
	/// </summary>
	public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action> ();

	#region show/hide Capcha
	/// <summary>
	/// True while the register panel has been moved up for captcha entry, so that Update moves it
	/// back down only once after focus leaves.
	/// </summary>
	private bool isForCusCapcha = false;
	#endregion
	public RuntimeAnimatorController animMobile;

	public RawImage ImgCapcha;
	public Button btnLoadCapcha;
	public InputField ipCapcha;

	#region SetUI
	public GameObject Canvas;
	public _PopupMessage loginGroup;
	public GameObject commonGroup;
	public _PopupMessage registerGroup;
	public _PopupMessage forgotPassword;
	public Toggle saveLogin;
	public Text hotline;
	public Text version;

	public Button btn_login;
	public Button btn_register;
	public Button btn_facebook;
	public Button btn_forgotPassword;
	public Button btn_cancel_forgotpass;
	public Button btnSend;

	public InputField textAccount;
	public InputField textMobile;


	public Button btn_back;

	public Button btn_registerM;

	public InputField textLoginUsername;
	public InputField textLoginPassword;

	//Chỗ nhập đăng kí
	public InputField textRegUsername;
	public InputField textRegPassword;
	public InputField textRegRepassword;
	#endregion
	#region VAR
	/// <summary>
	/// Records which login path is in flight. onLoginDone reads it to choose the analytics label
	/// and which credentials to persist, so each path sets it when it sends its request.
	/// </summary>
	int loginType = GameConstants.LOGIN_USERNAME;
	private string LastResponse;

	private InputField currentSelect;
	private List<InputField> listInput;
	/// <summary>
	/// Facebook id and token from the last Facebook attempt, kept until onLoginDone can save them
	/// under the userFBId and fbAccessToken keys.
	/// </summary>
	private string userFBId;
	private string fbAccessToken;

	#endregion

	[System.Runtime.InteropServices.DllImport ("__Internal")]
	private static extern string getParameterByName();

	void Awake(){
	}

	/// <summary>
	/// FB.ActivateApp needs an initialized SDK, so when FB.Init has not run yet, activation is
	/// deferred to the Init callback.
	/// </summary>
	void FBActivateApp()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp ();
		} else {
			//Handle FB.Init
			FB.Init (() => {
				FB.ActivateApp ();
			});
		}
	}

	/// <summary>
	/// Reads Global._G.packagename, so it must run after Start has copied Application.identifier
	/// into it.
	/// </summary>
	private void InitAppsFlyer () {
		AppsFlyer.setAppsFlyerKey(Global._G.AppsFlyerKey);
		AppsFlyer.setAppID (Global._G.packagename);
		AppsFlyer.init(Global._G.AppsFlyerKey);
	}

	/// <summary>
	/// Ignores both arguments and always shows whatever texture is currently held in
	/// Global._G.textureCapcha. The enable toggles around the assignment force the RawImage to
	/// redraw.
	/// </summary>
	public void onGetCapchaDone(int resultCode, JSONObject rootUser){
		ImgCapcha.enabled = false;
		ImgCapcha.GetComponent<RawImage> ().enabled = true;
		ImgCapcha.enabled = true;
		ImgCapcha.material.mainTexture =Global._G.textureCapcha;
	}
	/// <summary>
	/// Sends an empty parameter table. The image arrives later through onGetCapchaDone, which
	/// addListener routes through the main-thread queue.
	/// </summary>
	private void GetCapcha(){
		Hashtable _params = new Hashtable();
		StartCoroutine(TemplateWarpClient._wc.LoaddingCapcha(_params));
	}
	static void HandleNotificationOpened(OSNotificationOpenedResult result) {
		Debug.Log ("show onsignal notify");
	}

	/// <summary>
	/// Order matters here: version and package id are stored before AppsFlyer reads them, and
	/// client delegates are attached before the client is initialized. The version-config callback
	/// is set up before the button listeners and UIHelper.Init, all within this one frame.
	/// </summary>
	void Start () {
		FBActivateApp ();

		Global._G.clientVersion = Application.version;

		Global._G.packagename = Application.identifier;
		//AppsFlyer
		InitAppsFlyer ();

		// Fills Global._G.deviceId, which OnRegisterM later logs.
		Global._G.GetDeviceId ();

		getProviderCode ();

		addListener ();

		// The key and secret come from InitializeAPI. Delegates already set by addListener stay
		// attached to this shared client.
		TemplateWarpClient._wc.initialize (InitializeAPI.api_key, InitializeAPI.api_secret, null);

		OneSignal.StartInit (Global._G.OneSignalAppId)
			.HandleNotificationOpened (HandleNotificationOpened)
			.EndInit ();

		// Makes notifications received while the game is in the foreground appear as system
		// notifications.
		OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;

		StartCoroutine (TemplateWarpClient._wc.checkLocation ());

		// Runs when the version configuration returns. On success it fills provider, hotline,
		// download and version data in Global._G, decides between a forced update popup and an
		// optional one, and updates the hotline and version labels. In every case it then requests
		// an API token, whose result is ignored here.
		TemplateWarpClient._wc.onGetVersionConfigureDone = (status, data) => {
			Debug.Log(data);
			// On connection failure the only popup button re-runs checkLocation, the same
			// coroutine Start launches.
			if(status == ErrorCode.CONNECT_FAIL){
				UIHelper.Log("Cannot get version config", false);
				UIHelper.ShowPopup("Thông báo", "Kết nối internet của bạn gặp sự cố. Vui lòng kiểm tra và thử lại", "Đồng ý", ()=>{
					StartCoroutine (TemplateWarpClient._wc.checkLocation ());
				});
			}else{
				// The login panel is shown for any status other than CONNECT_FAIL, including
				// non-success codes that skip the parsing below.
				if(loginGroup != null)
					loginGroup.Show("Start");
				// Values are trimmed of double quotes because JSONObject.ToString on a string
				// field returns it quoted.
				char[] charsToTrim = { '"'};
				if (status == ErrorCode.SUCCESS) {


					// Maps package ids to provider codes. The loop walks entries until the indexer
					// returns null and keeps the value whose key matches this app's identifier.
					JSONObject provider = data.GetField("provider_by_package");
					if (provider != null) {
						// The match can overwrite a provider code set earlier, so the server
						// mapping takes precedence.
						for (int j = 0; provider [j] != null; j++) {
							if (Application.identifier == provider.keys [j]) {
								Global._G.providerCode = provider [j].ToString ().Trim (charsToTrim);
							}
						}
					}

					// Only the first element of the hotline array is used.
					if (data.GetField ("hotline") != null) {
						if (data.GetField ("hotline") [0] != null) {
							string hotlineField = data.GetField ("hotline") [0].ToString ();
							Global._G.hotline = hotlineField.Trim (charsToTrim);
						}
					}


					// Entries are matched against the provider code chosen above, so the provider
					// block must run first. If several entries share the code, the last one wins.
					JSONObject url_download = data.GetField ("download_urls");


					if (url_download != null) {
						// Counts the entries by probing indices until the indexer returns null.
						int count = 0;
						while (url_download [count] != null) {
							count++;
						}
						for (int i = 0; i < count; i++) {
							if (Global._G.providerCode == url_download [i] ["provider_code"].ToString ().Trim (charsToTrim)) {
								Global._G.downloadURL = url_download [i] ["link"].ToString ().Trim (charsToTrim);
								Global._G.latest_version = url_download [i] ["latest_version"].ToString ().Trim (charsToTrim);
								// Both JSON nodes are kept in fields, so their values can carry
								// over into a later run of this callback whose data has no
								// matching entry.
								supported_versions = url_download [i] ["supported_versions"];
								Global._G.fanpage = url_download [i] ["fanpage"].ToString ().Trim (charsToTrim);
								under_review_versions = url_download [i] ["under_review_versions"];
							}
						}
					}
					// Marks the build as under review when the client version string exactly
					// equals any listed string. For example, "1.2.0" matches "1.2.0" but not
					// "1.2".
					if (under_review_versions) {

						int count = 0;
						while (under_review_versions [count] != null) {
							count++;
						}

						bool isUnderReview = false;
						for (int i = 0; i < count; i++) {
							if (Global._G.clientVersion == under_review_versions [i].ToString ().Trim (charsToTrim)) {
								isUnderReview = true;
							}
						}

						if (isUnderReview) {
							Global._G.underReview = true;
						}

					}

					// The supported and latest version strings and the client version must all
					// parse as System.Version. For example, client 1.2.0 with minimum 1.3 compares
					// as lower, so the update becomes mandatory. Client 1.3.0 with minimum 1.3 and
					// latest 1.4 gets only the optional popup.
					if (supported_versions) {
						// Cleared first so that a later config response can lift an earlier forced
						// update.
						Global._G.forceDownload = false;
						string supportedText = supported_versions.ToString ().Trim (charsToTrim);
						Version currentVersion = new Version (Global._G.clientVersion);
						Version supported_version = new Version (supportedText);
						Version latest_version = new Version (Global._G.latest_version);

						if (currentVersion < supported_version) {
							Global._G.forceDownload = true;
							UpdateNewVersion ();

						} else if (latest_version > currentVersion) {
							//No force update
							string title = "CẬP NHẬT";
							string content = "Đã có phiên bản mới của " + Global._G.gameName + "!";
							string textYes = "Đồng ý";
							string textNo = "Hủy";

							Action aYes = delegate {
								Application.OpenURL (Global._G.downloadURL);
							};

							UIHelper.ShowPopup (title, content, textYes, aYes, textNo);
						}
					}

					UIHelper.Log ("Global._G.underReview: " + Global._G.underReview, true);
					UIHelper.Log ("Global._G.forceDownload: " + Global._G.forceDownload, true);

					// Falls back to a fixed number when the config supplied no hotline.
					if (Global._G.hotline == string.Empty || Global._G.hotline == null) {
						Global._G.hotline = "0900000000";
					}

					hotline.text = "Hotline: " + Global._G.hotline;
					version.text = "8Bem " + Global._G.clientVersion + " - " + Global._G.providerCode;

				}
			}



			//Get API token

			Action<int> getAuth = delegate (int status1) {

			};
			// The token is fetched after every config response, success or not. OnRegisterM and
			// OnSend fetch one themselves when apiToken is still null.
			StartCoroutine(TemplateWarpClient._wc.getAPIToken(getAuth));
		};


		btn_login.onClick.AddListener (() => {
			OnLogin ();
		});

		btn_register.onClick.AddListener (() => {
			OnRegister();
		});

		btn_facebook.onClick.AddListener (() => {
			LoginFacebook();
		});

		btn_forgotPassword.onClick.AddListener (() => {
			ForgotPassword();
		});

		btn_cancel_forgotpass.onClick.AddListener (() => {
			HideForgotPassword();
		});

		btn_back.onClick.AddListener (() => {
			OnBack();
		});

		btn_registerM.onClick.AddListener (() => {
			OnRegisterM();
		});

		btnLoadCapcha.onClick.AddListener(()=>{
			GetCapcha();
		});

		btnSend.onClick.AddListener(() => {
			OnSend();
		});



		// Passing the current field text as the default keeps any text set in the editor when
		// nothing was saved.
		textLoginUsername.text = PlayerPrefs.GetString("username", textLoginUsername.text);
		textLoginPassword.text = PlayerPrefs.GetString("password", textLoginPassword.text);

		UIHelper.Init (Canvas);

		// Collects every input field on the screen. Nothing shown here reads the list.
		listInput = new List<InputField>();
		listInput.Add(textLoginUsername);
		listInput.Add(textLoginPassword);
		listInput.Add(textRegUsername);
		listInput.Add(textRegPassword);
		listInput.Add(textRegRepassword);
		listInput.Add(ipCapcha);
		listInput.Add(textMobile);
		listInput.Add(textAccount);
	}
	/// <summary>
	/// Set by the version-config callback and read again within it, so they persist across config
	/// responses.
	/// </summary>
	JSONObject supported_versions;
	JSONObject under_review_versions;

	/// <summary>
	/// Same prompt as the optional update but with an empty cancel label, leaving only the download
	/// action.
	/// </summary>
	void UpdateNewVersion(){
		string title = "CẬP NHẬT";
		string content = "Đã có phiên bản mới của " + Global._G.gameName + ", bạn cần phải cập nhật phiên bản mới nhất để có thể tiếp tục chơi!";
		string textYes = "Đồng ý";
		string textNo = "";
			Action aYes = delegate {
				Application.OpenURL(Global._G.downloadURL);
			};
			UIHelper.ShowPopup (title, content, textYes, aYes, textNo);
	}

	/// <summary>
	/// Replays the saved login type without user input. A stored loginType of 0 means none was
	/// saved, and Global._G.firstLogin must be true. Quick login sends an empty request.
	/// </summary>
	void AutoLogin(){
		// saveLogin defaults to 1, so the toggle starts on when no preference exists.
		bool isSave = PlayerPrefs.GetInt("saveLogin", 1) == 1 ? true : false;
		saveLogin.isOn = isSave;
		loginType = PlayerPrefs.GetInt("loginType", 0);

		if (loginType != 0 && Global._G.firstLogin) {
			if (loginType == GameConstants.LOGIN_USERNAME) {
				UIHelper.Loading(true);
				loginRequest data = new loginRequest();
				data.username = PlayerPrefs.GetString("username", string.Empty);
				data.password = PlayerPrefs.GetString("password", string.Empty);
				TemplateWarpRequestBuilder.login(data, GameConstants.LOGIN_USERNAME);
			}else if (loginType == GameConstants.LOGIN_FACEBOOK){
				LoginFacebook();
			}else if(loginType == GameConstants.LOGIN_QUICK){
				UIHelper.Loading(true);
				loginRequest data = new loginRequest();
				TemplateWarpRequestBuilder.login(data, GameConstants.LOGIN_QUICK);
			}
			UIHelper.Toast("Đang tự động đăng nhập", -130);
		}
	}

	/// <summary>
	/// Drains all queued callbacks each frame, then slides the register panel for captcha entry.
	/// </summary>
	void Update () {
		while (ExecuteOnMainThread.Count > 0)
		{
			ExecuteOnMainThread.Dequeue().Invoke();
		}
		// While the captcha field has focus, the register panel is moved to local y 400 over half
		// a second. After focus is lost, the flag triggers a single move back to 0.
		if (ipCapcha.isFocused){
			iTween.MoveTo(registerGroup.gameObject, iTween.Hash("y", 400f, "islocal", true, "time", 0.5f));
			isForCusCapcha = true;
		}
		else{
			if(isForCusCapcha){
				iTween.MoveTo(registerGroup.gameObject, iTween.Hash("y", 0f, "islocal", true, "time", 0.5f));
				isForCusCapcha = false;
			}

		}

	}

	#region apiResponse

	/// <summary>
	/// Every client callback is wrapped so it only enqueues work. The handlers touch UI components,
	/// so they must run from Update on the main thread.
	/// </summary>
	private void addListener(){
		TemplateWarpClient._wc.onGetCapchaDone = (status, data) => {
			ExecuteOnMainThread.Enqueue(() => { onGetCapchaDone (status, data); });
		};
		TemplateWarpClient._wc.onLoginDone = (status, data) => {
			ExecuteOnMainThread.Enqueue(() => { onLoginDone (status,data); });
		};
		TemplateWarpClient._wc.onRegisterDone = (status,data) => {
			ExecuteOnMainThread.Enqueue(() => { onRegisterDone (status,data); });
		};
		TemplateWarpClient._wc.onForgotPasswordDone = (status) => {
			ExecuteOnMainThread.Enqueue(() => { onForgotPasswordDone (status); });
		};

	}

	/// <summary>
	/// Called before every scene change so the shared client stops invoking handlers on this object
	/// once the scene is unloaded.
	/// </summary>
	private void removeListener(){
		TemplateWarpClient._wc.onGetCapchaDone = null;
		TemplateWarpClient._wc.onLoginDone = null;
		TemplateWarpClient._wc.onRegisterDone = null;

		TemplateWarpClient._wc.onForgotPasswordDone = null;
	}

	/// <summary>
	/// On failure the status code selects a message, and saved username and password are erased so
	/// the next launch cannot reuse them. On success the server's reply chooses the scene:
	/// moderators go to the streamer list, users with a saved zone and room rejoin it, and everyone
	/// else goes to the game list.
	/// </summary>
	public void onLoginDone(int resultCode,RootUserData rootUser){
		string notifyMessage = string.Empty;
		if (resultCode == ErrorCode.SUCCESS) {
			Global._G.user = rootUser.desc;
			Global._G.hasSecondPassword = rootUser.hasSecondPassword;

			// Any login type other than username, including quick login, is reported to AppsFlyer
			// as FACEBOOK.
			if (loginType == GameConstants.LOGIN_USERNAME) {
				AppsFlyer.trackLogin ("USER_PASS");
			} else {
				AppsFlyer.trackLogin ("FACEBOOK");
			}
		}
		else if(resultCode == ErrorCode.LOGIN_FAIL){
			notifyMessage = "Đăng nhập thất bại, kiểm tra lại thông tin và thử lại (" + resultCode + ")";
		}else if(resultCode == ErrorCode.CONNECT_FAIL){
			notifyMessage = "Kết nối thất bại, Vui lòng thử lại";
		}else if (resultCode == ErrorCode.ACCOUNT_LOCK){
			notifyMessage = "Tài khoản của bạn đang bị khóa. Vui lòng liên hệ số hotline để biết thêm chi tiết";
		}else if(resultCode == ErrorCode.ALREADY_LOGIN){
			notifyMessage = "Tài khoản đang được đăng nhập ở thiết bị khác. Vui lòng liên hệ số hotline để biết thêm chi tiết";
		}else if(resultCode == ErrorCode.CREATING_CASH_USER){
			notifyMessage = "Bạn vừa thoát cứng vui lòng đăng nhập sau ít phút!";
		}else {
			notifyMessage = "Kết nối thất bại, Vui lòng thử lại (" + resultCode + ")";
		}

		if (resultCode != ErrorCode.SUCCESS) {
			UIHelper.ShowPopup("Thông báo", notifyMessage, "Đồng ý", ()=>{textLoginUsername.Select();});
			PlayerPrefs.DeleteKey("username");
			PlayerPrefs.DeleteKey("password");
			PlayerPrefs.Save();
		}else{
			// The mod zone fields are copied only when a moderator has a non-zero zone id.
			Global._G.user.isMod = rootUser.isMod;
			if(rootUser.isMod && rootUser.modZoneId != 0){
				Global._G.user.modZoneId = rootUser.modZoneId;
				Global._G.user.modZone = rootUser.modZone;
				Global._G.user.streamerId = rootUser.streamerId;
			}
			if (Global._G.user.isMod) {
				OnGotoScene (Global._G.list_game_streamer);
			}else if (rootUser.currentZone != null && rootUser.currentZone.id != 0 && rootUser.currentRoom != null && rootUser.currentRoom.id > 0 && rootUser.currentRoom.chipType >= 0) {
				//User xem phiên bản streamer
				lobbyRequest requestdata = new lobbyRequest ();
				// Rejoining replays the server-side state in order: join the lobby, subscribe to
				// it, join the room type, then join the room. The stored zone id is kept in
				// Global._G.currentZoneReconnect.
				Global._G.currentZoneReconnect = rootUser.currentZone.id;
				requestdata.lobbyId = Global._G.currentZoneReconnect;
				TemplateWarpRequestBuilder.joinLobby(requestdata);

				lobbyRequest requestdataSubscribe = new lobbyRequest ();
				requestdataSubscribe.lobbyId = Global._G.currentZoneReconnect;
				TemplateWarpRequestBuilder.subscribeLobby (requestdataSubscribe);

				// Without a valid room type the room is not rejoined, and the player lands on the
				// game list.
				if (rootUser.currentRoomType != null && rootUser.currentRoomType.roomType != null && rootUser.currentRoomType.roomType.id != 0) {
					joinRoomTypeRequest requestdatajoinRoomType = new joinRoomTypeRequest ();
					requestdatajoinRoomType.streamer_id = rootUser.currentRoomType.roomType.id;
					TemplateWarpRequestBuilder.joinRoomType(requestdatajoinRoomType);
					//User chơi
					if (rootUser.currentRoom != null && rootUser.currentRoom.id > 0 && rootUser.currentRoom.chipType >= 0) {
						joinRoomRequest requestdataJoinRoom = new joinRoomRequest ();
						requestdataJoinRoom.streamer_id = rootUser.currentRoomType.roomType.id;
						requestdataJoinRoom.room_id = rootUser.currentRoom.id;
						requestdataJoinRoom.type = rootUser.currentRoom.chipType;
						TemplateWarpRequestBuilder.joinRoom (requestdataJoinRoom);

						// The room is stored in Global._G before the table scene loads.
						Global._G.currentRoom = new Room ();
						Global._G.currentRoom.room = rootUser.currentRoom;
						OnGotoScene ("Game_Xocdia_V2");
					} else {
						OnGotoScene (Global._G.list_game);
					}
				} else {
					OnGotoScene (Global._G.list_game);
				}
			} else {
				OnGotoScene (Global._G.list_game);
			}
			// The toggle state is saved even when it is off. Credentials are written only when it
			// is on, and each login type deletes the other type's keys so only one set remains.
			PlayerPrefs.SetInt ("saveLogin", saveLogin.isOn ? 1 : 0);
			PlayerPrefs.Save ();
			if (saveLogin.isOn) {
				if (loginType == GameConstants.LOGIN_USERNAME) {
					PlayerPrefs.SetString ("username", textLoginUsername.text);
					PlayerPrefs.SetString ("password", textLoginPassword.text);
					PlayerPrefs.DeleteKey ("userFBId");
					PlayerPrefs.DeleteKey ("fbAccessToken");
				} else if (loginType == GameConstants.LOGIN_FACEBOOK) {
					PlayerPrefs.SetString ("userFBId", userFBId);
					PlayerPrefs.SetString ("fbAccessToken", fbAccessToken);
					PlayerPrefs.DeleteKey ("username");
					PlayerPrefs.DeleteKey ("password");
				}
				PlayerPrefs.SetInt ("loginType", loginType);
				PlayerPrefs.Save ();
			}
		}
	}

	/// <summary>
	/// The success message names the account stored in Global._G.user by OnRegisterM. Its confirm
	/// button logs in with those same credentials and sets the login type to username.
	/// </summary>
	private void onRegisterDone(int resultCode, JSONObject data){
		string notifyMessage = string.Empty;
		if (resultCode == ErrorCode.SUCCESS) {
			notifyMessage = "Bạn đã đăng ký thành công tài khoản " + Global._G.user.userName;

			// data["data"] holds the number of accounts registered on the device. "1" produces the
			// first-account wording, while "3" produces the third-account wording.
			if(data["data"].ToString() == "1"){
				notifyMessage += ". Bạn đã đăng ký tài khoản đầu tiên trên thiết bị này. Đây sẽ là tài khoản duy nhất bạn nhận được các chính sách khuyến mãi của " + Global._G.gameName + " như thưởng đăng nhập hàng ngày.";
			}else{
				notifyMessage += ". Bạn đã đăng ký tài khoản thứ " + data["data"].ToString() + " trên thiết bị này. Tài khoản này sẽ không được nhận các chính sách khuyến mãi hàng ngày của " + Global._G.gameName + ".";
			}

		}else if(resultCode == ErrorCode.REGISTER_FAIL){
			notifyMessage = "Đăng ký thất bại. Vui lòng kiểm tra thông tin và thử lại";
		}else if(resultCode == ErrorCode.USER_EXIST){
			notifyMessage = "Tài khoản đã tồn tại, hãy đăng ký tài khoản khác";
		}else if(resultCode == ErrorCode.PASSWORD_CONDITION){
			notifyMessage = "Mật khẩu phải từ 8 đến 15 kí tự và bao gồm cả chữ và số";
		}else if(resultCode == ErrorCode.PASSWORD_SAME_USERNAME){
			notifyMessage = "Mật khẩu không được trùng với tên đăng nhập";
		}else if(resultCode == ErrorCode.DANGER_FRAUD){
			notifyMessage = "Vượt quá số tài khoản được đăng ký trên một thiết bị";
		}else if(resultCode == ErrorCode.USERNAME_CONDITION){
			notifyMessage = "Tên đăng nhập chỉ bao gồm 4 đến 25 kí tự chữ và số, không có kí tự đặc biệt";
		}else if(resultCode == ErrorCode.PASSWORD_CONTAINS_USERNAME){
			notifyMessage = "Mật khẩu không được có chứa nội dung của tên đăng nhập";
		}
		else if(resultCode == (int)WarpResponseResultCode.CAPTCHA_INVALID){
			GetCapcha();
			notifyMessage = "Captcha không đúng vui lòng nhập lại Captcha";
		}
		else {
			notifyMessage = "Kết nối thất bại, Vui lòng thử lại (" + resultCode + ")";
		}
		if (resultCode == ErrorCode.SUCCESS) {
				UIHelper.ShowPopup ("Đăng ký", notifyMessage, "Đồng ý", delegate {
					loginRequest loginData = new loginRequest();
					loginData.username = Global._G.user.userName;
					loginData.password = Global._G.user.password;
					AppsFlyer.trackRegister ("USER_PASS");
					TemplateWarpRequestBuilder.login(loginData, GameConstants.LOGIN_USERNAME);
					loginType = GameConstants.LOGIN_USERNAME;
				});
		}else{
			UIHelper.ShowPopup ("Đăng ký thất bại", notifyMessage);
		}
	}

	/// <summary>
	/// Shows the result and then hides the forgot-password panel, whatever the status.
	/// </summary>
	private void onForgotPasswordDone(int status){
		string alert = string.Empty;
		if (status == ErrorCode.SUCCESS) {
			alert = "Gửi yêu cầu thành công, mật khẩu sẽ được gửi về sdt của bạn sau giây lát";
		}
		else if(status == ErrorCode.CONNECT_FAIL){
			alert = "Kết nối thất bại, vui lòng thử lại";
		}
		else if(status == ErrorCode.USER_NOT_EXIST){
			alert = "Không tồn tại người sử dụng, Vui lòng thử lại";
		}
		else if(status == ErrorCode.FORGOT_PASSWORD_NULL_MOBILE){
			alert = "Không có số điện thoại, yêu cầu bị từ chối";
		}
		else if(status == ErrorCode.FORGOT_PASSWORD_WRONG_MOBILE){
			alert = "Số điện thoại không đúng, vui lòng thử lại";
		}
		else {
			alert = "Đã có lỗi xảy ra, vui lòng thử lại (" + status + ")";
		}
		UIHelper.ShowPopup ("Thông Báo", alert);
		OnClose ();
	}
	#endregion
	/// <summary>
	/// Both overloads detach client delegates first, because LoadScene destroys this object while
	/// the client lives on.
	/// </summary>
	private void OnGotoScene(int sceneIndex){
		removeListener ();
		SceneManager.LoadScene (sceneIndex);
	}

	private void OnGotoScene(string _sceneName){
		removeListener ();
		SceneManager.LoadScene (_sceneName);
	}

	/// <summary>
	/// Slides the register panel off screen over one second. The login panel is shown after the
	/// same delay, and its entry animation starts at once.
	/// </summary>
	private void OnBack ()
	{
		iTween.MoveTo(registerGroup.gameObject, new Vector3(3f, -11f, 0f), 1f);
		DOVirtual.DelayedCall(1f, delegate {
			loginGroup.Show("Start", string.Empty, string.Empty, null, string.Empty, null, true);
		
		}
		);
		loginGroup.gameObject.GetComponent<Animator>().Play("LoginAnimation");

	}

	/// <summary>
	/// A pending forced update blocks login entirely. Empty username or password stops it before
	/// any request is sent. Otherwise the request goes out and loginType is set for onLoginDone.
	/// </summary>
	public void OnLogin()
	{

		if (Global._G.forceDownload) {
			UpdateNewVersion ();
		} else if (string.IsNullOrEmpty (textLoginUsername.text) || string.IsNullOrEmpty (textLoginPassword.text)) {
			UIHelper.ShowPopup("Thông Báo", " Tên đăng nhập và mật khẩu không được để trống");
		}
		else
		{
			loginRequest data = new loginRequest();
			data.username = textLoginUsername.text;
			data.password = textLoginPassword.text;
			TemplateWarpRequestBuilder.login(data, GameConstants.LOGIN_USERNAME);
			loginType = GameConstants.LOGIN_USERNAME;
			UIHelper.Loading(true);
			UIHelper.Toast("Đang đăng nhập", -130);
		}
	}

	/// <summary>
	/// Requests a new captcha each time the register panel opens.
	/// </summary>
	private void OnRegister()
	{
		GetCapcha();
		loginGroup.gameObject.GetComponent<Animator> ().Play ("HideLogin");
		iTween.MoveTo(registerGroup.gameObject, new Vector3(3f, 0f, 0f), 1f);
		// A zero delay defers Show until after the current frame's call stack, when the tween has
		// started.
		DOVirtual.DelayedCall(0f, delegate {
			registerGroup.Show("Đăng ký", string.Empty, string.Empty, null, string.Empty, null, true);
		
		}
		);
	}

	private void OnClose()
	{
		forgotPassword.Hide (null, false);
	}
		
	/// <summary>
	/// Checks run in order: forced update, captcha filled in, all three fields filled, passwords
	/// equal. Only the first failed check is reported. The username is lowercased for both the
	/// request and Global._G.user, which onRegisterDone later uses to log in.
	/// </summary>
	private void OnRegisterM()
	{
		if (Global._G.forceDownload) {
			// Update phiên bản mới nhất thì hiện lên pop up và điều kiện update là bạn phải cập nhật phiên bản mới nhất để có thể tiếp tục sử dụng
		
			string title = "CẬP NHẬT";
			string content = "Đã có phiên bản mới của " + Global._G.gameName + ", bạn cần phải cập nhật phiên bản mới nhất để có thể tiếp tục chơi!";
			string textNo = "Từ chối";
			string textYes = "Đồng ý";

			Action aYes = delegate {
				Application.OpenURL(Global._G.downloadURL);
			};

			// Unlike UpdateNewVersion, this popup passes the decline label first with no action
			// and puts the download action on the second button.
			UIHelper.ShowPopup (title, content, textNo, null, textYes, aYes);
		} else {
			string alert = string.Empty;

			Debug.Log ("Devide id===="+Global._G.deviceId);
			// This check shows its popup directly; the later checks set alert, which is shown at
			// the end of the method.
			if (ipCapcha.text==string.Empty){
				UIHelper.ShowPopup("Bạn cần phải nhập Capcha");
			}
			else if (textRegUsername.text == string.Empty || textRegPassword.text == string.Empty|| textRegRepassword.text == string.Empty) {
				alert = "Bạn cần nhập tên đăng nhập, mật khẩu và nhập lại mật khẩu";
			} else if (textRegPassword.text != textRegRepassword.text) {
				alert = "Mật khẩu và nhập lại mật khẩu phải giống nhau";
			} else {

				Hashtable _params = new Hashtable ();
				_params.Add ("username", textRegUsername.text.ToLower());
				_params.Add ("password", textRegPassword.text);
				_params.Add ("captcha", ipCapcha.text);
				Global._G.user.userName = textRegUsername.text.ToLower();
				Global._G.user.password = textRegPassword.text;

				// Without an API token one is fetched first, and registration is sent only from
				// its success callback.
				if (TemplateWarpClient._wc.apiToken == null) {
					Action<int> setCallback = delegate (int status) {
						if (status == ErrorCode.SUCCESS) {
							StartCoroutine(TemplateWarpClient._wc.register(_params));
						} else {
							UIHelper.ShowPopup("Thông Báo", "Kết nối thất bại, vui lòng thử lại");
						}
					};
					StartCoroutine(TemplateWarpClient._wc.getAPIToken(setCallback));
				} else {
					//Register
					StartCoroutine(TemplateWarpClient._wc.register(_params));
				}
			}
			if (alert != string.Empty) {
				UIHelper.ShowPopup("Thông Báo", alert);
			}
		}
	}
	/// <summary>
	/// Sends an empty request with the quick-login type. The server is left to identify the player.
	/// </summary>
	private void QuickPlay(){
		if (Global._G.forceDownload) {
			// Update phiên bản mới nhất thì hiện lên pop up và điều kiện update là bạn phải cập nhật phiên bản mới nhất để có thể tiếp tục sử dụng

			string title = "CẬP NHẬT";
			string content = "Đã có phiên bản mới của" + Global._G.gameName + ", bạn cần phải cập nhật phiên bản mới nhất để có thể tiếp tục chơi!";
			string textNo = "Từ chối";
			string textYes = "Đồng ý";

			Action aYes = delegate {
				Application.OpenURL(Global._G.downloadURL);
			};

			UIHelper.ShowPopup (title, content, textNo, null, textYes, aYes);
		} else {
			loginRequest data = new loginRequest();
			TemplateWarpRequestBuilder.login(data, GameConstants.LOGIN_QUICK);
			loginType = GameConstants.LOGIN_QUICK;
			UIHelper.Loading(true);
			UIHelper.Toast("Đang đăng nhập", -130);
		}
	}

	/// <summary>
	/// Hides the login panel and slides the forgot-password panel into view, then shows it on the
	/// next delayed call.
	/// </summary>
	public void ForgotPassword(){
		loginGroup.gameObject.GetComponent<Animator>().Play("HideLogin");
		iTween.MoveTo(forgotPassword.gameObject, new Vector3(3f, 0f, 0f), 1f);
		DOVirtual.DelayedCall(0f, delegate {
			forgotPassword.Show("Tìm lại mật khẩu", string.Empty, string.Empty, null, string.Empty, null, true);
		}
		);
	}

	/// <summary>
	/// Moves the panel off screen over 1.5 seconds and re-shows the login panel after one second,
	/// matching OnBack.
	/// </summary>
	public void HideForgotPassword(){
		iTween.MoveTo(forgotPassword.gameObject, new Vector3(3f, 11f, 0f), 1.5f);
		DOVirtual.DelayedCall(1f, delegate {
			loginGroup.Show ("Start", string.Empty, string.Empty, null, string.Empty, null, true);
		}
		);
		loginGroup.gameObject.GetComponent<Animator>().Play("LoginAnimation");
	}

	#region login facebook
	/// <summary>
	/// A forced update blocks Facebook login as it does the other paths. If the SDK is not ready,
	/// FB.Init continues through OnInitComplete.
	/// </summary>
	private void LoginFacebook(){
		if (Global._G.forceDownload) {
			//Hien thi Update Popup
			UpdateNewVersion ();
		} else {
			if (FB.IsInitialized) {
				CallFBLogin();
			} else {
				//Handle FB.Init
				FB.Init(this.OnInitComplete, this.OnHideUnity);
			}
		}
	}
	/// <summary>
	/// A current access token is sent straight to the server, skipping the login dialog. Otherwise
	/// the Facebook login dialog opens. LastResponse and logMessage are only recorded, never shown.
	/// </summary>
	private void OnInitComplete() {
		this.LastResponse = "Success Response: OnInitComplete Called\n";
		string logMessage = string.Format(
			"OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
			FB.IsLoggedIn,
			FB.IsInitialized);
		if (AccessToken.CurrentAccessToken != null) {
			UIHelper.Log (AccessToken.CurrentAccessToken.ToString (), false);

			UIHelper.Log("Send login with facebook to Server", false);
			UIHelper.Log(AccessToken.CurrentAccessToken.UserId, false);

			loginRequest data = new loginRequest();
			data.fbId = AccessToken.CurrentAccessToken.UserId;
			data.fbToken = AccessToken.CurrentAccessToken.TokenString;
			userFBId = data.fbId;
			fbAccessToken = data.fbToken;
			TemplateWarpRequestBuilder.login(data, GameConstants.LOGIN_FACEBOOK);
			loginType = GameConstants.LOGIN_FACEBOOK;
			UIHelper.Loading(true);
			UIHelper.Toast("Đang đăng nhập", -130);
		}else {
			CallFBLogin();
		}
	}
	/// <summary>
	/// On an SDK error it falls back to the saved Facebook id and token, sending them only when
	/// both are non-empty, but it does not set loginType there. Afterwards any logged-in session is
	/// sent to the server, and otherwise a popup reports the failure.
	/// </summary>
	protected void HandleResult(IResult result) {
		
		Debug.Log ("HandleResult facebook " +result );
		if (result == null) {
			this.LastResponse = "Null Response\n";
			return;
		}

		// Some platforms return the empty string instead of null.
		if (!String.IsNullOrEmpty (result.Error)) {
			// Some platforms report an error as an empty string instead of null, so emptiness is
			// checked rather than null.
			this.LastResponse = "Error Response:\n" + result.Error;
			loginRequest data = new loginRequest();
			data.fbId = PlayerPrefs.GetString("userFBId", string.Empty);
			data.fbToken = PlayerPrefs.GetString("fbAccessToken", string.Empty);

			if (data.fbId != string.Empty && data.fbToken != string.Empty) {
				Debug.Log (data.fbId);
				userFBId = data.fbId;
				fbAccessToken = data.fbToken;
				TemplateWarpRequestBuilder.login (data, GameConstants.LOGIN_FACEBOOK);
			}
		} else if (result.Cancelled) {
			this.LastResponse = "Cancelled Response:\n" + result.RawResult;
		} else if (!String.IsNullOrEmpty (result.RawResult)) {
			this.LastResponse = "Success Response:\n" + result.RawResult;
		} else {
			this.LastResponse = "Empty Response\n";
		}

		// This check runs for every non-null result, including cancelled and error results.
		if (FB.IsLoggedIn) {
			UIHelper.Log("Send login with facebook to Server", false);
			UIHelper.Log(AccessToken.CurrentAccessToken.UserId, false);

			loginRequest data = new loginRequest();
			data.fbId = AccessToken.CurrentAccessToken.UserId;
			data.fbToken = AccessToken.CurrentAccessToken.TokenString;
			userFBId = data.fbId;
			this.fbAccessToken = data.fbToken;
			TemplateWarpRequestBuilder.login(data, GameConstants.LOGIN_FACEBOOK);
			loginType = GameConstants.LOGIN_FACEBOOK;
			UIHelper.Loading(true);
			UIHelper.Toast("Đang đăng nhập", -130);
		}
		else{
			UIHelper.ShowPopup ("Thông Báo", "Không thể đăng nhập vào facebook, vui lòng thử lại!");
		}
	}

	/// <summary>
	/// Requests read permissions only. HandleResult receives the outcome.
	/// </summary>
	void CallFBLogin() {
		FB.LogInWithReadPermissions(new List<string>() {"public_profile", "email", "user_friends"}, this.HandleResult);
	}

	private void OnHideUnity(bool isGameShown) {
		this.LastResponse = string.Format("Success Response: OnHideUnity Called {0}\n", isGameShown);
	} 
	#endregion

	#region ForgotPassword

	/// <summary>
	/// Both fields must be filled in, and the phone number must be 9 to 12 characters long. For
	/// example, 10 characters passes and 8 fails. The panel is hidden as soon as the request is
	/// sent, and the result arrives later in onForgotPasswordDone.
	/// </summary>
	private void OnSend(){
		string alert = string.Empty;
		if (textAccount.text == string.Empty || textMobile.text == string.Empty) {
			alert = "Bạn cần nhập số điện thoại và tên đăng nhập để lấy lại tài khoản";
		}else if(textMobile.text.Length < 9 || textMobile.text.Length > 12){
			alert = "Số điện thoại không hợp lệ";
		}
		else {
			Hashtable _params = new Hashtable ();
			_params.Add ("username", textAccount.text);
			_params.Add ("mobile", textMobile.text);

			// Mirrors OnRegisterM: without an API token, the reset request waits for a successful
			// token fetch.
			if (TemplateWarpClient._wc.apiToken == null) {
				Action<int> setCallback = delegate (int status) {
					if (status == ErrorCode.SUCCESS) {
						StartCoroutine(TemplateWarpClient._wc.forgotPassword(_params));
					} else {
						// This callback runs after the method has returned, so it shows its own
						// popup instead of relying on the alert check below.
						alert = "Kết nối thất bại, vui lòng thử lại";
						UIHelper.ShowPopup("Thông Báo", alert);
					}
				};
				StartCoroutine(TemplateWarpClient._wc.getAPIToken(setCallback));
			} else {
				//Forgot password
				StartCoroutine(TemplateWarpClient._wc.forgotPassword(_params));
			}
			HideForgotPassword ();
		}
		if (alert != string.Empty) {
			UIHelper.ShowPopup("Thông Báo", alert);
		}
	}
	#endregion



	/// <summary>
	/// Reads an &amp;-separated list of key=value pairs. pc and ch set provider and referral codes,
	/// and lt stores a login type. un and pw are saved under username and password, or under the
	/// Facebook id and token keys, depending on the stored type. aufb=true starts Facebook login.
	/// </summary>
	private void getProviderCode(){
		string url = "";
		if (!string.IsNullOrEmpty(url)) {
			string[] pairs = url.Split ('&');
			foreach( string tempPair in pairs )
			{
				string [] pair = tempPair.Split ('=');
				if (pair [0] == "pc") {
					Global._G.providerCode = pair [1];
				}
				if (pair [0] == "ch") {
					Global._G.refCode = pair [1];
				}
				// lt must come before un and pw in the string, since those read the login type
				// that lt stores.
				if (pair [0] == "lt" && !string.IsNullOrEmpty (pair [1])) {
					PlayerPrefs.SetInt ("loginType", int.Parse (pair [1]));
					PlayerPrefs.Save ();
				}
				if (pair [0] == "un") {
					int ltype = PlayerPrefs.GetInt ("loginType", 0);
					if (ltype == GameConstants.LOGIN_USERNAME) {
						PlayerPrefs.SetString ("username", pair [1]);
					} else if (ltype == GameConstants.LOGIN_FACEBOOK) {
						PlayerPrefs.SetString ("userFBId", pair [1]);
					}
					PlayerPrefs.Save ();
				}
				if (pair [0] == "pw") {
					int ltype = PlayerPrefs.GetInt ("loginType", 0);
					if (ltype == GameConstants.LOGIN_USERNAME) {
						PlayerPrefs.SetString ("password", pair [1]);
					} else if (ltype == GameConstants.LOGIN_FACEBOOK) {
						PlayerPrefs.SetString ("fbAccessToken", pair [1]);
					}
					PlayerPrefs.Save ();
				}
				if (pair [0] == "aufb") {
					if(pair [1] == "true"){
						LoginFacebook ();
					}
				}
			}
		}
	}

}
