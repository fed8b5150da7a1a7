/*
 * Declares a lobby cell component whose only state is a private 1.2 zoom factor.
 */
using UnityEngine;

public class LobbyCell : MonoBehaviour
{
    private float zoomValue = 1.2f;
}
