/*
 * Handles the room password prompt. Send builds a joinRoomRequest from roomId, roomType, the
 * current streamer and the typed password; both buttons then clear the field and hide the form.
 */
using UnityEngine;
using UnityEngine.UI;

public class joinRoomWithPassword : MonoBehaviour
{
    public GameObject form;
    public InputField password;
    public Button sendButton, cancelButton;
    public int roomId, roomType;

    // Use this for initialization
    void Start()
    {
        sendButton.onClick.AddListener(() =>
        {
            // This must run before the field is cleared on the next line, which would otherwise
            // leave it nothing to send.
            onJoinRoom();
            password.text = string.Empty;
            form.SetActive(false);
        });
        cancelButton.onClick.AddListener(() =>
        {
            password.text = string.Empty;
            form.SetActive(false);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    void onJoinRoom()
    {
        // An empty password sends nothing, yet the form still closes.
        if (password.text != null && password.text != string.Empty)
        {
            joinRoomRequest param = new joinRoomRequest();
            param.room_id = roomId;
            param.type = roomType;
            param.streamer_id = Global._G.currStreamer.id;
            param.password = password.text;
            TemplateWarpRequestBuilder.joinRoom(param);
        }
    }
}
