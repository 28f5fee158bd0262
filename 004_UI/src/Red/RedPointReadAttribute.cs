/*
 * Attribute placed on RedPointType fields to choose the read-data class that RedPointReadCondition
 * creates for that red point. The type can be given directly or picked from a RecordTimeType.
 * Either way it is created with Activator.CreateInstance and cast to ReadDataBase, so it needs a
 * public parameterless constructor.
 */
using System;

namespace Red
{
    public class RedPointReadAttribute : Attribute
    {
        public Type TimeType { get; }

        public RedPointReadAttribute(Type timeType)
        {
            this.TimeType = timeType;
        }

        public RedPointReadAttribute(RecordTimeType timeType)
        {
            Type tempType;
            switch (timeType)
            {
                case RecordTimeType.Login:
                    tempType = typeof(LoginReadDataTimeData);
                    break;
                case RecordTimeType.Day:
                    tempType = typeof(DayReadDataTimeData);
                    break;
                case RecordTimeType.Week:
                    tempType = typeof(WeekReadDataTimeData);
                    break;
                case RecordTimeType.Month:
                    tempType = typeof(MonthReadDataTimeData);
                    break;
                case RecordTimeType.Forever:
                    tempType = typeof(ForeverReadDataTimeData);
                    break;
                case RecordTimeType.Dynamic:
                    tempType = typeof(DynamicReadDataTimeData);
                    break;
                // An unhandled value throws when the attribute is instantiated, which happens when
                // RedPointReadCondition reads it with GetCustomAttribute.
                default:
                    throw new ArgumentOutOfRangeException(nameof(timeType), timeType, null);
            }

            this.TimeType = tempType;
        }
    }
}
