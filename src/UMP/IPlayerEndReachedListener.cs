/*
 * Parameterless callback contract; OnPlayerEndReached carries no position or time data.
 */
#nullable disable
namespace UMP;

public interface IPlayerEndReachedListener
{
  void OnPlayerEndReached();
}
