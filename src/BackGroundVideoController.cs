/*
 * MonoBehaviour with empty Start and Update hooks, so attaching it adds no behaviour.
 */
using UnityEngine;

public class BackGroundVideoController : MonoBehaviour
{

	void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}
}
