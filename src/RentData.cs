/*
 * JSON shape saved for each rent: the start time as text and the rent period.
 */
using UnityEngine;

[System.Serializable]
public class RentData
{
    public string startRentTime;
    public TimePeriodTime rentPeriod;
}
