/*
 * Slider popup for picking an amount between a minimum and maximum, rounded to steps of 10,000. It
 * hides itself after a button press and a short delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SliderController : MonoBehaviour
{
	public Slider sellSlider;

	public Text sellValue;

	public Text minValue;

	public Text maxValue;

	public Button cancelBtn;

	public Button submitBtn;

	private void Awake()
	{
		sellSlider.onValueChanged.AddListener(OnValueChange);
	}

	private void OnValueChange(float value)
	{
		// Rounds to the nearest 10,000, with halves going up: 15,000 gives 20,000 and 14,999 gives
		// 10,000.
		long rounded = (long)(System.Math.Round(value / 10000.0, System.MidpointRounding.AwayFromZero) * 10000.0);
		sellValue.text = Ultility.FormatNumber(rounded);
	}

	public void SetValue(long min, long max)
	{
		sellSlider.minValue = min;
		sellSlider.maxValue = max;
		minValue.text = Ultility.FormatNumber(min);
		maxValue.text = Ultility.FormatNumber(max);
	}

	public void AddAction(System.Action cancel, System.Action submit)
	{
		// Listeners are added, not replaced, so each call adds another pair of handlers.
		cancelBtn.onClick.AddListener(delegate
		{
			Hide(cancel);
		});
		submitBtn.onClick.AddListener(delegate
		{
			Hide(submit);
		});
	}

	public void Hide(System.Action action, bool destroy = true)
	{
		// After 0.5 s it hides, runs the action, then calls `Recycle` unless `destroy` is false.
		DOVirtual.DelayedCall(0.5f, delegate
		{
			base.gameObject.SetActive(false);
			action?.Invoke();
			if (destroy)
			{
				base.gameObject.Recycle();
			}
		});
	}

	public long GetValue()
	{
		// Uses the same rounding as the displayed text, so the returned value matches what the
		// user sees.
		return (long)(System.Math.Round(sellSlider.value / 10000.0, System.MidpointRounding.AwayFromZero) * 10000.0);
	}
}
