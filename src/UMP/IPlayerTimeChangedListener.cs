/*
 * Callback contract receiving the player time as a 64-bit long value.
 */
#nullable disable
namespace UMP;

public interface IPlayerTimeChangedListener
{
  void OnPlayerTimeChanged(long time);
}
