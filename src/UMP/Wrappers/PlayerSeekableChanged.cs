/*
 * Sequential struct storing NewSeekable as an int, not a bool, to keep the native width.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct PlayerSeekableChanged
{
  public int NewSeekable;
}
