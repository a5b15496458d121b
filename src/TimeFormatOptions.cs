/*
 * Bit flags for time formatting; All is 3, which combines both options.
 */
using System;

[Flags]
public enum TimeFormatOptions
{
    None = 0,
    DisallowDaysFormatting = (1 << 0),
    HideHoursIfZero = (1 << 1),
    All = DisallowDaysFormatting | HideHoursIfZero
}
