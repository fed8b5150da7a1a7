/*
 * Single-method callback contract receiving a PlayerManagerLogs.PlayerLog through OnLogMassage.
 */
using UMP;

#nullable disable
namespace UMP;

public interface ILogMessageListener
{
  void OnLogMassage(PlayerManagerLogs.PlayerLog message);
}
