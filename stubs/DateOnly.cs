// Stand-in for .NET 6's System.DateOnly and System.TimeOnly, which net48 lacks and no served
// package provides: only the members PXValue and the date reader use.
namespace System;

public readonly struct DateOnly
{
    public DateOnly(int year, int month, int day)
    {
        Year = year;
        Month = month;
        Day = day;
    }

    public int Year { get; }
    public int Month { get; }
    public int Day { get; }

    public override string ToString() => $"{Year:D4}-{Month:D2}-{Day:D2}";
}

public readonly struct TimeOnly
{
}
