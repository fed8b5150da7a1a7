/*
 * Callback contract receiving the snapshot's path as a plain string after capture.
 */
#nullable disable
namespace UMP;

public interface IPlayerSnapshotTakenListener
{
  void OnPlayerSnapshotTaken(string path);
}
