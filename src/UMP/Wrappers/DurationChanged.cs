/*
 * Sequential single-field struct carrying a 64-bit NewDuration, matching native event data layout.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct DurationChanged
{
  public long NewDuration;
}
