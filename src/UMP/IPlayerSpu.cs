/*
 * Internal contract listing Spu tracks, selecting one, and attaching a subtitle file by Uri.
 */
using System;

#nullable disable
namespace UMP;

internal interface IPlayerSpu
{
  MediaTrackInfo[] SpuTracks { get; }

  MediaTrackInfo SpuTrack { get; set; }

  bool SetSubtitleFile(Uri path);
}
