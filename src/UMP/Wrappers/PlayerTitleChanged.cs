/*
 * Sequential struct carrying NewTitle as a plain int field in native event data.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct PlayerTitleChanged
{
  public int NewTitle;
}
