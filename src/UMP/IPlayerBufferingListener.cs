/*
 * Callback contract notified with a float buffering percentage from the player.
 */
#nullable disable
namespace UMP;

public interface IPlayerBufferingListener
{
  void OnPlayerBuffering(float percentage);
}
