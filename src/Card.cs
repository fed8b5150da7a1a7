using UnityEngine;

/// <summary>
/// A card item of the mini poker reel; it keeps the card it was dealt.
/// </summary>
public class Card : MonoBehaviour
{
	public CardData cardData;

	public void SetData(CardData data)
	{
		cardData = data;
	}
}
