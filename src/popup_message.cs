using UnityEngine;

/// <summary>Message popup prefab slot of the lobbies; mail is shown by MessageDialog.</summary>
public class popup_message : MonoBehaviour
{
}
