/*
 * Sequential struct carrying one float NewPosition value, read directly from native event data.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct PlayerPositionChanged
{
  public float NewPosition;
}
