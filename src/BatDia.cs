/*
 * Drives the shaking bowl and dice display for the dice-bowl games. `Start` caches the animator,
 * the resting position and a tween id. The game calls `StartShake`, then `Open`, then `SetVis` or
 * `SetVisTaiXiu` to show the dice. `isOpen` keeps the animator's `isOpen` bool from being set
 * again when it already holds that state. `SetTime` runs a countdown that can be replaced at any
 * time.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BatDia : MonoBehaviour
{
	public GameObject bat;

	public Image[] vis;

	public Sprite[] visSpite;

	public GameObject visXocdiaGroup;

	public Image[] visTaixiu;

	public Sprite[] visSpiteTaixiu;

	public GameObject visTaixiuGroup;

	public Text txtCoolDown;

	public Image imgCoolDown;

	public CASINOGameType gameType;

	public GameObject taixiuResult;

	public Text result;

	private Animator batAnim;

	private Vector3 originPos;

	private bool isOpen;

	/// <summary>
	/// Taken from the clock ticks in `Start`, so each instance's countdown tween can be killed on
	/// its own.
	/// </summary>
	private long DOTweenId;

	private void Start()
	{
		batAnim = GetComponent<Animator>();
		originPos = base.transform.position;
		isOpen = false;
		DOTweenId = System.DateTime.Now.Ticks;
	}

	public void SetTime(float time)
	{
		if (time <= 0f)
		{
			txtCoolDown.gameObject.SetActive(false);
			imgCoolDown.gameObject.SetActive(false);
		}
		else
		{
			txtCoolDown.gameObject.SetActive(true);
			imgCoolDown.gameObject.SetActive(true);
			// Kills the running countdown first, so a new call replaces the old one rather than
			// both writing the same text.
			DOTween.Kill(DOTweenId);
			// Counts `x` down from `time` to 0 over `time` seconds. With time=10, after 4 s x=6,
			// so the fill is 0.6 and the text reads "6".
			DOVirtual.Float(time, 0f, time, delegate(float x)
			{
				imgCoolDown.fillAmount = x / time;
				txtCoolDown.text = x.ToString("0");
			}).SetEase(Ease.Linear).SetId(DOTweenId);
		}
	}

	public void StartShake()
	{
		base.transform.position = originPos;
		base.transform.DOKill();
		// The 1 s delay is chosen while `isOpen` still holds its old value, before `Close` below
		// clears it. An open bowl therefore starts shaking after the close animation begins.
		base.transform.DOShakePosition(10f, 10f, 15, 0f, true).SetDelay(isOpen ? 1 : 0).SetEase(Ease.Linear);
		Close();
	}

	public void StopShake()
	{
		base.transform.DOKill();
		base.transform.DOMove(originPos, 0.5f);
	}

	public void Open()
	{
		// Stopping the shake first sends the bowl back to `originPos` before the lid opens.
		StopShake();
		if (!isOpen)
		{
			batAnim.SetBool("isOpen", true);
		}
		isOpen = true;
	}

	public void Close()
	{
		if (isOpen)
		{
			batAnim.SetBool("isOpen", false);
		}
		isOpen = false;
		if (gameType == CASINOGameType.TAIXIU)
		{
			taixiuResult.SetActive(false);
		}
	}

	public void SetVis(List<int> visData)
	{
		visXocdiaGroup.SetActive(true);
		visTaixiuGroup.SetActive(false);
		for (int i = 0; i < vis.Length; i++)
		{
			int face = visData[i];
			// XOCDIA faces are used directly as sprite indexes. Other game types treat faces as
			// 1-based, so face 1 maps to `visSpite[0]`.
			if (gameType == CASINOGameType.XOCDIA)
			{
				vis[i].sprite = visSpite[face];
			}
			else
			{
				vis[i].sprite = visSpite[face - 1];
			}
		}
	}

	public void SetVisTaiXiu(List<int> visData, int point)
	{
		visXocdiaGroup.SetActive(false);
		visTaixiuGroup.SetActive(true);
		// Sprites are set only when the type is TAIXIU. The result total still appears after a 2 s
		// delay.
		for (int i = 0; i < visTaixiu.Length; i++)
		{
			int face = visData[i];
			if (gameType == CASINOGameType.TAIXIU)
			{
				visTaixiu[i].sprite = visSpiteTaixiu[face - 1];
			}
		}
		DOVirtual.DelayedCall(2f, delegate
		{
			result.text = point.ToString();
			taixiuResult.SetActive(true);
		});
	}
}
