/*
 * Drives the popup's Animator by setting triggers. show opens it, hide closes it, and setAnimation
 * fires any named trigger.
 */
using UnityEngine;

public class PopupAnimator : MonoBehaviour {
    Animator curAnim;

    // Use this for initialization //
    void Start () {
        curAnim = gameObject.GetComponent<Animator>();
    }
	
    //Mở PopUp Message//
    public void show() {
        Debug.Log("=======================> ANIMATOR: " + curAnim);
        // Fetched again on each call, so show works even if it runs before Start has cached the
        // Animator.
        curAnim = gameObject.GetComponent<Animator>();
        Debug.Log("=======================> ANIMATOR 1: " + curAnim);
        if(curAnim != null)
            curAnim.SetTrigger("show");
    }

    //Đóng PopUp Message//
    public void hide() {
        // hide and setAnimation rely on the Animator cached by Start or show, and do nothing while
        // it is null.
        if(curAnim != null)
            curAnim.SetTrigger("hide");
    }

    public void setAnimation(string action) {
        if(curAnim != null)
            curAnim.SetTrigger(action);
    }
}
