/*
 * Sequential struct pairing a pointer-sized Item handle with an int Index, in that order.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct ListItemAdded
{
  public nint Item;
  public int Index;
}
