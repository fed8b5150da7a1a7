/*
 * Holds one betting area's state and visuals. It tracks chip counts across five columns, the chips
 * placed there, the total and own bet amounts, and the win and multiplier effects. `Start` builds
 * the lists and counters and saves the background alpha and label positions. Later calls depend on
 * those saved values. `Reset` clears the counts and lists between rounds. It does not remove the
 * chip objects.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Door : MonoBehaviour
{
	public Transform[] chipsTransform;

	public Text txtAllBet;

	public Text txtOwnerBet;

	public Text txtLucky;

	public Animator winEfx;

	public Image background;

	public Image image;

	public int[] chipPerColumns;

	public List<ChipSprite> chipOnColumn;

	public List<ChipSprite> chipOnArea;

	private long betAmount;

	private long userBetAmount;

	private float bgAlpha;

	private Vector3 posTxtAllBet;

	private Vector3 posTxtUserBet;

	public Text totalUser;

	private float changeY = 26f;

	private float changeYBig = 30f;

	private void Start()
	{
		chipOnColumn = new List<ChipSprite>();
		chipOnArea = new List<ChipSprite>();
		// Five counters: columns 0 to 3, plus column 4 for chips piled in the area itself.
		chipPerColumns = new int[5];
		bgAlpha = background.color.a;
		posTxtAllBet = txtAllBet.transform.localPosition;
		posTxtUserBet = txtOwnerBet.transform.localPosition;
	}

	public int ChipCountAt(int column)
	{
		return chipPerColumns[column];
	}

	public void AddChip(int column, ChipSprite chip, bool addToList = true)
	{
		// The counter grows even when the chip is not listed. Chips for column 4 or above always
		// go to `chipOnArea`, whatever `addToList` says.
		chipPerColumns[column]++;
		if (column >= 4)
		{
			chipOnArea.Add(chip);
		}
		else if (addToList)
		{
			chipOnColumn.Add(chip);
		}
	}

	public void SetAlpha(float alpha)
	{
		Color color = background.color;
		Color imageColor = image.color;
		// Scales the background's alpha saved in `Start`, so an alpha of 0.5 with a saved 0.8
		// gives 0.4.
		color.a = alpha * bgAlpha;
		imageColor.a = alpha;
		background.color = color;
		image.color = imageColor;
	}

	public void SetAllBet(long bet)
	{
		txtAllBet.text = Ultility.FormatNumber(bet);
		betAmount = bet;
	}

	public void SetCurrentUserBet(long bet)
	{
		txtOwnerBet.text = Ultility.FormatNumber(bet);
		userBetAmount = bet;
	}

	public void Reset()
	{
		for (int i = 0; i < chipPerColumns.Length; i++)
		{
			chipPerColumns[i] = 0;
		}
		chipOnArea.Clear();
		chipOnColumn.Clear();
		// The win effect hides 2 s later, so it stays visible briefly after the reset.
		DOVirtual.DelayedCall(2f, delegate
		{
			SetWin(false);
		});
	}

	public void SetWin(bool win)
	{
		if (win)
		{
			winEfx.gameObject.SetActive(win);
			winEfx.transform.DOKill();
			winEfx.transform.localScale = Vector3.zero;
			winEfx.transform.DOScale(Vector3.one, 0.3f);
		}
		else if (winEfx.gameObject.activeSelf)
		{
			winEfx.transform.DOKill();
			winEfx.transform.DOScale(Vector3.zero, 0.3f).OnComplete(delegate
			{
				winEfx.gameObject.SetActive(false);
			});
		}
	}

	public void SetLucky(bool isShow, int rate = 2, float delay = 0f)
	{
		if (!isShow)
		{
			txtLucky.gameObject.SetActive(false);
			return;
		}
		txtLucky.gameObject.SetActive(true);
		txtLucky.text = "x" + rate;
		// Cancels an earlier auto-hide so it cannot hide the new label. A delay of 0 leaves the
		// label shown.
		DOTween.Kill(this);
		if (delay != 0f)
		{
			DOVirtual.DelayedCall(delay, delegate
			{
				txtLucky.gameObject.SetActive(false);
			}).SetId(this);
		}
	}

	public long GetBetAmount()
	{
		return betAmount;
	}

	public long GetUserBetAmount()
	{
		return userBetAmount;
	}

	public void SetPosBetTxt(bool isButton, bool isBig = true)
	{
		if (isButton)
		{
			Vector3 ownerBetPosition = txtOwnerBet.transform.localPosition;
			// Shifts both labels up by 30 if big and 26 otherwise. The shift adds up on each call
			// until the else branch restores the positions saved in `Start`.
			ownerBetPosition.y += ((!isBig) ? changeY : changeYBig);
			txtOwnerBet.transform.localPosition = ownerBetPosition;
			Vector3 allBetPosition = txtAllBet.transform.localPosition;
			allBetPosition.y += ((!isBig) ? changeY : changeYBig);
			txtAllBet.transform.localPosition = allBetPosition;
		}
		else
		{
			txtOwnerBet.transform.localPosition = posTxtUserBet;
			txtAllBet.transform.localPosition = posTxtAllBet;
		}
	}

	public void SetTotalUser(int total)
	{
		totalUser.text = total.ToString();
	}
}
