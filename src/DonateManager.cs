/*
 * Holds Inspector references to donate buttons, a close button and two volume sprites; its Start
 * and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DonateManager : MonoBehaviour
{
    public List<Button> listDonate = new List<Button>();
    public Button closeBtn;

    public Sprite volume_on;
    public Sprite volume_off;

    void Start()
    {
    }

    void Update()
    {

    }
}
