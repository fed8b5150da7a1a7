using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Avatar widget of a user: avatar, name and balance, and on a table seat the ready/turn marks,
/// chat bubble, win/lose effect and the chip change of a round.
/// </summary>
public class _PlayerScript : MonoBehaviour
{
	public Image avatar;

	public Text nameTxt;

	public Text coinTxt;

	public Image chipTypeImg;

	public Sprite goldSprite;

	public Sprite koinSprite;

	public Image turnImg;

	public GameObject statusObj;

	public Text statusTxt;

	public Text effectTxt;

	public Text chipChangeTxt;

	// An empty seat holds a blank user (id 0), as Unity's serializer leaves it.
	public UserData Data = new UserData();

	private const float showTime = 3f;

	/// <summary>
	/// showName false leaves the name to the screen's own labels (lobby header).
	/// </summary>
	public void SetData(UserData data, bool showName = true)
	{
		Data = data;
		string name = data.displayName ?? string.Empty;
		nameTxt.text = name.Length > 12 ? name.Substring(0, 10) + ".." : name;
		nameTxt.gameObject.SetActive(showName);
		if (!string.IsNullOrEmpty(data.faceBookId))
		{
			Ultility.GetFBProfilePicture(data.faceBookId, avatar);
		}
		else if (!string.IsNullOrEmpty(data.avatar) && ImageSheet.instance != null && ImageSheet.instance.avaDics.ContainsKey(data.avatar))
		{
			avatar.sprite = ImageSheet.instance.avaDics[data.avatar];
		}
	}

	public void SetCoin(long coin)
	{
		coinTxt.text = Ultility.FormatNumber(coin);
	}

	public void SetChipType(int chipType)
	{
		chipTypeImg.sprite = chipType == GameConstants.CHIP_TYPE_GOLD ? goldSprite : koinSprite;
	}

	// A seat that is not ready is dimmed.
	public void SetReady(bool isReady)
	{
		Color color = avatar.color;
		color.a = isReady ? 1f : 0.5f;
		avatar.color = color;
	}

	/// <summary>
	/// With a time, the turn ring empties over that many seconds.
	/// </summary>
	public void SetTurn(bool isTurn, float time = 0f)
	{
		DOTween.Kill(turnImg);
		turnImg.fillAmount = 1f;
		turnImg.gameObject.SetActive(isTurn);
		if (isTurn && time > 0f)
		{
			DOVirtual.Float(1f, 0f, time, v => turnImg.fillAmount = v).SetId(turnImg);
		}
	}

	/// <summary>
	/// Shows a chat line in the seat's bubble for a few seconds; an empty text hides the bubble.
	/// </summary>
	public void SetStatus(string status)
	{
		DOTween.Kill(statusObj);
		statusTxt.text = status;
		statusObj.SetActive(!string.IsNullOrEmpty(status));
		if (statusObj.activeSelf)
		{
			DOVirtual.DelayedCall(showTime, () => statusObj.SetActive(false)).SetId(statusObj);
		}
	}

	public void SetEffect(string text, bool isShow, bool isWin)
	{
		DOTween.Kill(effectTxt);
		effectTxt.text = text;
		effectTxt.color = isWin ? Color.yellow : Color.white;
		effectTxt.gameObject.SetActive(isShow);
		if (isShow)
		{
			DOVirtual.DelayedCall(showTime, () => effectTxt.gameObject.SetActive(false)).SetId(effectTxt);
		}
	}

	/// <summary>
	/// Shows the round's gain or loss and the user's new balance in the room's chip; showEffect
	/// also shows the win/lose effect, which the tables otherwise show themselves.
	/// </summary>
	public void SetChipChange(long chipChange, UserData user, int chipType, bool showEffect = false)
	{
		ShowChipChange(chipChange, showEffect);
		SetCoin(chipType == GameConstants.CHIP_TYPE_GOLD ? user.gold : user.koin);
	}

	/// <summary>
	/// As SetChipChange, but the owner's seat shows the buy-in left on the table.
	/// </summary>
	public void SetOwnerChipChange(long chipChange, UserData user, int chipType, bool showEffect = false)
	{
		ShowChipChange(chipChange, showEffect);
		SetCoin(chipType == GameConstants.CHIP_TYPE_GOLD ? user.buyinGold : user.buyinKoin);
	}

	private void ShowChipChange(long chipChange, bool showEffect)
	{
		DOTween.Kill(chipChangeTxt);
		chipChangeTxt.text = (chipChange > 0 ? "+" : string.Empty) + Ultility.FormatNumber(chipChange);
		chipChangeTxt.gameObject.SetActive(chipChange != 0);
		if (chipChange == 0)
		{
			return;
		}
		if (showEffect)
		{
			SetEffect(chipChange > 0 ? "Thắng" : "Thua", true, chipChange > 0);
		}
		DOVirtual.DelayedCall(showTime, () => chipChangeTxt.gameObject.SetActive(false)).SetId(chipChangeTxt);
	}

	public void Reset()
	{
		SetTurn(false);
		SetStatus(string.Empty);
		DOTween.Kill(effectTxt);
		effectTxt.gameObject.SetActive(false);
		DOTween.Kill(chipChangeTxt);
		chipChangeTxt.gameObject.SetActive(false);
	}
}
