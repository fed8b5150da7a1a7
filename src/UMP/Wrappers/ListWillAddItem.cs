/*
 * Sequential struct of Item pointer then int Index, mirroring ListItemAdded's field layout
 * exactly.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct ListWillAddItem
{
  public nint Item;
  public int Index;
}
