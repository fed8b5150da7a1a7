/*
 * Drives the profile screen. Start registers three reply callbacks on TemplateWarpClient._wc,
 * wires the buttons and builds the avatar grid, then requests user info and stats; each callback
 * only queues its handler, which Update runs in the frame loop. The info handler refreshes
 * Global._G.user and the labels, and the stats handler rebuilds the per-game stat rows with star
 * icons. The avatar handler commits a clicked avatar once the server accepts it. The update and
 * changepass panels are opened from here, and leaving the screen clears the callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class usercp : MonoBehaviour
{
    public GameObject Canvas;
    public GameObject hudGroup, tabInfo, tabAva, avaContent, Rect, cellStat, contentStat;
    public _PopupMessage updateGroup;
    public update updateIns;
    public _PopupMessage changepassGroup;
    public changepass changepassIns;
    public _PlayerScript avaGroup;
    public Image star, InfoPress, AvaPress;
    public Button btnBack, btnUpdate, btnChangePass, titleInfo, titleAva, avaCell;
    public Text displayName, userId, chip, gold;

    /// <summary>
    /// A single highlight instance that selectAva moves under the chosen avatar button.
    /// </summary>
    GameObject rectChose;
    /// <summary>
    /// Avatar keys go to melderia_avatar.ChangeImage and to the server unchanged. selectAva matches
    /// Global._G.user.avatar against them exactly.
    /// </summary>
    string[] avaImage = new string[]{"1", "f1", "f2", "f3", "f4", "f5", "m1", "m2", "m3", "m4"};
    /// <summary>
    /// Holds the last clicked key until a successful reply commits it; after clicks on f1 and then
    /// m2 before any reply, whichever success arrives first commits m2.
    /// </summary>
    string selectedAva;
    /// <summary>
    /// Parallel to avaImage: button i shows the key avaImage[i].
    /// </summary>
    Button[] avaChose;
    /// <summary>
    /// Stat rows from the last reply; when non-empty, they are destroyed before the next rebuild.
    /// </summary>
    GameObject[] listStat;
    Image[] starCell;

    public static readonly Queue<System.Action> ExecuteOnMainThread = new Queue<System.Action>();


    // Use this for initialization
    void Start()
    {
        // Callbacks are set before the requests below so their replies are not missed.
        addListener();
        UIHelper.Init(Canvas);

        btnBack.onClick.AddListener(() => OnBack());
        btnUpdate.onClick.AddListener(() => OnUpdate());
        btnChangePass.onClick.AddListener(() => OnChangePass());
        titleInfo.onClick.AddListener(delegate
        {
            TabHandle("info");
        });
        titleAva.onClick.AddListener(delegate
        {
            TabHandle("ava");
        });
        // Built before any reply arrives, so selectAva has buttons to work with; the highlight
        // follows the avatar known at this point until an avatar update succeeds, because
        // onGetUserInfoDone does not call selectAva.
        initAvatar();
        // One request object serves both calls.
        userRequest param = new userRequest();
        param.userId = Global._G.user.id;

        TemplateWarpRequestBuilder.getUserInfo(param);
        TemplateWarpRequestBuilder.getUserStat(param);
    }

    void Update()
    {
        while (ExecuteOnMainThread.Count > 0)
        {
            ExecuteOnMainThread.Dequeue().Invoke();
        }
    }

    void addListener()
    {
        // The update panel's getUserInfo refetch also lands here and refreshes these labels.
        TemplateWarpClient._wc.onGetUserInfoDone = delegate (int status, RootUserInfo data)
        {
            ExecuteOnMainThread.Enqueue(() => { onGetUserInfoDone(status, data); });
        };
        TemplateWarpClient._wc.onGetUserStatDone = delegate (int status, RootStat data)
        {
            ExecuteOnMainThread.Enqueue(() => { onGetUserStatDone(status, data); });
        };
        TemplateWarpClient._wc.onUpdateAvatarDone = delegate (int status)
        {
            ExecuteOnMainThread.Enqueue(() => { onUpdateAvatarDone(status); });
        };
    }

    void removeListener()
    {
        TemplateWarpClient._wc.onGetUserInfoDone = null;
        TemplateWarpClient._wc.onGetUserStatDone = null;
        TemplateWarpClient._wc.onUpdateAvatarDone = null;
    }

    /// <summary>
    /// Failure codes are ignored, leaving the stored user and the labels as they were.
    /// </summary>
    void onGetUserInfoDone(int resultCode, RootUserInfo data)
    {
        if (resultCode == (int)WarpResponseResultCode.SUCCESS)
        {

            Global._G.user.displayName = data.user.displayName;
            Global._G.user.gold = data.user.gold;
            Global._G.user.koin = data.user.koin;
            Global._G.user.avatar = data.user.avatar;
            // Passport, mobile, email and address are read from the top level of the reply; the
            // other fields come from data.user.
            Global._G.user.passport = data.passport;
            Global._G.user.mobile = data.mobile;
            Global._G.user.email = data.email;
            Global._G.user.address = data.address;
            Global._G.user.gender = data.user.gender;

            displayName.text = Global._G.user.displayName;
            // The id comes from the stored user, not from the reply.
            userId.text = "ID:" + Global._G.user.id;
            gold.text = Ultility.FormatNumber(Global._G.user.gold);
            chip.text = Ultility.FormatNumber(Global._G.user.koin);
            avaGroup.SetData(Global._G.user);
        }
    }

    void onGetUserStatDone(int resultCode, RootStat _data)
    {
        // This is read before the result check, so _data must be non-null even for a failure code.
        List<Stat> data = _data.data;
        if (resultCode == (int)WarpResponseResultCode.SUCCESS)
        {
            tabInfo.SetActive(true);
            if (listStat != null && listStat.Length > 0)
            {
                // Old rows are destroyed and the content height is reset before the new rows go
                // in.
                RectTransform rectTrans = (RectTransform)contentStat.GetComponent(typeof(RectTransform));
                rectTrans.sizeDelta = new Vector2(903, 100);
                foreach (Transform child in contentStat.transform)
                {
                    GameObject.Destroy(child.gameObject);
                }
                listStat = null;
            }
            RectTransform contentRect = (RectTransform)contentStat.GetComponent(typeof(RectTransform));
            // Each row takes 100 units of height at a fixed width of 903, so four stats give a
            // height of 400.
            contentRect.sizeDelta = new Vector2(903, 100 * data.Count);
            listStat = new GameObject[data.Count];
            // One ascending threshold table per shown achievement: table j is used for archs[j],
            // with j from 0 to 2.
            int[][] starThresholds = new int[3][];
            starThresholds[0] = new int[] {0, 5, 50, 500, 5000, 10000};
            starThresholds[1] = new int[] {0, 5, 25, 250, 2500, 5000};
            starThresholds[2] = new int[] {0, 1, 5, 10, 100, 500};
            // Highest level first.
            data.Sort((x, y) => y.level.CompareTo(x.level));
            for (int i = 0; i < data.Count; i++)
            {
                listStat[i] = Instantiate(cellStat);
                // Falls back to the TLMNDL icon when zoneId matches no lobby; on a match the key
                // uses the lobby id, for example icon_lobby_9 for id 9, and the last matching
                // lobby wins.
                string lobbyId = "TLMNDL";
                for (int j = 0; j < Global._G.listLobby.lobbies.Count; j++)
                {
                    if (Global._G.listLobby.lobbies[j].id == data[i].zoneId)
                    {
                        lobbyId = Global._G.listLobby.lobbies[j].id + "";
                    }
                }
                listStat[i].GetComponent<melderia_stat>().gameIcon.sprite = ImageSheet.instance.gameDics["icon_lobby_" + lobbyId];
                listStat[i].GetComponent<melderia_stat>().gameName.text = data[i].zoneDesc;
                listStat[i].GetComponent<melderia_stat>().level = data[i].level;
                listStat[i].GetComponent<melderia_stat>().levelCount.text = data[i].level.ToString();
                listStat[i].GetComponent<melderia_stat>().winCount.text = data[i].win.ToString();
                listStat[i].GetComponent<melderia_stat>().loseCount.text = data[i].loss.ToString();
                // Stars need at least three archs; otherwise the row keeps the prefab's icons.
                if (data[i].archs != null && data[i].archs.Count > 2)
                {

                    List<Arch> archs = data[i].archs;
                    int starshowed = 1;
                    for (int j = 0; j < 3; j++)
                    {
                        // starshowed becomes one more than the index of the highest threshold
                        // reached. For example, archs[0].actual = 60 meets 0, 5 and 50 but not
                        // 500, so k = 2 and the sprite key is 1_3; a negative actual stays at 1.
                        starshowed = 1;
                        for (int k = 0; k < starThresholds[j].Length; k++)
                        {
                            if (archs[j].actual >= starThresholds[j][k])
                            {
                                starshowed = k + 1;
                            }
                        }
                        // Sprite keys take the form (j+1)_stars, from 1_1 up to 3_6.
                        if (j == 0)
                            listStat[i].GetComponent<melderia_stat>().statIcon1.sprite = ImageSheet.instance.otherDics[(j + 1).ToString() + "_" + starshowed];
                        else if (j == 1)
                            listStat[i].GetComponent<melderia_stat>().statIcon2.sprite = ImageSheet.instance.otherDics[(j + 1).ToString() + "_" + starshowed];
                        else if (j == 2)
                            listStat[i].GetComponent<melderia_stat>().statIcon3.sprite = ImageSheet.instance.otherDics[(j + 1).ToString() + "_" + starshowed];
                    }
                }
                // Passing false keeps the row's local layout values rather than its world
                // position.
                listStat[i].transform.SetParent(contentStat.transform, false);
            }
        }
    }

    /// <summary>
    /// On failure, neither the stored avatar nor the highlight changes.
    /// </summary>
    void onUpdateAvatarDone(int resultCode)
    {
        if (resultCode == (int)WarpResponseResultCode.SUCCESS)
        {
            Global._G.user.avatar = selectedAva;
            selectAva();
        }
    }

    void OnGotoScene(string _sceneName)
    {
        SceneManager.LoadScene(_sceneName);
        removeListener();
    }

    void OnBack()
    {
        // The 0.5 s wait in OnGoBack gives this hide animation time to play before the scene
        // changes.
        hudGroup.GetComponent<Animator>().SetBool("isHidden", true);
        StartCoroutine(OnGoBack());
    }

    IEnumerator OnGoBack()
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(Global._G.list_game);
        // Clearing the three callbacks stops later replies from queueing handlers for this screen.
        removeListener();
    }

    /// <summary>
    /// Any name other than info shows the avatar tab; info also refetches user info on every
    /// switch.
    /// </summary>
    void TabHandle(string _tabname)
    {
        Sprite buttonOn = ImageSheet.instance.buttonDics["bg_on"];
        Sprite buttonOff = ImageSheet.instance.buttonDics["bg_off"];
        if (_tabname == "info")
        {
            tabInfo.SetActive(true);
            tabAva.SetActive(false);

            InfoPress.sprite = buttonOn;
            AvaPress.sprite = buttonOff;
            userRequest param = new userRequest();
            param.userId = Global._G.user.id;

            TemplateWarpRequestBuilder.getUserInfo(param);
        }
        else
        {
            tabInfo.SetActive(false);
            tabAva.SetActive(true);

            InfoPress.sprite = buttonOff;
            AvaPress.sprite = buttonOn;

        }
    }

    void initAvatar()
    {
        avaChose = new Button[avaImage.Length];
        rectChose = Instantiate(Rect);
        for (int i = 0; i < avaImage.Length; i++)
        {
            avaChose[i] = Instantiate(avaCell);
            avaChose[i].GetComponent<melderia_avatar>().ChangeImage(avaImage[i]);
            // Copies are made on each iteration so every listener captures its own index and key;
            // capturing i directly would give every button the final value of i, because the for
            // loop shares that variable.
            int index = i;
            string avaName = avaImage[i];
            avaChose[i].onClick.AddListener(() => avaClick(index, avaName));
            avaChose[i].transform.SetParent(avaContent.transform, false);
        }
        selectAva();
    }

    /// <summary>
    /// Only sends the request; the choice takes effect in onUpdateAvatarDone.
    /// </summary>
    void avaClick(int index, string avaName)
    {
        selectedAva = avaName;
        avaRequest param = new avaRequest();
        param.avatar = avaName;
        TemplateWarpRequestBuilder.updateAvatar(param);
    }

    /// <summary>
    /// Does nothing before initAvatar has run; if the stored avatar matches no key, the highlight
    /// stays where it was.
    /// </summary>
    void selectAva()
    {
        if (avaChose != null)
        {
            for (int i = 0; i < avaImage.Length; i++)
            {
                if (avaImage[i] == Global._G.user.avatar)
                {
                    rectChose.transform.SetParent(avaChose[i].transform);
                    // Setting the world position snaps the highlight onto the button, since
                    // SetParent keeps the highlight's old world position.
                    rectChose.transform.position = avaChose[i].transform.position;
                }
            }
        }
    }



    void OnUpdate()
    {
        updateGroup.Show("Cập nhật thông tin");
        // Refills the form from Global._G.user on each open.
        updateIns.GetComponent<update>().displayInfo();
    }

    void OnChangePass()
    {
        changepassGroup.Show("Thay đổi mật khẩu");
        // Clears old entries, since changepass keeps the typed text after sending.
        changepassIns.OnClear();
    }
}
