/*
 * Parameterless callback contract, so implementers learn only that an error occurred.
 */
#nullable disable
namespace UMP;

public interface IPlayerEncounteredErrorListener
{
  void OnPlayerEncounteredError();
}
