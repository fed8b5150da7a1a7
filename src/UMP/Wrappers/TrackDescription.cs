/*
 * Sequential track record: Id, Name marshaled from a null-terminated LPStr pointer, and raw
 * NextDescription pointer.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct TrackDescription
{
  public int Id;
  [MarshalAs(UnmanagedType.LPStr)]
  public string Name;
  public nint NextDescription;
}
