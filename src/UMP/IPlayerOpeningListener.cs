/*
 * Parameterless callback contract for the opening notification, carrying no media details.
 */
#nullable disable
namespace UMP;

public interface IPlayerOpeningListener
{
  void OnPlayerOpening();
}
