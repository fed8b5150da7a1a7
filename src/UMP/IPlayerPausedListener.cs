/*
 * Parameterless callback contract; pause handlers must query any state they need.
 */
#nullable disable
namespace UMP;

public interface IPlayerPausedListener
{
  void OnPlayerPaused();
}
