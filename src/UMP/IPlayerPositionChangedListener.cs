/*
 * Callback contract that receives the player position as a single float value.
 */
#nullable disable
namespace UMP;

public interface IPlayerPositionChangedListener
{
  void OnPlayerPositionChanged(float position);
}
