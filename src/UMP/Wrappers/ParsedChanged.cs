/*
 * Sequential struct carrying NewStatus as a raw int rather than an enum value.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct ParsedChanged
{
  public int NewStatus;
}
