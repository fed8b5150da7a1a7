/*
 * Internal contract exposing available audio tracks as an array plus a settable current track.
 */
#nullable disable
namespace UMP;

internal interface IPlayerAudio
{
  MediaTrackInfo[] AudioTracks { get; }

  MediaTrackInfo AudioTrack { get; set; }
}
