/*
 * Native log levels; value 1 is unassigned, and Error is 4 here but 2 in LogDetail.
 */
using UnityEngine;

#nullable disable
namespace UMP.Wrappers;

internal enum LogLevels
{
  Debug = 0,
  Notice = 2,
  Warning = 3,
  Error = 4,
}
