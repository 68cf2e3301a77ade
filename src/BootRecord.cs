using System;
using UnityEngine;

/// <summary>
/// The calendar day of a launch; two records of the same day are equal.
/// </summary>
[Serializable]
public class BootRecord
{
    [SerializeField]
    private int year;

    [SerializeField]
    private int month;

    [SerializeField]
    private int day;

    public BootRecord(DateTime date)
    {
        year = date.Year;
        month = date.Month;
        day = date.Day;
    }

    public override bool Equals(object obj)
    {
        var other = obj as BootRecord;
        return other != null && other.year == year && other.month == month && other.day == day;
    }

    public override int GetHashCode()
    {
        return (year * 100 + month) * 100 + day;
    }
}
