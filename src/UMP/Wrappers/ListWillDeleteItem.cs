/*
 * Sequential Item pointer plus int Index, laid out identically to ListItemDeleted in memory.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct ListWillDeleteItem
{
  public nint Item;
  public int Index;
}
