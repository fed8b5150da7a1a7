/*
 * Sequential struct holding a pointer-sized NewMedia handle; it is not marshaled as an object.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct PlayerMediaChanged
{
  public nint NewMedia;
}
