/*
 * Parameterless callback contract; stop handlers get no reason or final position value.
 */
#nullable disable
namespace UMP;

public interface IPlayerStoppedListener
{
  void OnPlayerStopped();
}
