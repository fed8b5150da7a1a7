/*
 * Sequential struct holding one MediaMetadatas value whose enum width sets the native layout.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct MetaChanged
{
  public MediaMetadatas MetaType;
}
