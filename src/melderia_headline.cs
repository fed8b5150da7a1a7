using UnityEngine;

/// <summary>The scrolling headline bar; totalScaleX is the canvas scale its scroll distance uses.</summary>
public class melderia_headline : MonoBehaviour
{
    public float totalScaleX;
}
