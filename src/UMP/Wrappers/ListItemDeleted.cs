/*
 * Sequential Item pointer then Index int; reordering the fields changes the marshaled layout.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct ListItemDeleted
{
  public nint Item;
  public int Index;
}
