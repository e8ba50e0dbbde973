/*
 * Holds one user's time records and works out their net hours and the amount earned at the user's
 * rate.
 */
using System;
using System.Collections.Generic;

namespace Time
{
    public class UserModel
    {
        public UserModel(User user)
        {
            User = user;
            TimeRecords = new List<TimeRecord>();
        }

        public User User { get; set; }
        public List<TimeRecord> TimeRecords { get; set; }

        public TimeSpan Hours
        {
            get
            {
                // calculate hours of user
                var hours = TimeSpan.Zero;
                // Each record adds its end minus start time and subtracts its pause; with no
                // records the result is zero.
                foreach (TimeRecord timeItem in TimeRecords)
                {
                    hours += timeItem.End_Time - timeItem.Start_Time;
                    hours -= timeItem.Pause;
                }
                return hours;
            }
        }

        public double Sum
        {
            get
            {
                // Uses fractional hours, so 7.5 hours at a rate of 20 gives 150, which SumDisplay
                // shows as "150.00".
                return Hours.TotalHours * User.Rate;
            }
        }

        public String HoursDisplay()
        {
            return CPU.DefaultManager.TimeSpanAsHHMMString(Hours);
        }

        public String SumDisplay()
        {
            return Sum.ToString("0.00");
        }
    }
}
