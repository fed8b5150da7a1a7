/*
 * Invokes the assigned OnTransitionDoneAction when OnTransitionDone is called, and does nothing if
 * none is set.
 */
using UnityEngine;
using System;

public class transitionController : MonoBehaviour
{
    public Action OnTransitionDoneAction;

    public void OnTransitionDone()
    {
        if (OnTransitionDoneAction != null)
        {
            OnTransitionDoneAction();
        }
    }
}
