/*
 * Sequential event record: EventTypes Type, pointer-sized PObj, then MediaDescriptorUnion; field
 * order defines interop layout.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

[StructLayout(LayoutKind.Sequential)]
internal struct EventStruct
{
  public EventTypes Type;
  public nint PObj;
  public MediaDescriptorUnion MediaDescriptor;
}
