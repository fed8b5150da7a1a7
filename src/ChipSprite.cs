/*
 * Places a bet chip at a position, either at once or with a move, spin and shrink tween.
 */
using DG.Tweening;
using UnityEngine;

public class ChipSprite : MonoBehaviour
{
	private Animator anim;

	private RectTransform rect;

	public bool isOwner;

	public int userId;

	public int chipIndex;

	public static readonly string chipTweenId = "chipTweenId";

	public void SetPosition(Vector3 position, bool isAnimate = false, float delay = 0f, bool destroyOnComplete = false, float fixedRotate = 0f)
	{
		// Components are fetched on every call, so this works even before `Start` would run.
		anim = GetComponent<Animator>();
		rect = GetComponent<RectTransform>();
		float duration = 0.5f;
		// A `fixedRotate` of 0 means a random angle from 0 to 499 degrees; any other value is used
		// as given.
		float angle = ((fixedRotate == 0f) ? Random.Range(0, 500) : fixedRotate);
		// Stops earlier tweens on this chip, so a new move overrides one still running.
		rect.DOKill();
		if (isAnimate)
		{
			// The move lasts 0.5 s and the shrink to 0.6 scale lasts half that. `isRunning` turns
			// on when the move starts and off when the shrink ends. Every tween carries
			// `chipTweenId`, so all chips can be killed together.
			rect.DOMove(position, duration).SetDelay(delay).SetEase(Ease.Linear)
				.OnComplete(delegate
				{
					if (destroyOnComplete)
					{
						base.gameObject.Recycle();
					}
				})
				.OnStart(delegate
				{
					anim.SetBool("isRunning", true);
				})
				.SetId(chipTweenId);
			rect.DORotate(Vector3.forward * angle, duration, RotateMode.FastBeyond360).SetDelay(delay).SetId(chipTweenId);
			rect.DOScale(Vector3.one * 0.6f, duration * 0.5f).SetDelay(delay).OnComplete(delegate
			{
				anim.SetBool("isRunning", false);
			})
				.SetId(chipTweenId);
		}
		else
		{
			anim.SetBool("isRunning", false);
			base.transform.position = position;
			base.transform.localScale = Vector3.one * 0.6f;
			base.transform.rotation = Quaternion.Euler(Vector3.forward * angle);
		}
	}
}
