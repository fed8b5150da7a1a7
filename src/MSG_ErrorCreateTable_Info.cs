/*
 * Holds Vietnamese user-facing texts: a table of table-creation error codes and a few common
 * messages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MsgPack;
using Engine;

public class MSG_ErrorCreateTable
{
    /// <summary>
    /// Only codes 4, 15, 16, 50, 51 and 52 have entries; reading any other code through the indexer
    /// throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, string> achiDic = new Dictionary<int, string>
    {
         {4,"CREATE_ERROR"},
        {16,"Số lượng người chơi không hợp lệ" },
        {15,"Bạn không đủ tiền để tạo bàn" },
         {50,"Min bet không hợp lệ" },
          {51,"Max bet không hợp lệ" },
           {52,"Số tiền mang vào bàn không hợp lệ" },

    };
}

public class MSG_Common
{
    public static string EMPTY_INPUT = "Bạn phải nhập đầy đủ thông tin";
    public static string MONEY_NOT_ENOUGH_CREATE_TABLE = "Bạn không đủ tiền để tạo bàn";
    public static string STREAMMER_NOT_ONLINE = "Streamer hiện tại không online bạn hãy chọn bàn khác";
}
