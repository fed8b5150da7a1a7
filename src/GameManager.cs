using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the table scene controllers. On start it registers the server listeners and asks for
/// the current room's info, whose reply fills the table.
/// </summary>
public abstract class GameManager : MonoBehaviour
{
	public virtual void Start()
	{
		AddListener();
		if (Global._G.currentRoom != null && Global._G.currentRoom.room != null)
		{
			BuildWarpHelper.GetRoomInfo(Global._G.currentRoom, () => UIHelper.Log("GetRoomInfo is time out.", true));
		}
	}

	protected void OnDestroy()
	{
		RemoveListener();
	}

	public virtual void OnGotoScene(string _sceneName)
	{
		RemoveListener();
		SceneManager.LoadScene(_sceneName);
	}

	public abstract void AddListener();

	public abstract void RemoveListener();
}
