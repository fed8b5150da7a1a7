/*
 * Sequential struct with one 64-bit NewLength field, matching native event layout by order.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct PlayerLengthChanged
{
  public long NewLength;
}
