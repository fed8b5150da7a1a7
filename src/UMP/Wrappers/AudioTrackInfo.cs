/*
 * Sequential-layout pair of ints, Channels then Rate; field order fixes the interop layout.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct AudioTrackInfo
{
  public int Channels;
  public int Rate;
}
