/*
 * Callback contract receiving a path string together with an isPreparing boolean flag.
 */
#nullable disable
namespace UMP;

public interface IPathPreparedListener
{
  void OnPathPrepared(string path, bool isPreparing);
}
