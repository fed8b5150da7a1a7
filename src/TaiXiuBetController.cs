/*
 * Collects a stake for one pot through two input panels and sends it to the server. Quick-amount
 * buttons add multiples of the room's minBet, and a keypad builds the number digit by digit. Both
 * panels read and write the amount only through the betAmount label, which is formatted in vi-VN
 * style and parsed back by GetValue. SetPotId must be called before OK is pressed, so that
 * CASINO_SetBet targets the chosen pot.
 */
using DG.Tweening;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class TaiXiuBetController : MonoBehaviour
{
    public Button changeBtn;
    public Button delValueBtn;
    public Button[] listValues;
    public Button[] listNums;
    public Button cancelBtn;
    public Button okBtn;
    public GameObject valueGroup;
    public GameObject numGroup;
    /// <summary>
    /// Multipliers for the quick buttons: button i shows and adds listX[i] × minBet, so with a
    /// minBet of 500 the fourth button adds 5,000.
    /// </summary>
    private int[] listX = new int[] { 1, 2, 5, 10, 20, 50, 100, 200 };
    public Text betAmount;
    private bool isValueGroup = true;

    private int potId;

    // The form opens on the quick amounts (TaiXiuUIController.BetClick), so the mode flag starts there too.
    void OnEnable()
    {
        isValueGroup = true;
    }

    void Start()
    {
        // Start runs once per component, so each listener below is added only once, however often
        // the form is shown again.
        DestroyValue();
        changeBtn.onClick.AddListener(() =>
        {
            ChangeGroup();
        });
        delValueBtn.onClick.AddListener(() =>
        {
            DestroyValue();
        });
        cancelBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
        okBtn.onClick.AddListener(() =>
        {
            // The form hides before the check, so a zero stake or one that is not a multiple of
            // minBet only shows a toast and nothing is sent.
            long value = GetValue();
            gameObject.SetActive(false);
            // Example with minBet 1,000: a stake of 1,500 leaves remainder 500 and is refused,
            // while 3,000 is sent.
            if (value == 0 || value % Global._G.currentRoom.room.minBet != 0)
            {
                TaiXiuUIController.Instance.toastMessage.SetText("Cược phải là bội của " + Ultility.FormatNumber(Global._G.currentRoom.room.minBet), 2);
                return;
            }

            // GetPotId returns whatever SetPotId stored last; the callback given here only logs
            // when the request times out.
            BuildWarpHelper.CASINO_SetBet(GetPotId(), value, () =>
            {
                UIHelper.Log("CASINO_SetBet is time out", true);
            });
        });
        SetValueGroup();
        SetNumGroup();
    }

    public void SetPotId(int pot)
    {
        potId = pot;
    }

    int GetPotId()
    {
        return potId;
    }

    /// <summary>
    /// Unity invokes listeners in the order they were added, so these run after the ones from
    /// Start: OK still validates and sends before Hide schedules submit.
    /// </summary>
    public void AddAction(System.Action cancel, System.Action submit)
    {
        cancelBtn.onClick.AddListener(() =>
        {
            Hide(cancel);
        });
        okBtn.onClick.AddListener(() =>
        {
            Hide(submit);
        });
    }

    /// <summary>
    /// After a 0.5 s delay the form is hidden and action runs if it is not null. When destroy is
    /// true (the default), the object is then recycled.
    /// </summary>
    public void Hide(System.Action action, bool destroy = true)
    {
        DOVirtual.DelayedCall(0.5f, () =>
        {
            gameObject.SetActive(false);
            if (action != null)
                action();
            if (destroy)
                gameObject.Recycle();
        });
    }

    void ChangeGroup()
    {
        if (isValueGroup)
        {
            valueGroup.SetActive(false);
            numGroup.SetActive(true);
            isValueGroup = false;
            changeBtn.GetComponentInChildren<Text>().text = "Chọn nhanh";
        }
        else
        {
            valueGroup.SetActive(true);
            numGroup.SetActive(false);
            isValueGroup = true;
            changeBtn.GetComponentInChildren<Text>().text = "Nhập số";
        }

        // Switching panels drops the amount entered so far, so quick amounts and typed digits
        // never combine.
        DestroyValue();
    }

    public void DestroyValue()
    {
        betAmount.text = "0";
    }

    void SetValue(long amount)
    {
        // Adds to the current total rather than replacing it: 2,000 shown plus a 1,000 click gives
        // 3.000 in vi-VN format.
        amount += GetValue();
        betAmount.text = amount.ToString("N0", new CultureInfo("vi-VN"));
    }

    public long GetValue()
    {
        // vi-VN N0 uses '.' as the group separator, so "12.500" becomes 12500. The label must hold
        // only digits and dots, or Convert.ToInt64 throws.
        return Convert.ToInt64(betAmount.text.Replace(".", string.Empty));
    }

    #region Value Group

    void SetValueGroup()
    {
        // Every button but the last two is a quick amount. value is declared inside the loop, so
        // each listener keeps its own amount.
        for (int i = 0; i < listValues.Length - 2; i++)
        {
            long value = listX[i] * Global._G.currentRoom.room.minBet;
            listValues[i].gameObject.GetComponentInChildren<Text>().text = Ultility.FormatNumber(value);
            listValues[i].onClick.AddListener(() =>
            {
                SetValue(value);
            });
        }
        listValues[listValues.Length - 2].onClick.AddListener(() =>
        {
            // Max stake: the balance rounded down to a multiple of minBet by integer division. For
            // example, 12,345 with a minBet of 1,000 gives 12,000. It replaces the amount instead
            // of adding to it.
            long value = (Global._G.user.avaiableAmount / Global._G.currentRoom.room.minBet) * Global._G.currentRoom.room.minBet;
            betAmount.text = value.ToString("N0", new CultureInfo("vi-VN"));
        });
        // The last button clears the amount.
        listValues[listValues.Length - 1].onClick.AddListener(() =>
        {
            DestroyValue();
        });
    }
    #endregion

    #region Num Group

    void SetNumGroup()
    {
        for (int i = 0; i < listNums.Length - 2; i++)
        {
            // Copied into a local so each listener captures its own digit; button i enters digit
            // i.
            int digit = i;
            listNums[i].onClick.AddListener(() =>
            {
                SetNumber(digit);
            });
        }
        listNums[listNums.Length - 2].onClick.AddListener(() =>
        {
            // The second-to-last keypad button appends three zeros.
            SetThreeZero();
        });
        listNums[listNums.Length - 1].onClick.AddListener(() =>
        {
            DestroyValue();
        });
    }

    void SetThreeZero()
    {
        // A zero amount is left unchanged.
        if (GetValue() == 0)
            return;
        long value = this.GetValue();
        // Zeros are appended through string concatenation: 15 becomes "15000", shown as 15.000.
        long setValue = Convert.ToInt64(value + "000");
        betAmount.text = setValue.ToString("N0", new CultureInfo("vi-VN"));
    }

    void SetNumber(int digit)
    {
        // A leading zero is ignored. Otherwise the digit is appended as text, so 12 followed by 5
        // gives 125.
        if (GetValue() == 0 && digit == 0)
            return;
        long value = this.GetValue();
        long setValue = Convert.ToInt64(value + digit.ToString());
        betAmount.text = setValue.ToString("N0", new CultureInfo("vi-VN"));
    }
    #endregion
}
