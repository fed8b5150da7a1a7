/*
 * Spu-track calls on a native player handle, returning int codes and a raw description pointer.
 */
#nullable disable
namespace UMP.Wrappers;

internal interface IPlayerWrapperSpu
{
  int PlayerSpuGetCount(nint mpInstance);

  nint PlayerSpuGetDescription(nint mpInstance);

  int PlayerSpuGet(nint mpInstance);

  int PlayerSpuSet(nint mpInstance, int spuIndex);

  int PlayerSpuSetFile(nint mpInstance, string path);
}
