using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

/// <summary>
/// Number formatting and chip helpers shared by the screens.
/// </summary>
public static class Ultility
{
	/// <summary>
	/// Chip values as multiples of the room's chip unit, one per chip prefab and chip button.
	/// </summary>
	public static readonly long[] listMoney = { 1, 5, 10, 50 };

	// vi-VN grouping: 1234567 becomes "1.234.567".
	private static readonly NumberFormatInfo viFormat = new NumberFormatInfo { NumberGroupSeparator = ".", NumberDecimalSeparator = "," };

	public static string FormatNumber(this long value)
	{
		return value.ToString("N0", viFormat);
	}

	public static string FormatNumber(this int value)
	{
		return FormatNumber((long)value);
	}

	public static string CoinToStringNoMark(long value)
	{
		return value.ToString("N0", viFormat);
	}

	/// <summary>
	/// Splits an amount into chip prefab indices, biggest chips first. Gold rooms count chips in
	/// minBet units; other rooms use the fixed 10K chips their buttons show. A rest smaller than
	/// the smallest chip draws no chip.
	/// </summary>
	public static List<int> ConvertBet2Chip(long value, int chipType)
	{
		long unit = chipType == GameConstants.CHIP_TYPE_GOLD ? Global._G.currentRoom.room.minBet : 10000;
		List<int> chips = new List<int>();
		for (int i = listMoney.Length - 1; i >= 0 && unit > 0; i--)
		{
			for (long chip = listMoney[i] * unit; value >= chip; value -= chip)
			{
				chips.Add(i);
			}
		}
		return chips;
	}

	public static void GetFBProfilePicture(string faceBookId, Image image)
	{
		ZenDownloadHelper.GetImageFromUrl(image, "https://graph.facebook.com/" + faceBookId + "/picture?type=square");
	}
}
