using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps a game code to its display title. Indexing with an unlisted code throws
/// KeyNotFoundException, so use TryGetValue for codes that come from outside.
/// </summary>
public class GameName
{
    //Used in enum-like properties of lobby id
    static public Dictionary<string, string> gameDictionary = new Dictionary<string, string>
    {
        {"TLMNDL","TIẾN LÊN"}, //Tien len mien dong (3 con)
        {"TLMNDL_SOLO","TIẾN LÊN SOLO"}, //Tien len mien bac solo  (1 con)
        {"SAM","SÂM"}, //Sam loc 
        {"SAM_SOLO","SÂM SOLO"}, //SAM SOLO
        {"PHOM","PHỎM"}, //Phom
        {"PHOM_SOLO","PHỎM SOLO"},
        {"BACAY","BA CÂY"}, // Ba cay
        {"BACAY_GA","BA CÂY GÀ"}, //Ba cay ga
        {"LIENG","LIÊNG"}, //Lieng
        {"MAUBINH","MẬU BINH"}, //Mau binh
        {"XOCDIA","XÓC ĐĨA"}, //Xoc dia
        {"BAUCUA","BẦU CUA"}, //Bau cua
        {"SLOT","SLOT"}, // Slot
        {"XOCDIA_LIVE","XÓC ĐĨA LIVE"},
        {"TAIXIU_LIVE","TÀI XỈU LIVE"}
    };

}

public class listAchievementType
{
    /// <summary>
    /// Indexed by rank level, from 0 for unranked to 5 for the top rank. An index outside 0..5
    /// throws.
    /// </summary>
    public static string[] typeDic = new[]
    {
        "Chưa xếp hạng",
        "Lính mới",
        "Nghiệp dư",
        "Chuyên nghiệp",
        "Cao thủ",
        "Đại cao thủ"
    };
}

public class listAchievementName
{
    /// <summary>
    /// Keys 0 to 16 are achievement ids mapped to their labels.
    /// </summary>
    public static Dictionary<int, string> achiDic = new Dictionary<int, string>
    {
        {0,"số trận thắng"},
        {1,"số trận thua" },
        {2,"số trận hòa" },
        {3,"số trận tham gia" },
        {4,"Chặt 2" },
        {5,"Ăn gà" },
        {6,"Số thắng liêng" },
        {7,"Sập làng" },
        {8,"Ù K" },
        {9,"Thắng báo sâm" },
        {10,"Cướp chương" },
        {11,"Tới trắng" },
        {12,"Đút 3 bích" },
        {13,"Thắng 10 Át cụ" },
        {14,"Thắng sáp" },
        {15,"Sám chi cuối" },
        {16,"Ù tròn" }
    };
}

/// <summary>
/// -4/-3 the stream reopened/closed, -2 the session stopped, -1 waiting for a new round, and 0 to 6 the phases of a round.
/// </summary>
public class StateName
{
    //Used in enum-like properties of lobby id
    static public Dictionary<int, string> stateDictionary = new Dictionary<int, string>
    {
        {-4,"Mở lại stream"},
        {-3,"Đóng stream"},
        {-2,"Dừng phiên"},
        {-1,"Chờ ván mới"}, //Lắc bát/ xóc đĩa 
        {0,"Xóc đĩa"}, //Lắc bát/ xóc đĩa 
        {1,"Đặt cược"}, //Nếu cược hỗ trợ thì sẽ bắt đầu đặt cược lên 
        {2,"Cái cân cửa"}, //Check ăn thua 
        {3,"Mua cửa"}, //Countdown thời gian mua cửa 
        {4,"Mở bát"}, //Xóc đĩa 
        {5,"Gửi kết quả"}, //Gửi kết quả
        {6,"Tính tiền"} //Returns win/lose, show in client
    };
}

public class Provider
{
    /// <summary>
    /// The codes are opaque strings. Global.providerCode reads the "CP20" entry when Global is
    /// built, so removing that key makes building Global throw.
    /// </summary>
    public static Dictionary<string, string> providerCodes = new Dictionary<string, string>()
    {
        {"valdeFen","Sxx10"},
        {"CP01","WpvLl"},
        {"CP02","JdQeP"},
        {"CP03","PTAYM"},
        {"CP04","neUio"},
        {"CP05","ABKT7"},
        {"CP06","rLOob"},
        {"CP07","N7eIM"},
        {"CP08","J2cdU"},
        {"CP09","0rut1"},
        {"CP10","pNsWe"},
        {"CP11","TKOem"},
        {"CP12","QQIbn"},
        {"CP13","Zf4wQ"},
        {"CP14","lFKqa"},
        {"CP15","1orSv"},
        {"CP16","2fmMx"},
        {"CP17","3VNfq"},
        {"CP18","YozVW"},
        {"CP19","Q5s9t"},
        {"CP20","a7ARK"},
        {"CP21","rk041"},
        {"CP22","evBOT"},
        {"CP23","ahRc6"},
        {"CP24","4DO3m"},
        {"CP25","qeAa9"},
        {"CP26","YhUmv"},
        {"CP27","YACLG"},
        {"CP28","Omahf"},
        {"CP29","WP9dj"},
        {"CP30","eX0LI"}
    };
}
