/*
 * Sequential struct holding one pointer-sized Md handle; its width follows the process bitness.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct Freed
{
  public nint Md;
}
