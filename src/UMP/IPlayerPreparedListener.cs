/*
 * Callback contract handing implementers the Unity Texture2D that the video is drawn into.
 */
using UnityEngine;

#nullable disable
namespace UMP;

public interface IPlayerPreparedListener
{
  void OnPlayerPrepared(Texture2D videoTexture);
}
