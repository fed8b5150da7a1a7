using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the spinning reels: a grid of pooled items that a subclass scrolls to show results.
/// </summary>
public abstract class ZenLoopingList : MonoBehaviour
{
	public GameObject itemPrefab;

	public GameObject resultPanel;

	[HideInInspector]
	public List<GameObject> allItems = new List<GameObject>();

	[HideInInspector]
	public RectTransform rect;

	[HideInInspector]
	public Vector2 cellSize;

	public virtual void Start()
	{
		rect = GetComponent<RectTransform>();
		cellSize = GetComponent<GridLayoutGroup>().cellSize;
	}

	public abstract IEnumerator DoSpin(float time, int[] results);
}
