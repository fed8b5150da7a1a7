/*
 * Runs a Unity popup for creating a game table, whose slider ranges come from a room-rule config
 * requested from the server. Awake asks for the config and retries every two seconds until one is
 * stored. Show registers the network callbacks, and they queue their handlers for Update to run on
 * the main thread. The config reply sets the slider ranges from the player's balance in the chosen
 * currency. The bet and buy-in handlers then push each other's sliders to keep min bet, max bet
 * and buy-in consistent. Submit sends the rounded values kept in the tmp fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class create_table_popup : MonoBehaviour
{

    /// <summary>
    /// Network callbacks add actions here, and Update runs them, so UI changes happen only on
    /// Unity's main thread.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();

    public InputField tableName;
    public InputField tablePassword;
    public Slider maxNumberOfSlot;
    public Slider minBet;
    public Slider maxBet;
    public Slider buyIn;
    public Text buyInValue;
    public Text minBetValue;
    public Text maxBetValue;
    public Text maxNumberValue;
    public Text taxRateValue;
    public Button ButtonSubmit;
    public Toggle tgVip;
    public Toggle tgThuong;

    long tmpMinBet;
    long tmpMaxBet;
    long tmpBuyIn;

    /// <summary>
    /// Its negation is the power of ten that slider values are rounded to: 10^4 = 10000.
    /// </summary>
    int numberIgnore= -4;

    ConFigCreateTable cfCreateTable;

    /// <summary>
    /// Becomes true once SetTaxRate finds a tax table in the config. After that, later config
    /// replies are ignored.
    /// </summary>
    bool getConfigCreateTable;

    private void Awake()
    {
        GetConfigCreateTable();
        // Replies are handled only after Show has called addListener. Until then the retries keep
        // sending requests.
        StartCoroutine(DelayCallGetConfig());
        buyIn.onValueChanged.AddListener(onBuyInSliderValueChange);
        maxNumberOfSlot.onValueChanged.AddListener(OnMaxNumberSliderChange);
        minBet.onValueChanged.AddListener(OnMinBetSliderChange);
        maxBet.onValueChanged.AddListener(OnMaxBetSliderChange);
        tgVip.onValueChanged.AddListener(OnChangeTogleVip);
        tgThuong.onValueChanged.AddListener(OnChangeTogleThuong);
        ButtonSubmit.onClick.AddListener(() =>
        {
            Submit();
        });
    }

    private void Update()
    {
        // Drains every queued action each frame, including actions queued by the actions it runs.
        while (ExecuteOnMainThread.Count > 0)
            ExecuteOnMainThread.Dequeue().Invoke();
    }

    void FixedUpdate()
    {
    }

    IEnumerator DelayCallGetConfig()
    {
        // Stops once a reply has stored cfCreateTable, so at most one request is sent every two
        // seconds.
        while (cfCreateTable == null)
        {
            yield return new WaitForSeconds(2);
            GetConfigCreateTable();
        }
       
    }

    void OnClickInfor()
    {

    }

    void OnChangeTogleVip(bool isChange)
    {
        // The bool argument is ignored. Turning this toggle on or off reapplies the VIP ranges and
        // sets chip type 1.
        SetDefaultValueSlider(true);
        Global._G.currChipType = 1;
    }
        
    void OnChangeTogleThuong(bool isChange)
    {
        SetDefaultValueSlider(false);
        Global._G.currChipType = 0;
    }

    void OnMaxNumberSliderChange(float index)
    {
        maxNumberValue.text = index.ToString();
    }
    void OnMinBetSliderChange(float value)
    {
        // Rounds the value to a multiple of 10000, with halves rounded up. Example: 123456 →
        // 12.3456 → 12 → 120000, and 125000 → 12.5 → 13 → 130000.
        long newvalue = (long)(Math.Round(value / Math.Pow(10, -numberIgnore), MidpointRounding.AwayFromZero) * Math.Pow(10, -numberIgnore));
        SetTaxRate(newvalue);
        tmpMinBet = newvalue;
        // Chip type 1 checks against gold and any other type against koin. An amount over the
        // balance is lowered by one config minBet, once.
        if (Global._G.currChipType == 1)
        {
            if (tmpMinBet > Global._G.user.gold)
            {
                tmpMinBet -= cfCreateTable.minBet;
            }
        }
        else if (tmpMinBet > Global._G.user.koin)
        {
            tmpMinBet -= cfCreateTable.minBet;
        }

        minBetValue.text = newvalue.FormatNumber();
        // Keeps max bet at least minDistanceBetTime times min bet. Example: a min bet of 20000
        // with a distance of 10 pushes max bet to 200000. Setting the value fires
        // OnMaxBetSliderChange when it changes.
        if (maxBet.value < tmpMinBet * cfCreateTable.minDistanceBetTime)
        {
            maxBet.value = tmpMinBet * cfCreateTable.minDistanceBetTime;
        }
    }
    void OnMaxBetSliderChange(float value)
    {
        long newvalue = (long)(Math.Round(value / Math.Pow(10, -numberIgnore), MidpointRounding.AwayFromZero) * Math.Pow(10, -numberIgnore));
        tmpMaxBet = newvalue;
        if (Global._G.currChipType == 1)
        {
            if (tmpMaxBet > Global._G.user.gold)
            {
                tmpMaxBet -= cfCreateTable.minBet;
            }
        }
        else if (tmpMaxBet > Global._G.user.koin)
        {
            tmpMaxBet -= cfCreateTable.minBet;
        }
        maxBetValue.text = newvalue.FormatNumber();
        // This compares against the raw minBet slider value, not tmpMinBet. Lowering min bet fires
        // OnMinBetSliderChange again.
        if (tmpMaxBet < minBet.value * cfCreateTable.minDistanceBetTime)
        {
            minBet.value = tmpMaxBet / cfCreateTable.minDistanceBetTime;
        }
        // Buy-in never stays below max bet. onBuyInSliderValueChange enforces the reverse, so max
        // bet ≤ buy-in holds from both sides.
        if(tmpBuyIn < tmpMaxBet)
        {
            buyIn.value = tmpMaxBet;
        }
    }

    void addListener()
    {
        // Assigning with = replaces any handler already set on the shared client, so only one
        // popup receives the replies.
        TemplateWarpClient._wc.onCreateTableDone = (int status, Room data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onCreateTableDone(status, data);
            });
        };
        TemplateWarpClient._wc.onGetConfigCreateTable = (int status, RootConFigCreateTable data) =>
        {
            ExecuteOnMainThread.Enqueue(() =>
            {
                onGetConfigCreateTableDone(status, data);
            });
        };
    }

    void removeListener()
    {
        // Cleared only after a successful creation. On a failed result the listeners stay set and
        // nothing is shown.
        TemplateWarpClient._wc.onCreateTableDone = null;
        TemplateWarpClient._wc.onGetConfigCreateTable = null;

    }

    void GetConfigCreateTable()
    {
        var request = new configRequest();
        request.type = (int)ConfigType.CREATE_ROOM_RULE;
        TemplateWarpRequestBuilder.getConfig(request);
    }

    void onGetConfigCreateTableDone(int resultCode, RootConFigCreateTable _data)
    {
        // The top-up's config replies come through the same callback; only type 4 is this popup's.
        if (resultCode == 0 && _data.type == (int)ConfigType.CREATE_ROOM_RULE)
        {
            if (!getConfigCreateTable)
            {
                cfCreateTable = _data.data;
                Global._G.currConfig = _data.data;
                SetDefaultValueSlider(true);
                // Thuong is switched off before VIP is switched on. If both toggles change, the
                // VIP handler runs last and leaves chip type 1.
                tgThuong.isOn = false;
                tgVip.isOn = true;
            }
        }
    }

    public void onCreateTableDone(int resultCode, Room _room)
    {
        if (resultCode == 0)
        {
            removeListener();
            list_game.instance.onJoinRoomDone(resultCode, _room);
        }
    }

    void SetDefaultValueSlider(bool isVip)
    {
        // A toggle tapped before the config reply changes nothing; the reply sets the sliders.
        if (cfCreateTable == null) return;
        // The player count ranges from 2 to the config's maxPlayers, and the maximum is the
        // default.
        maxNumberOfSlot.minValue = 2;
        maxNumberOfSlot.maxValue = cfCreateTable.maxPlayers;
        maxNumberValue.text = cfCreateTable.maxPlayers.ToString();
        maxNumberOfSlot.value = cfCreateTable.maxPlayers;
        SetTaxRate(cfCreateTable.minBet);
        // The smallest buy-in allowed is minBet times minMultipleMinBetBuyIn. A balance below it
        // zeroes every range.
        long minBuyIn = cfCreateTable.minBet * cfCreateTable.minMultipleMinBetBuyIn;
        if (!isVip)
        {
            if (minBuyIn <= Global._G.user.koin)
            {
                // Rounds the balance down to a whole multiple of minBet. Example: with a minBet of
                // 10000, a koin balance of 123456 gives 120000.
                long maxBuyIn = (Global._G.user.koin / cfCreateTable.minBet) * cfCreateTable.minBet;
                minBet.minValue = cfCreateTable.minBet;
                minBet.maxValue = Global._G.user.koin / cfCreateTable.minDistanceBetTime;
                buyIn.minValue = minBuyIn;
                buyIn.maxValue = maxBuyIn;
                // Setting the value fires onBuyInSliderValueChange, which may lower max bet. The
                // next lines then set max bet to the full buy-in.
                buyIn.value = maxBuyIn;
                maxBet.minValue = cfCreateTable.minBet * cfCreateTable.minDistanceBetTime;
                maxBet.maxValue = maxBuyIn;
                maxBet.value = maxBuyIn;
                // Copies the raw slider value, which is not rounded to 10000.
                tmpMinBet = (long)minBet.value;
            }
            else
            {
                buyIn.minValue = 0;
                buyIn.maxValue = 0;
                buyIn.value = 0;
                minBet.minValue = 0;
                minBet.value = 0;
                maxBet.minValue = 0;
                maxBet.maxValue = 0;
                minBet.maxValue = 0;
            }
        }
        else
        {
            if(minBuyIn <= Global._G.user.gold)
            {
                long maxBuyIn = (Global._G.user.gold / cfCreateTable.minBet) * cfCreateTable.minBet;
                minBet.minValue = cfCreateTable.minBet;
                minBet.maxValue = Global._G.user.gold / cfCreateTable.minDistanceBetTime;
                buyIn.minValue = minBuyIn;
                buyIn.maxValue = maxBuyIn;
                buyIn.value = maxBuyIn;
                maxBet.minValue = cfCreateTable.minBet * cfCreateTable.minDistanceBetTime;
                maxBet.maxValue = maxBuyIn;
                maxBet.value = maxBuyIn;
                tmpMinBet = (long)minBet.value;
            }
            else
            {
                buyIn.minValue = 0;
                buyIn.maxValue = 0;
                buyIn.value = 0;
                minBet.maxValue = 0;
                minBet.minValue = 0;
                minBet.value = 0;
                maxBet.minValue = 0;
                maxBet.maxValue = 0;
            }

        }

    }

    void SetTaxRate(long currentMoney)
    {
        float value = 0;
        if (cfCreateTable != null && cfCreateTable.taxRateMinBet != null)
        {
            // Picks a bracket from two thresholds, so at least two thresholds and three rates are
            // required. Example: with thresholds 100000 and 1000000, an amount of 500000 takes
            // taxRateValue[1].
            if (currentMoney <= cfCreateTable.taxRateMinBet[0])
            {
                value = cfCreateTable.taxRateValue[0];
            }
            else if (currentMoney > cfCreateTable.taxRateMinBet[0] && currentMoney <= cfCreateTable.taxRateMinBet[1])
            {
                value = cfCreateTable.taxRateValue[1];
            }
            else if (currentMoney > cfCreateTable.taxRateMinBet[1])
            {
                value = cfCreateTable.taxRateValue[2];
            }
            getConfigCreateTable = true;
        }
        // Without config or a tax table, "0%" is shown.
        taxRateValue.text = value + "%";
    }

    public void Show()
    {
        // The table name is prefilled with the player's display name. The listeners are registered
        // here, so the config reply is handled only after Show.
        tableName.text = Global._G.user.displayName;
        addListener();
    }

    void Submit()
    {
        if (tableName.text.Length <= 0)
        {
            UIHelper.ShowPopup("Thông Báo", MSG_Common.EMPTY_INPUT);
            return;
        }

        if (Global._G.currChipType == 1)
        {
            // The balance check is skipped while no config has arrived.
            if (cfCreateTable != null && Global._G.user.gold < cfCreateTable.minBet * cfCreateTable.minMultipleMinBetBuyIn)
            {
                UIHelper.ShowPopup("Thông Báo", MSG_Common.MONEY_NOT_ENOUGH_CREATE_TABLE + ". Số " + Global._G.goldName + " phải >= " + (cfCreateTable.minBet * cfCreateTable.minMultipleMinBetBuyIn).FormatNumber());
                return;
            }
        }
        else
        {
            if (cfCreateTable != null && Global._G.user.koin < cfCreateTable.minBet * cfCreateTable.minMultipleMinBetBuyIn)
            {
                UIHelper.ShowPopup("Thông Báo", MSG_Common.MONEY_NOT_ENOUGH_CREATE_TABLE + ". Số " + Global._G.chipName + " phải >= " + (cfCreateTable.minBet * cfCreateTable.minMultipleMinBetBuyIn).FormatNumber());
                return;
            }
        }
        var request = new createTableRequest();
        request.name = tableName.text;
        request.password = tablePassword.text;
        request.streamer_id = Global._G.currStreamer.id;
        request.min_bet = (int)tmpMinBet;
        request.max_bet = (int)tmpMaxBet;
        // The player count is parsed back from the label that OnMaxNumberSliderChange writes.
        request.max_player = int.Parse(maxNumberValue.text);
        request.chip_type = Global._G.currChipType;
        request.quick_play = false;
        request.buyin_amount = (int)tmpBuyIn;
        // The result comes back through onCreateTableDone, which joins the new room on success.
        TemplateWarpRequestBuilder.createTable(request);
    }
    public void onBuyInSliderValueChange(float value)
    {
        long newValue = (long)(Math.Round(value / Math.Pow(10, -numberIgnore), MidpointRounding.AwayFromZero) * Math.Pow(10, -numberIgnore));
        tmpBuyIn = newValue;
        buyInValue.text = newValue.FormatNumber();
        // Lowers max bet to the raw buy-in slider value, not the rounded newValue.
        if (tmpBuyIn < maxBet.value)
        {
            maxBet.value = buyIn.value;
        }
    }
}
