/*
 * Twelve player states numbered 0 to 11 in declared order; the default is Empty.
 */
#nullable disable
namespace UMP;

public enum PlayerState
{
  Empty,
  Opening,
  Buffering,
  Prepared,
  Playing,
  Paused,
  Stopped,
  EndReached,
  EncounteredError,
  TimeChanged,
  PositionChanged,
  SnapshotTaken,
}
