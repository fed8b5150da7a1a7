/*
 * Sequential struct carrying a single float NewCache value read from native event memory.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct PlayerBuffering
{
  public float NewCache;
}
