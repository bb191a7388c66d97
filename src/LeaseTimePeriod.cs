/*
 * Splits a lease length in whole minutes into day, hour and minute parts, each held as a
 * DataTimeUnit, and formats them with localised unit names. TotalMinutes rebuilds the total from
 * the parts.
 */
using System;
using System.Text;

using Obrotro.PasswordManager.UI.Localisation;

namespace Obrotro.PasswordManager.UI
{
    internal class DataTimeUnit
    {
        private decimal time;
        private DataTimeUnitType unitName;
        
        public DataTimeUnit(DataTimeUnitType name, decimal time)
        {
            this.unitName = name;
            this.time = time;
        }

        public long Time
        {
            // Decimal.ToUInt32 drops any fraction and throws OverflowException for a negative
            // part, which negative minutes produce.
            get { return Decimal.ToUInt32(this.time); }
            set { this.time = value; }
        }

        public override string ToString()
        {
            // The enum name is appended to the prefix to form the resource key.
            return this.time + " " + LocalisedString.Load("PasswordManager_Type_", "" + this.unitName);
        }        
    }

    internal class LeaseTimePeriod
    {
        private DataTimeUnit days;
        private DataTimeUnit hours;
        private DataTimeUnit minutes;

        public LeaseTimePeriod(int totalMinutes)
        {
            // Example: 1500 minutes is 25 hours, so 1 day, 1 hour, 0 minutes.
            int totalHours = totalMinutes / 60;

            this.days = new DataTimeUnit(DataTimeUnitType.Day, totalHours / 24);
            this.hours = new DataTimeUnit(DataTimeUnitType.Hour, totalHours % 24);
            this.minutes = new DataTimeUnit(DataTimeUnitType.Minute, totalMinutes % 60);
        }

        public override string ToString()
        {
            // Zero parts are skipped and each kept part ends with a space, so output has a
            // trailing space and zero minutes gives an empty string.
            StringBuilder builder = new StringBuilder();

            if (this.days.Time != 0)
            {
                builder.Append(days.ToString()).Append(' ');
            }

            if (this.hours.Time != 0)
            {
                builder.Append(hours.ToString()).Append(' ');
            }

            if (this.minutes.Time != 0)
            {
                builder.Append(minutes.ToString()).Append(' ');
            }

            return builder.ToString();
        }        

        public int TotalMinutes
        {
            get
            {                
                // For 1 day, 1 hour, 0 minutes: (24+1)*60+0 = 1500.
                return (int)(((this.days.Time * 24 + this.hours.Time) * 60) + this.minutes.Time);
            }
            set
            {
                // Same split as the constructor, updating the existing units in place.
                int totalHours = value / 60;

                this.days.Time = totalHours / 24;
                this.hours.Time = totalHours % 24;
                this.minutes.Time = value % 60;
            }
        }

        public Decimal Days
        {
            get { return this.days.Time; }
        }

        public Decimal Hours
        {
            get { return this.hours.Time; }
        }

        public Decimal Minutes
        {
            get { return this.minutes.Time; }
        }
    }
}
