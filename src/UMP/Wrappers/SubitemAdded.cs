/*
 * Sequential struct wrapping one pointer-sized NewChild handle, with no managed object marshaling.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct SubitemAdded
{
  public nint NewChild;
}
