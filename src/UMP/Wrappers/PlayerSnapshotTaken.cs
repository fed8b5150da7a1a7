/*
 * Sequential struct whose Filename is a raw pointer, so no string marshaling happens
 * automatically.
 */
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct PlayerSnapshotTaken
{
  public nint Filename;
}
