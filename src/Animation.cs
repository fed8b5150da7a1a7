using UnityEngine;

/// <summary>
/// In global-namespace scripts, an unqualified Animation means this class, not
/// UnityEngine.Animation.
/// </summary>
public class Animation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
