/*
 * Runs a top-up popup where the player enters a prepaid card, views card and SMS top-up rates,
 * converts gold to chips, and sends gold to another account ID, often one picked from a dealer
 * list. Awake wires the input fields and buttons, builds the card list, and registers callbacks on
 * the shared TemplateWarpClient. Each callback only queues its work into ExecuteOnMainThread,
 * which Update drains before it reacts to key input. tabHandle keeps re-requesting the transfer,
 * exchange, SMS and dealer configs until each reply sets its load flag. Amounts typed into the
 * fields are recomputed as the player types and read later by the confirm handlers, which send
 * requests through TemplateWarpRequestBuilder and write the results into Global._G.user and the
 * labels.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class popup_topup : MonoBehaviour
{
	/// <summary>
	/// Icon keys for the card buttons, looked up as "card_icon_" plus the entry. The array runs
	/// parallel to listCardName and listTelco: the same index picks one card in all three, so the
	/// three must keep the same length and order.
	/// </summary>
	private string[] listCardImage = new string[]
	{
		"viettel",
		"mobi",
		"vina",
		"vcoin",
		"zing",
		"mobi"
	};

	private string[] listCardName = new string[]
	{
		"Thẻ Viettel",
		"Thẻ Mobiphone",
		"Thẻ Vinaphone",
		"Thẻ Vcoin",
		"Thẻ Zing",
		"Thẻ Mobiphone"
	};

	/// <summary>
	/// Provider codes sent to the server, indexed like the dropdown options. onGetSMSConfig also
	/// matches SMS providers against these codes to choose an icon and a name.
	/// </summary>
	private string[] listTelco = new string[]
	{
		"VT",
		"MOBI",
		"VINA",
		"VTC",
		"ZING",
		"VMS"
	};

	public GameObject header;

	public Dropdown drdSelectTypeCard;

	public GameObject tabCard;

	public GameObject tabAgency;

	public GameObject tabExchange;

	public GameObject tabTransfer;

	public GameObject tabTAP;

	public GameObject dealerGroup;

	public GameObject contentCard;

	public GameObject contentKoin;

	public GameObject contentDealer;

	public GameObject contentSMS;

	public GameObject contentMessage;

	public GameObject cellDealer;

	public PopUpBehaviourScript pm;

	public Button title;

	public Button btnTopup;

	public Button btnExchange;

	public Button btnTransfer;

	public Button cellCard;

	public Button cellSMS;

	public Text cardName;

	public Text cellKoinExchange;

	public Text labelContent;

	public Text labelChip;

	public Text labelExchange;

	public Text labelDisplayName;

	public Text labelConvertGold;

	public Text currentGold;

	public Text currentGoldExchange;

	public Text alertDealer;

	public InputField tfSerial;

	public InputField tfCode;

	public InputField tfID;

	public InputField tfValue;

	public InputField tfReason;

	public InputField tfValueExchange;

	public InputField tfPassSecond;

	/// <summary>
	/// Six tab panels that are never filled or read in this class; tab switching goes through pm.
	/// </summary>
	private GameObject[] listTabGroup;

	private Button[] listCard;

	private Button[] listSMS;

	private Button[] listMessage;

	private GameObject[] listDealer;

	private List<string> listProvider = new List<string>();

	private string telCoCode;

	private int numOfType;

	private bool exchangeLoadDone;

	private bool transferLoadDone;

	private bool dealerConfigDone;

	private bool smsLoadDone;

	/// <summary>
	/// Set to one minus the configured rate when the TRANSFER_GOLD config arrives. For example, a
	/// rate of 0.02 stores 0.98.
	/// </summary>
	private double rateTransfer = 1.0;

	/// <summary>
	/// Chips per gold, used by Update to preview an exchange. It stays at this default until the
	/// RATE_GOLD_KOIN config replaces it.
	/// </summary>
	private double rateGoldChip = 100.0;

	private int minimumExchange = 1000;

	private int minimumTransfer;

	private int transferUserId;

	private InputField currentSelect;

	private List<InputField> listInput;

	private int exchangeGold;

	private long exchangeChip;

	private int inputGold;

	private int transferGold;

	/// <summary>
	/// Static, so every instance shares one queue. Work queued by a client callback runs on the
	/// next Update of any live instance.
	/// </summary>
	public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();

	/// <summary>
	/// Binds to a native function linked into the player build under the "__Internal" library name.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void openWindow(string url);

	/// <summary>
	/// The order matters here: callbacks are registered before getKoinExchange goes out, so the
	/// rate table's reply is caught.
	/// </summary>
	private void Awake()
	{
		// Every edit to the ID field sends a fresh user lookup. The reply updates labelDisplayName
		// through onGetUserInfoDone.
		tfID.onValueChange.AddListener(delegate
		{
			if (tfID.text.Trim().Length > 0)
			{
				userRequest userRequest = new userRequest();
				userRequest.userId = int.Parse(tfID.text.Trim());
				TemplateWarpRequestBuilder.getUserInfo(userRequest);
			}
		});
		// Caps the amount at the current balance, then previews what the receiver gets after a 2%
		// fee counted per whole hundred. For example, 1050 gives 1050/100 = 10, and 10 * 2 = 20,
		// so the receiver gets 1030. Amounts under 1000 show an error text instead of a preview.
		tfValue.onValueChange.AddListener(delegate
		{
			if (tfValue.text.Trim().Length > 0)
			{
				if (Decimal.Parse(tfValue.text) > Global._G.user.gold)
				{
					tfValue.text = Global._G.user.gold.ToString();
				}
				inputGold = int.Parse(tfValue.text);
				transferGold = inputGold - inputGold / 100 * 2;
				string newValue = Ultility.CoinToStringNoMark(transferGold);
				if (inputGold >= 1000)
				{
					labelConvertGold.text = "Nhận " + newValue + " " + ((Global._G.goldName != null) ? Global._G.goldName : string.Empty);
				}
				else
				{
					labelConvertGold.text = "Số tiền không hợp lệ!";
				}
			}
		});
		// Handlers are assigned, not added, so registering replaces any earlier screen's callbacks
		// on the shared client (user-info replies not for tfID are passed on to the replaced one).
		// This must run before the first request so its reply is caught.
		addListener();
		initCard();
		btnTopup.onClick.AddListener(delegate
		{
			OnTopup();
		});
		btnExchange.onClick.AddListener(delegate
		{
			OnExchange();
		});
		btnTransfer.onClick.AddListener(delegate
		{
			OnTransfer();
		});
		listInput = new List<InputField>();
		listInput.Add(tfCode);
		listInput.Add(tfSerial);
		listInput.Add(tfID);
		listInput.Add(tfValue);
		listInput.Add(tfReason);
		listInput.Add(tfValueExchange);
		TemplateWarpRequestBuilder.getKoinExchange();
	}

	/// <summary>
	/// Client callbacks only enqueue their work, so it runs here on Unity's main thread, where UI
	/// objects may be changed.
	/// </summary>
	private void Update()
	{
		while (ExecuteOnMainThread.Count > 0)
		{
			ExecuteOnMainThread.Dequeue().Invoke();
		}
		// These checks run on every frame while a key is held. Only the focused field is
		// recomputed.
		if (Input.anyKey)
		{
			if (tfID.text.Trim().Length >= 1 && tfID.isFocused)
			{
				userRequest userRequest = new userRequest();
				userRequest.userId = int.Parse(tfID.text.Trim());
				TemplateWarpRequestBuilder.getUserInfo(userRequest);
			}
			// This does the same work as the tfValue listener, but only after the transfer config
			// has loaded, and it clears the label for amounts below 1000 instead of showing the
			// error.
			if (tfValue.text.Trim().Length > 0 && tfValue.isFocused && transferLoadDone)
			{
				if (Decimal.Parse(tfValue.text) > Global._G.user.gold)
				{
					tfValue.text = Global._G.user.gold.ToString();
				}
				inputGold = int.Parse(tfValue.text);
				transferGold = inputGold - inputGold / 100 * 2;
				string newValue = Ultility.CoinToStringNoMark(transferGold);
				if (inputGold >= 1000)
				{
					labelConvertGold.text = "Nhận " + newValue + " " + ((Global._G.goldName != null) ? Global._G.goldName : string.Empty);
				}
				else
				{
					labelConvertGold.text = string.Empty;
				}
			}
			// The exchange preview waits for the RATE_GOLD_KOIN config, so rateGoldChip and the
			// minimum are the server's values before the player can confirm.
			if (tfValueExchange.text.Trim().Length > 0 && tfValueExchange.isFocused && exchangeLoadDone)
			{
				if (Decimal.Parse(tfValueExchange.text) > Global._G.user.gold)
				{
					tfValueExchange.text = Global._G.user.gold.ToString();
				}
				exchangeGold = int.Parse(tfValueExchange.text);
				// Convert.ToInt64 rounds to the nearest integer. For example, 1500 gold at rate 100
				// gives 150000 chips.
				exchangeChip = Convert.ToInt64((double)exchangeGold * rateGoldChip);
				labelChip.text = Ultility.CoinToStringNoMark(exchangeChip);
			}
			else
			{
				labelChip.text = string.Empty;
				// A cleared field clears the amount too, so OnExchange ignores the click.
				if (tfValueExchange.text.Trim().Length == 0) exchangeGold = 0;
			}
		}
	}

	/// <summary>
	/// Each handler wraps its call in ExecuteOnMainThread.Enqueue, so a reply, on whatever thread
	/// it arrives, is handled in a later Update.
	/// </summary>
	private void addListener()
	{
		TemplateWarpClient._wc.onGetKoinExchangeDone = delegate(int status, RootTopup data)
		{
			ExecuteOnMainThread.Enqueue(delegate
			{
				onGetKoinExchangeDone(status, data);
			});
		};
		TemplateWarpClient._wc.onCardTopupDone = delegate(int status)
		{
			ExecuteOnMainThread.Enqueue(delegate
			{
				onCardTopupDone(status);
			});
		};
		TemplateWarpClient._wc.onGetConfigDone = delegate(int status, RootConfig data)
		{
			ExecuteOnMainThread.Enqueue(delegate
			{
				onGetConfigDone(status, data);
			});
		};
		// The current handler is captured before it is overwritten, so the closure below can still
		// reach it. For example, with "42" in tfID, a reply for user 42 is queued here and a reply
		// for user 7 is passed on.
		Action<int, RootUserInfo> replaced = TemplateWarpClient._wc.onGetUserInfoDone;
		TemplateWarpClient._wc.onGetUserInfoDone = delegate(int status, RootUserInfo data)
		{
			// A reply that is not the lookup of the ID in tfID goes to the screen whose handler this replaced.
			if (data == null ? tfID.text.Trim().Length == 0 : data.user.id.ToString() != tfID.text.Trim())
			{
				if (replaced != null) replaced(status, data);
				return;
			}
			ExecuteOnMainThread.Enqueue(delegate
			{
				onGetUserInfoDone(status, data);
			});
		};
		TemplateWarpClient._wc.onTransferGoldDone = delegate(int status, UserData data)
		{
			ExecuteOnMainThread.Enqueue(delegate
			{
				onTransferGoldDone(status, data);
			});
		};
		TemplateWarpClient._wc.onConvertGoldToCoinDone = delegate(int status, UserData data)
		{
			ExecuteOnMainThread.Enqueue(delegate
			{
				onConvertGoldToCoinDone(status, data);
			});
		};
		TemplateWarpClient._wc.onGetDealerConfigureDone = delegate(int status, JSONObject data)
		{
			ExecuteOnMainThread.Enqueue(delegate
			{
				onGetDealerConfigureDone(status, data);
			});
		};
		TemplateWarpClient._wc.onIAPTopupDone = delegate(int status)
		{
			ExecuteOnMainThread.Enqueue(delegate
			{
				onIAPTopupDone(status);
			});
		};
		TemplateWarpClient._wc.onCardProviderConfigDone = delegate(int status, RootCardProvider data)
		{
			ExecuteOnMainThread.Enqueue(delegate
			{
				onCardProviderConfigDone(status, data);
			});
		};
		TemplateWarpClient._wc.onGetSMSConfig = delegate(int status, JSONObject data)
		{
			ExecuteOnMainThread.Enqueue(delegate
			{
				onGetSMSConfig(status, data);
			});
		};
	}

	/// <summary>
	/// Clears all ten callbacks this class assigns. That includes the user-info handler, so the
	/// earlier screen's handler it wrapped is dropped as well.
	/// </summary>
	private void removeListener()
	{
		TemplateWarpClient._wc.onGetKoinExchangeDone = null;
		TemplateWarpClient._wc.onCardTopupDone = null;
		TemplateWarpClient._wc.onGetConfigDone = null;
		TemplateWarpClient._wc.onGetUserInfoDone = null;
		TemplateWarpClient._wc.onTransferGoldDone = null;
		TemplateWarpClient._wc.onConvertGoldToCoinDone = null;
		TemplateWarpClient._wc.onIAPTopupDone = null;
		TemplateWarpClient._wc.onCardProviderConfigDone = null;
		TemplateWarpClient._wc.onGetSMSConfig = null;
		TemplateWarpClient._wc.onGetDealerConfigureDone = null;
	}

	/// <summary>
	/// Only entries of type "card" are shown. Each entry adds two cells in a row, the money first
	/// and the gold second, under contentKoin. A non-zero status leaves the table empty.
	/// </summary>
	private void onGetKoinExchangeDone(int resultCode, RootTopup data)
	{
		if (resultCode == 0)
		{
			List<ValueTopup> value = data.value;
			for (int i = 0; i < value.Count; i++)
			{
				if (value[i].type == "card")
				{
					string moneyText = Ultility.CoinToStringNoMark((int)value[i].money) + " VNĐ";
					string goldText = Ultility.CoinToStringNoMark(value[i].gold) + " " + Global._G.goldName;
					// Both cells are copies of the cellKoinExchange prefab text. SetParent with
					// false keeps their layout values local to contentKoin.
					Text moneyCell = UnityEngine.Object.Instantiate(cellKoinExchange);
					moneyCell.text = moneyText;
					moneyCell.transform.SetParent(contentKoin.transform, false);
					Text goldCell = UnityEngine.Object.Instantiate(cellKoinExchange);
					goldCell.text = goldText;
					goldCell.transform.SetParent(contentKoin.transform, false);
				}
			}
		}
	}

	/// <summary>
	/// The toast only reports whether the server accepted the card request. The balance is not
	/// touched here.
	/// </summary>
	private void onCardTopupDone(int resultCode)
	{
		string msg = string.Empty;
		if (resultCode == 0)
		{
			msg = "Đang tiến hành giao dịch, vui lòng chờ trong giây lát";
		}
		else
		{
			msg = "Yêu cầu gửi không thành công, vui lòng thử lại";
		}
		UIHelper.Toast(msg, 0, null);
	}

	/// <summary>
	/// No result code is checked, so this reads _data.data even when the request failed.
	/// </summary>
	private void onGetConfigDone(int resultCode, RootConfig _data)
	{
		DataConfig data = _data.data;
		// A min of 0 keeps the earlier minimumTransfer, and a rate of 0 keeps rateTransfer. The
		// rules text always states a 2% fee, the same percentage the amount preview uses.
		if (_data.type == (int)ConfigType.TRANSFER_GOLD)
		{
			transferLoadDone = true;
			// tabHandle's type 0 request is dropped while this one is pending (TemplateWarpClient.Send).
			if (!exchangeLoadDone) TemplateWarpRequestBuilder.getConfig(new configRequest { type = (int)ConfigType.RATE_GOLD_KOIN });
			if (data.min != 0)
			{
				minimumTransfer = data.min;
			}
			if (data.rate != 0.0)
			{
				rateTransfer = 1.0 - data.rate;
			}
			string text = "- Giá trị giao dịch tối thiếu " + Ultility.CoinToStringNoMark(minimumTransfer) + " " + ((Global._G.goldName != null) ? Global._G.goldName : string.Empty);
			text += string.Concat(" với phí giao dịch ", 2, "% giá trị chuyển khoản \n");
			text += "- Không giới hạn giá trị tối đa và số lần giao dịch trong ngày\n";
			text += "- ID nhận là ID của tài khoản được nhận (tra cứu trong phần thông tin người chơi)\n";
			text += "- Các giao dịch chuyển nhầm tài khoản được tính hợp lệ và không được hoàn trả\n";
			labelContent.text = text;
		}
		else if (_data.type == (int)ConfigType.RATE_GOLD_KOIN)
		{
			// Unlike the transfer branch, rate and min are copied even when they are 0. The label
			// shows the rate cut down to an int.
			exchangeLoadDone = true;
			rateGoldChip = data.rate;
			minimumExchange = data.min;
			labelExchange.text = "(Tỷ lệ: 1" + Global._G.goldName + " = " + Ultility.CoinToStringNoMark((int)rateGoldChip) + Global._G.chipName + ")";
		}
	}

	/// <summary>
	/// Runs only for replies that addListener matched to the text currently in tfID.
	/// </summary>
	private void onGetUserInfoDone(int resultCode, RootUserInfo data)
	{
		if (resultCode == 0)
		{
			labelDisplayName.text = "Tên tài khoản: ";
			// Names longer than 13 characters are cut to 11 plus "..", which is 13 characters. A
			// 15-character name shows its first 11.
			if (data.user.displayName.Length > 13)
			{
				labelDisplayName.text = labelDisplayName.text + data.user.displayName.Substring(0, 11) + "..";
			}
			else
			{
				labelDisplayName.text += data.user.displayName;
			}
			// transferUserId is parsed again from tfID in OnTransfer, so this value only holds
			// until the player confirms.
			transferUserId = int.Parse(tfID.text);
		}
		else
		{
			labelDisplayName.text = "Tài khoản không tồn tại";
		}
	}

	/// <summary>
	/// On success the server's balance replaces the local one, and the popup's two balance labels
	/// are refreshed.
	/// </summary>
	private void onTransferGoldDone(int resultCode, UserData data)
	{
		if (resultCode == 0)
		{
			Global._G.user.gold = data.gold;
			currentGold.text = Ultility.CoinToStringNoMark(Global._G.user.gold);
			currentGoldExchange.text = Ultility.CoinToStringNoMark(Global._G.user.gold);
			string msg = "Chuyển " + Global._G.goldName + " thành công. Bạn hiện có " + Ultility.CoinToStringNoMark(Global._G.user.gold) + " " + Global._G.goldName;
			UIHelper.ShowPopup("Chuyển " + Global._G.goldName, msg, string.Empty, null, string.Empty, null, string.Empty, null);
			// The lobby's gold label is refreshed too when a list_game instance exists.
			if (list_game.instance != null)
			{
				list_game.instance.gold.text = Ultility.FormatNumber(Global._G.user.gold);
			}
		}
		else
		{
			string msg = string.Empty;
			// Known transfer codes get fixed messages. Any other code shows the server's desc
			// text.
			if (resultCode == (int)WarpResponseResultCode.TRANSFER_IN_PLAY_MOD)
			{
				msg = "Không thể giao dịch Bem trong bàn chơi.";
			}
			else if (resultCode == (int)WarpResponseResultCode.TRANSFER_SMALLER_MIN_VALUE)
			{
				msg = "Số Bem giao dịch nhỏ hơn quy định. Số Bem giao dịch phải lớn hơn hoặc bằng 10k ";
			}
			else if (resultCode == (int)WarpResponseResultCode.TRANSFER_OVER_MAX_VALUE)
			{
				msg = "Số Bem giao dịch lớn hơn quy định.";
			}
			else if (resultCode == (int)WarpResponseResultCode.INVALID_REG_USERNAME)
			{
				msg = "Không tìm thấy người chơi.";
			}
			else if (resultCode == (int)WarpResponseResultCode.INVALID_NOT_AGENCY)
			{
				msg = "Người chơi không được giao dịch với nhau. Chỉ có thể giao dịch với đại lý!";
			}
			else
			{
				msg = data.desc;
			}
			UIHelper.ShowPopup("Thông Báo", msg, string.Empty, null, string.Empty, null, string.Empty, null);
		}
	}

	/// <summary>
	/// On success both gold and koin come from the server's reply. A failure only shows a toast and
	/// leaves the balances as they were.
	/// </summary>
	private void onConvertGoldToCoinDone(int resultCode, UserData data)
	{
		if (resultCode == 0)
		{
			Global._G.user.gold = data.gold;
			Global._G.user.koin = data.koin;
			currentGold.text = Ultility.CoinToStringNoMark(Global._G.user.gold);
			currentGoldExchange.text = Ultility.CoinToStringNoMark(Global._G.user.gold);
			string msg = "Đổi " + Global._G.chipName + " thành công. Bạn hiện có " + Ultility.CoinToStringNoMark(Global._G.user.gold) + " " + Global._G.goldName;
			msg += " và " + Ultility.CoinToStringNoMark(Global._G.user.koin) + " " + Global._G.chipName;
			UIHelper.ShowPopup("Đổi " + Global._G.chipName, msg, string.Empty, null, string.Empty, null, string.Empty, null);
			if (list_game.instance != null)
			{
				list_game.instance.gold.text = Ultility.FormatNumber(Global._G.user.gold);
			}
		}
		else
		{
			string msg = "Đổi" + Global._G.chipName + " thất bại, vui lòng thử lại";
			UIHelper.Toast(msg, 0, null);
		}
	}

	/// <summary>
	/// Called again on each reply. The content height is first divided by the old dealer count,
	/// undoing the earlier multiply, and the old cells are destroyed. For example, a height of 300
	/// with 3 dealers goes back to 100.
	/// </summary>
	private void onGetDealerConfigureDone(int resultCode, JSONObject _data)
	{
		if (listDealer != null && listDealer.Length > 0)
		{
			RectTransform rectTransform = contentDealer.GetComponent(typeof(RectTransform)) as RectTransform;
			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y / listDealer.Length);
			foreach (Transform item in contentDealer.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
			listDealer = null;
		}
		// On failure, dealerConfigDone stays false, so the next tabHandle asks for the dealer
		// config again.
		if (resultCode != 0)
		{
			return;
		}
		JSONObject config = new JSONObject(_data["data"].ToString());
		dealerConfigDone = true;
		JSONObject agencies = new JSONObject(config["agency"].ToString());
		// Counts the agencies by indexing until a null comes back. For example, three entries stop
		// at index 3.
		int agentCount = 0;
		if (agencies != null)
		{
			while (agencies[agentCount] != null)
			{
				agentCount++;
			}
		}
		// The dealer group is hidden when there are no agencies or when the "locked" field reads
		// exactly "true".
		if (agencies == null || agentCount <= 0 || !(config["locked"].ToString() != "true"))
		{
			alertDealer.text = "Chức năng đang tạm khóa";
			dealerGroup.SetActive(false);
			return;
		}
		alertDealer.text = string.Empty;
		dealerGroup.SetActive(true);
		RectTransform contentRect = contentDealer.GetComponent(typeof(RectTransform)) as RectTransform;
		// The content height grows by one cell height per dealer, so the list can scroll.
		contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, contentRect.sizeDelta.y * (float)agentCount);
		listDealer = new GameObject[agentCount];
		for (int i = 0; i < agentCount; i++)
		{
			// idx and currAgent are fresh in each pass, so each button's closure keeps its own
			// agent.
			int idx = i;
			listDealer[i] = UnityEngine.Object.Instantiate(cellDealer);
			listDealer[i].transform.SetParent(contentDealer.transform, false);
			Text[] texts = listDealer[i].GetComponentsInChildren<Text>(true);
			Button[] buttons = listDealer[i].GetComponentsInChildren<Button>(true);
			JSONObject currAgent = new JSONObject(agencies[i].ToString());
			// The cell's texts in child order are the row number, the name, the phone and the
			// address. Quotes are trimmed from the JSON string values.
			texts[0].text = (idx + 1).ToString();
			texts[1].text = currAgent["name"].ToString().Trim('"');
			texts[2].text = currAgent["tel"].ToString().Trim('"');
			texts[3].text = currAgent["add"].ToString().Trim('"');
			// Picking a dealer fills tfID with the dealer's userId, looks up that user, and
			// switches the popup to tab 4.
			buttons[0].onClick.AddListener(delegate
			{
				tfID.text = currAgent["userId"].ToString().Trim('"');
				userRequest userRequest = new userRequest();
				userRequest.userId = int.Parse(tfID.text.Trim());
				TemplateWarpRequestBuilder.getUserInfo(userRequest);
				tabHandle(4);
				pm.CheckTabsIsOff(4);
			});
			// The fb link is given both to the melderia_button_web component and to a click
			// handler that opens it with Application.OpenURL.
			buttons[1].GetComponent<melderia_button_web>().url = currAgent["fb"].ToString().Trim('"');
			buttons[1].onClick.AddListener(delegate
			{
				UnityEngine.Application.OpenURL(currAgent["fb"].ToString().Trim('"'));
			});
		}
	}

	/// <summary>
	/// Success shows nothing. A failure shows a toast with the hotline at offset -130.
	/// </summary>
	private void onIAPTopupDone(int resultCode)
	{
		if (resultCode != 0)
		{
			UIHelper.Toast("Có lỗi xảy ra trong quá trình nạp " + Global._G.chipName + ", vui lòng liên hệ " + Global._G.hotline + " để được hỗ trợ. Chân thành xin lỗi!!!", -130, null);
		}
	}

	private void onCardProviderConfigDone(int resultCode, RootCardProvider data)
	{
	}

	/// <summary>
	/// The "value" field is an array of types, and each type is an array of messages with provider,
	/// money, gold, message and shortCode.
	/// </summary>
	private void onGetSMSConfig(int resultCode, JSONObject _data)
	{
		UnityEngine.Debug.Log(_data);
		if (resultCode != 0)
		{
			return;
		}
		smsLoadDone = true;
		// numOfType counts the types and is kept on the instance, because smsHandle loops over the
		// same count.
		JSONObject types = new JSONObject(_data["value"].ToString());
		if (types != null)
		{
			while (types[numOfType] != null)
			{
				numOfType++;
			}
		}
		for (int i = 0; i < numOfType; i++)
		{
			int messageCount = 0;
			JSONObject messages = new JSONObject(types[i].ToString());
			if (messages != null)
			{
				while (messages[messageCount] != null)
				{
					messageCount++;
				}
			}
			for (int j = 0; j < messageCount; j++)
			{
				// Collects the distinct providers in the order they first appear. For example, VT,
				// VT, MOBI becomes [VT, MOBI].
				if (listProvider.Count < 1)
				{
					JSONObject firstMessage = new JSONObject(messages[j].ToString());
					listProvider.Add(firstMessage["provider"].str);
					continue;
				}
				bool isNew = true;
				JSONObject message = new JSONObject(messages[j].ToString());
				foreach (string item in listProvider)
				{
					if (item == message["provider"].str)
					{
						isNew = false;
					}
				}
				if (isNew)
				{
					listProvider.Add(message["provider"].str);
				}
			}
		}
		int providerIndex = 0;
		// One button is made per distinct provider, and the content height is multiplied by the
		// provider count.
		listSMS = new Button[listProvider.Count];
		RectTransform rectTransform = contentSMS.GetComponent(typeof(RectTransform)) as RectTransform;
		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y * (float)listProvider.Count);
		foreach (string provider in listProvider)
		{
			int cardIndex = -1;
			// Finds the provider in listTelco. If it appears more than once, the last match wins,
			// and -1 means no match.
			for (int k = 0; k < listTelco.Length; k++)
			{
				if (provider == listTelco[k])
				{
					cardIndex = k;
				}
			}
			listSMS[providerIndex] = UnityEngine.Object.Instantiate(cellCard);
			int handleIndex = providerIndex;
			listSMS[providerIndex].onClick.AddListener(delegate
			{
				smsHandle(types, handleIndex);
			});
			listSMS[providerIndex].transform.SetParent(contentSMS.transform, false);
			// A provider with no match gets a transparent icon and keeps the prefab's text.
			if (cardIndex != -1)
			{
				listSMS[providerIndex].GetComponentsInChildren<Image>(true)[1].sprite = ImageSheet.instance.iconDics["card_icon_" + listCardImage[cardIndex]];
			}
			else
			{
				listSMS[providerIndex].GetComponentsInChildren<Image>(true)[1].color = new Color(0f, 0f, 0f, 0f);
			}
			if (listCardName != null && cardIndex != -1 && listCardName[cardIndex] != null)
			{
				listSMS[providerIndex].GetComponentInChildren<Text>(true).text = listCardName[cardIndex];
			}
			// The first provider starts selected, and cardName and telCoCode follow it when it
			// matches a known code.
			if (providerIndex == 0)
			{
				listSMS[providerIndex].image.sprite = ImageSheet.instance.buttonDics["card_select"];
				if (cardIndex != -1)
				{
					cardName.text = listCardName[cardIndex];
					telCoCode = listTelco[cardIndex];
				}
			}
			else
			{
				listSMS[providerIndex].image.sprite = ImageSheet.instance.buttonDics["card_normal"];
			}
			providerIndex++;
		}
		// Shows the first provider's messages straight away.
		smsHandle(types, 0);
	}

	/// <summary>
	/// SceneManager.LoadScene switches scenes only when the frame ends, so the callbacks are
	/// cleared before this object is destroyed.
	/// </summary>
	private void OnGotoScene(string _sceneName)
	{
		SceneManager.LoadScene(_sceneName);
		removeListener();
	}

	/// <summary>
	/// Each config is asked for whenever its load flag is still false. The flags are set by the
	/// replies, not here, so calls made before a reply arrives ask again.
	/// </summary>
	public void tabHandle(int index)
	{
		if (!smsLoadDone)
		{
			TemplateWarpRequestBuilder.getSMSConfig();
		}
		if (!dealerConfigDone)
		{
			StartCoroutine(TemplateWarpClient._wc.getDealerConfigure());
		}
		// The balance labels are filled from Global._G.user each time these requests go out.
		if (!transferLoadDone)
		{
			currentGold.text = Ultility.CoinToStringNoMark(Global._G.user.gold);
			configRequest configRequest = new configRequest();
			configRequest.type = (int)ConfigType.TRANSFER_GOLD;
			TemplateWarpRequestBuilder.getConfig(configRequest);
		}
		if (!exchangeLoadDone)
		{
			currentGoldExchange.text = Ultility.CoinToStringNoMark(Global._G.user.gold);
			configRequest configRequest2 = new configRequest();
			configRequest2.type = (int)ConfigType.RATE_GOLD_KOIN;
			TemplateWarpRequestBuilder.getConfig(configRequest2);
		}
	}

	/// <summary>
	/// Builds the six card buttons and the six dropdown options from the parallel arrays, and
	/// selects index 0 in both. The content height is multiplied by 6.
	/// </summary>
	private void initCard()
	{
		listCard = new Button[listCardImage.Length];
		RectTransform rectTransform = contentCard.GetComponent(typeof(RectTransform)) as RectTransform;
		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y * (float)listCardImage.Length);
		drdSelectTypeCard.ClearOptions();
		for (int i = 0; i < listCardName.Length; i++)
		{
			drdSelectTypeCard.options.Add(new Dropdown.OptionData
			{
				text = listCardName[i].ToString()
			});
		}
		drdSelectTypeCard.value = 0;
		drdSelectTypeCard.GetComponentInChildren<Text>().text = listCardName[0].ToString();
		// index is copied in each pass so that each click handler keeps its own card.
		for (int j = 0; j < listCardImage.Length; j++)
		{
			int index = j;
			listCard[index] = UnityEngine.Object.Instantiate(cellCard);
			listCard[index].onClick.AddListener(delegate
			{
				cardHandle(index);
			});
			listCard[index].transform.SetParent(contentCard.transform, false);
			if (!string.IsNullOrEmpty(listCardImage[index]))
			{
				// GetComponentsInChildren includes the button's own Image, so index 1 is the icon
				// image below it.
				listCard[index].GetComponentsInChildren<Image>()[1].sprite = ImageSheet.instance.iconDics["card_icon_" + listCardImage[index]];
			}
			else
			{
				listCard[index].GetComponentsInChildren<Image>()[1].color = new Color(0f, 0f, 0f, 0f);
			}
			listCard[index].GetComponentInChildren<Text>().text = listCardName[index];
			// Card 0 starts highlighted, and its name and code become the current selection.
			if (j == 0)
			{
				listCard[j].image.sprite = ImageSheet.instance.buttonDics["card_select"];
				cardName.text = listCardName[j];
				telCoCode = listTelco[j];
			}
			else
			{
				listCard[j].image.sprite = ImageSheet.instance.buttonDics["card_normal"];
			}
		}
	}

	/// <summary>
	/// Highlights the clicked card and sets the dropdown value to it, because OnTopup reads the
	/// provider from the dropdown.
	/// </summary>
	private void cardHandle(int index)
	{
		for (int i = 0; i < listCardImage.Length; i++)
		{
			if (i == index)
			{
				listCard[i].image.sprite = ImageSheet.instance.buttonDics["card_select"];
				cardName.text = listCardName[i];
				telCoCode = listTelco[i];
				drdSelectTypeCard.value = i;
			}
			else
			{
				listCard[i].image.sprite = ImageSheet.instance.buttonDics["card_normal"];
			}
		}
	}

	/// <summary>
	/// Highlights the chosen provider button and rebuilds the message list with only that
	/// provider's messages.
	/// </summary>
	private void smsHandle(JSONObject data, int index)
	{
		// The loop bound is listCardImage.Length, and the inner check keeps i inside listSMS.
		for (int i = 0; i < listCardImage.Length; i++)
		{
			if (i < listSMS.Length)
			{
				if (i == index)
				{
					listSMS[i].image.sprite = ImageSheet.instance.buttonDics["card_select"];
				}
				else
				{
					listSMS[i].image.sprite = ImageSheet.instance.buttonDics["card_normal"];
				}
			}
		}
		// The content height is scaled by numOfType only on the first build. Later calls destroy
		// the old cells and reuse that height.
		if (listMessage == null)
		{
			RectTransform rectTransform = contentMessage.GetComponent(typeof(RectTransform)) as RectTransform;
			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y * (float)numOfType);
		}
		else
		{
			foreach (Transform item in contentMessage.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
			listMessage = null;
		}
		// There is one slot per type. A type with several messages for this provider keeps only
		// the last cell in its slot, but every cell stays in the content.
		listMessage = new Button[numOfType];
		for (int typeIndex = 0; typeIndex < numOfType; typeIndex++)
		{
			int messageCount = 0;
			JSONObject messages = new JSONObject(data[typeIndex].ToString());
			if (messages != null)
			{
				while (messages[messageCount] != null)
				{
					messageCount++;
				}
			}
			for (int j = 0; j < messageCount; j++)
			{
				JSONObject message = new JSONObject(messages[j].ToString());
				// Messages from other providers are skipped, comparing against
				// listProvider[index].
				if (!(listProvider[index] == message["provider"].str))
				{
					continue;
				}
				listMessage[typeIndex] = UnityEngine.Object.Instantiate(cellSMS);
				listMessage[typeIndex].transform.SetParent(contentMessage.transform, false);
				Text[] texts = listMessage[typeIndex].GetComponentsInChildren<Text>(true);
				// money and gold arrive as strings and are converted to int before being
				// formatted.
				string money = Ultility.CoinToStringNoMark(Convert.ToInt32(message["money"].str));
				string gold = Ultility.CoinToStringNoMark(Convert.ToInt32(message["gold"].str));
				texts[0].text = "Nạp " + money + " Đồng được " + gold + " " + Global._G.goldName;
				texts[1].text = message["message"].str + " >> " + message["shortCode"].str;
				// The click opens the phone's SMS composer, addressed to the short code and
				// prefilled with the message text.
				listMessage[typeIndex].onClick.AddListener(delegate
				{
					openSMS(message["shortCode"].str, message["message"].str);
				});
			}
		}
	}

	private void openSMS(string number, string content)
	{
		// This builds an sms: URI with the short code as recipient and the message as body. The
		// content is escaped: "BEM NAP10" goes as "BEM%20NAP10".
		string data = string.Format("sms:{0}?body={1}", number, Uri.EscapeDataString(content));
		UnityEngine.Application.OpenURL(data);
	}

	/// <summary>
	/// Sends pin, serial and provider. Both fields must be non-empty, though a field of only spaces
	/// still passes.
	/// </summary>
	private void OnTopup()
	{
		if (!string.IsNullOrEmpty(tfCode.text) && !string.IsNullOrEmpty(tfSerial.text))
		{
			topupRequest topupRequest = new topupRequest();
			topupRequest.pin = tfCode.text;
			topupRequest.serial = tfSerial.text;
			// The provider comes from the dropdown index into listTelco, which cardHandle keeps in
			// sync with the card buttons.
			topupRequest.provider = listTelco[drdSelectTypeCard.value];
			UnityEngine.Debug.LogError(listTelco[drdSelectTypeCard.value].ToString());
			TemplateWarpRequestBuilder.cardTopup(topupRequest);
		}
		else
		{
			UIHelper.ShowPopup("Thông Báo", "Bạn cần nhập mã thẻ và số seri!", string.Empty, null, string.Empty, null, string.Empty, null);
		}
	}

	/// <summary>
	/// exchangeGold and exchangeChip are the values Update last computed from tfValueExchange. At 0
	/// the click does nothing.
	/// </summary>
	private void OnExchange()
	{
		// Amounts below minimumExchange only show a toast. Otherwise a confirm popup appears, and
		// "Đổi" sends the request.
		if (exchangeGold != 0)
		{
			if (exchangeGold < minimumExchange)
			{
				string msg = "Bạn cần đổi tối thiểu " + Ultility.CoinToStringNoMark(minimumExchange) + " " + Global._G.goldName;
				UIHelper.Toast(msg, 0, null);
				return;
			}
			string text = "Bạn có muốn đổi " + Ultility.CoinToStringNoMark(exchangeChip) + " " + Global._G.chipName + " bằng ";
			text += Ultility.CoinToStringNoMark(exchangeGold) + " " + Global._G.goldName + "?";
			UIHelper.ShowPopup("Đổi " + Global._G.chipName, text, "Hủy bỏ", null, "Đổi", delegate
			{
				onVerifyExchange();
			}, string.Empty, null);
		}
	}

	/// <summary>
	/// Sends the gold amount. The chip amount is left to the server.
	/// </summary>
	public void onVerifyExchange()
	{
		transferRequest transferRequest = new transferRequest();
		transferRequest.amount = exchangeGold;
		TemplateWarpRequestBuilder.convertGoldToCoin(transferRequest);
	}

	/// <summary>
	/// Checks the ID, the amount and the second password in that order, and shows the first one
	/// that is empty.
	/// </summary>
	public void OnTransfer()
	{
		if (tfID.text.Trim().Length <= 0)
		{
			UIHelper.ShowPopup("Thông Báo", "ID tài khoản không được để trống!", string.Empty, null, string.Empty, null, string.Empty, null);
			return;
		}
		if (tfValue.text.Trim().Length <= 0)
		{
			UIHelper.ShowPopup("Thông Báo", "Số tiền chuyển không được để trống!", string.Empty, null, string.Empty, null, string.Empty, null);
			return;
		}
		if (tfPassSecond.text.Trim().Length <= 0)
		{
			UIHelper.ShowPopup("Thông Báo", "Mật khẩu cấp 2 không được để trống!", string.Empty, null, string.Empty, null, string.Empty, null);
			return;
		}
		// transferGold is replaced here by the raw typed amount, so the confirm text shows what
		// the player entered rather than the amount after the fee.
		transferUserId = int.Parse(tfID.text);
		transferGold = int.Parse(tfValue.text);
		if (transferUserId != 0 && transferGold != 0)
		{
			string text = "Bạn có muốn chuyển " + Ultility.CoinToStringNoMark(transferGold) + " " + Global._G.goldName + " cho tài khoản có ID là ";
			text = string.Concat(text, transferUserId);
			// Cancel only puts selection back on the transfer button. Confirm goes to
			// onVerifyTransfer.
			UIHelper.ShowPopup("Chuyển " + Global._G.goldName, text, "Hủy bỏ", delegate
			{
				btnTransfer.Select();
			}, "Chuyển " + Global._G.goldName, delegate
			{
				onVerifyTransfer();
			}, string.Empty, null);
		}
		else
		{
			UIHelper.ShowPopup("Lỗi", "Bạn cần nhập đầy đủ thông tin của đại lý và số Bem muốn chuyển", string.Empty, null, string.Empty, null, string.Empty, null);
		}
	}

	/// <summary>
	/// The amount sent is inputGold, set by the tfValue handlers after capping it at the balance.
	/// The reason text and the trimmed second password go with it.
	/// </summary>
	public void onVerifyTransfer()
	{
		transferRequest transferRequest = new transferRequest();
		transferRequest.amount = inputGold;
		transferRequest.userId = transferUserId;
		transferRequest.message = tfReason.text;
		transferRequest.second_password = tfPassSecond.text.Trim();
		TemplateWarpRequestBuilder.transferGold(transferRequest);
	}

	/// <summary>
	/// When under review or outside "VN", only tab 5 is left on, with cell size 1 and the header
	/// hidden.
	/// </summary>
	public void OnShow()
	{
		if (Global._G.underReview || Global._G.location != "VN")
		{
			pm.tabs[0].gameObject.SetActive(false);
			pm.tabs[1].gameObject.SetActive(false);
			pm.tabs[2].gameObject.SetActive(false);
			pm.tabs[3].gameObject.SetActive(false);
			pm.tabs[4].gameObject.SetActive(false);
			pm.tabs[5].gameObject.SetActive(true);
			pm.SetCellSize(1);
			if (header != null)
			{
				header.gameObject.SetActive(false);
			}
			pm.Show(5);
		}
		else
		{
			// Tabs 0, 1, 3, 4 and 5 are shown and tab 2 is hidden. That makes five visible tabs,
			// matching SetCellSize(5), and the popup opens on tab 1.
			pm.tabs[0].gameObject.SetActive(true);
			pm.tabs[1].gameObject.SetActive(true);
			pm.tabs[2].gameObject.SetActive(false);
			pm.tabs[3].gameObject.SetActive(true);
			pm.tabs[4].gameObject.SetActive(true);
			pm.tabs[5].gameObject.SetActive(true);
			if (header != null)
			{
				header.gameObject.SetActive(true);
			}
			pm.SetCellSize(5);
			pm.Show(1);
		}
	}
}
