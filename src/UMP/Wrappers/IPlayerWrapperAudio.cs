/*
 * Audio-track calls taking a native player handle; descriptions come back as raw pointers with a
 * separate release call.
 */
#nullable disable
namespace UMP.Wrappers;

internal interface IPlayerWrapperAudio
{
  int PlayerAudioGetTrackCount(nint mpInstance);

  nint PlayerAudioGetTrackDescription(nint mpInstance);

  void PlayerAudioTrackDescriptionRelease(nint trackDescription);

  int PlayerAudioGetTrack(nint mpInstance);

  int PlayerAudioSetTrack(nint mpInstance, int audioIndex);
}
