/*
 * Sequential struct wrapping one pointer-sized Item handle for native event data marshaling.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct ListPlayerNextItemSet
{
  public nint Item;
}
