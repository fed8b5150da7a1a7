using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup with a tab bar: tabs[i] is a tab button, pages[i] its page. The pages of the shown tab
/// buttons stay active (lists fill while another tab is picked); picking a tab marks its button and
/// tells the popup_topup on the same object through tabHandle(int).
/// </summary>
public class PopUpBehaviourScript : MonoBehaviour
{
    public Button[] tabs;
    public GameObject[] pages;
    public GridLayoutGroup tabBar;
    public Button btnClose;

    void Awake()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            int index = i;
            tabs[i].onClick.AddListener(() => SelectTab(index));
        }
        btnClose.onClick.AddListener(() => gameObject.SetActive(false));
    }

    void SelectTab(int index)
    {
        CheckTabsIsOff(index);
        popup_topup owner = GetComponent<popup_topup>();
        if (owner != null) owner.tabHandle(index);
    }

    /// <summary>Marks tab index as picked; a page shows while its tab button does.</summary>
    public void CheckTabsIsOff(int index)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(tabs[i].gameObject.activeSelf);
            tabs[i].image.sprite = ImageSheet.instance.buttonDics[i == index ? "bg_on" : "bg_off"];
        }
    }

    /// <summary>Sizes the tab buttons so that count of them fill the tab bar.</summary>
    public void SetCellSize(int count)
    {
        RectTransform bar = tabBar.GetComponent<RectTransform>();
        tabBar.cellSize = new Vector2(bar.sizeDelta.x / count, tabBar.cellSize.y);
    }

    public void Show(int index)
    {
        gameObject.SetActive(true);
        SelectTab(index);
    }
}
