/*
 * Sequential struct storing NewPausable as an int, not a bool, matching the native field width.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct PlayerPausableChanged
{
  public int NewPausable;
}
