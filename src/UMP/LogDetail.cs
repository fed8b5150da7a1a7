/*
 * Log verbosity choices; Disable is 0, so a default-initialized value means Disable.
 */
#nullable disable
namespace UMP;

public enum LogDetail
{
  Disable,
  Debug,
  Error,
  Warning,
}
