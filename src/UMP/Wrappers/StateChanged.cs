/*
 * Sequential struct holding one MediaStates NewState value; the enum's width defines the layout.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct StateChanged
{
  public MediaStates NewState;
}
