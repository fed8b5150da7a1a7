/*
 * Gives the linked InputField keyboard focus whenever the object carrying this component is
 * clicked, through the EventSystem pointer-click callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CreateListenForInputField : MonoBehaviour, IPointerClickHandler
{
    public InputField text;

    public void OnPointerClick(PointerEventData eventData)
    {
        text.Select();
    }
}
