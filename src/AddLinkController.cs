/*
 * Sends what the user types into a small form. The codes "-3" and "-4" go to
 * TemplateWarpRequestBuilder.changeState as a changeStateRequest with that stateId. Any other
 * non-empty text goes to onUpdateLinkStream as a URL tagged with the dropdown's selected type.
 * Awake fills the dropdown before Start wires the button. After each click, whether anything was
 * sent or not, the field is cleared and the form is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AddLinkController : MonoBehaviour {
	public InputField link;
	public Button btnSendLink;
	public Dropdown linkTypeOptions;
	public GameObject inputFormLink;

	public AddLinkController ()
	{

	}

    public void Awake()
    {
		List<string>linkTypes = new List<string> {"hls", "rtmp"};

		// Clearing first keeps the list at exactly two entries, so index 0 is "hls" and index 1 is
		// "rtmp".
		linkTypeOptions.options.Clear();
        foreach (var item in linkTypes){
            linkTypeOptions.options.Add(new Dropdown.OptionData(item));
        }

	}
    // Use this for initialization
    void Start () {
		btnSendLink.onClick.AddListener (() => {
			if (this.link.text != null && this.link.text != string.Empty) {
				if (this.link.text == "-3") {
					changeStateRequest requestCloseStream = new changeStateRequest ();
					Debug.Log ("Add link stream " + this.link.text);
					requestCloseStream.stateId = -3;
					requestCloseStream.red = 0;
					TemplateWarpRequestBuilder.changeState (requestCloseStream);
					this.link.text = string.Empty;
					this.inputFormLink.SetActive (false);
				} else if (this.link.text == "-4") {
					changeStateRequest requestReopenStream = new changeStateRequest ();
					Debug.Log ("Add link stream " + this.link.text);
					requestReopenStream.stateId = -4;
					requestReopenStream.red = 0;
					TemplateWarpRequestBuilder.changeState (requestReopenStream);
				} else {
					sendStreamLinkTypeRequest requestStreamUrl = new sendStreamLinkTypeRequest ();
					requestStreamUrl.url = this.link.text;
					// The type is the selected option's text, so a dropdown value of 1 gives
					// "rtmp".
					requestStreamUrl.type = linkTypeOptions.options[linkTypeOptions.value].text;
					Debug.Log ("Add link stream " + this.link.text);
					TemplateWarpRequestBuilder.onUpdateLinkStream (requestStreamUrl);
				}
			}
			this.link.text = string.Empty;
			this.inputFormLink.SetActive (false);
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
