/*
 * Sequential struct carrying one 64-bit NewTime value, matching the native event field width.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct PlayerTimeChanged
{
  public long NewTime;
}
