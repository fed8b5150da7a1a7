/*
 * Parameterless callback contract; playing handlers receive no time or position values.
 */
#nullable disable
namespace UMP;

public interface IPlayerPlayingListener
{
  void OnPlayerPlaying();
}
