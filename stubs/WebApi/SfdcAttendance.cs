// Stands in for the time and attendance records of the back office database: an employee's
// open clock-in (ClockIns without _End; _LocationID where they clocked in), clocking in at a
// location and clocking out with a reason.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public static class SfdcAttendance
    {
        private static JObject Employee(SfdcCompanyData data, long userID) =>
            data.Employees.FirstOrDefault(e => e.Str("id") == userID.ToString()) ?? throw ApiError.NotFound($"Employee {userID} was not found.");

        private static JObject OpenClockIn(SfdcCompanyData data, long userID) =>
            data.ClockIns.Where(c => c.Str("_UserID") == userID.ToString() && c.Date("_End") == null).OrderByDescending(c => c.Date("sd")).FirstOrDefault();

        /// <summary>
        /// "OK" with the start (dd/MM/yyyy HH:mm:ss) and location of the employee's open
        /// clock-in, or "NotClockedIn".
        /// </summary>
        public static JObject GetAttendance(this SfdcCompanyData data, long userID)
        {
            Employee(data, userID);
            var clockIn = OpenClockIn(data, userID);
            if (clockIn == null)
                return new JObject { ["result"] = "NotClockedIn" };

            return new JObject
            {
                ["result"] = "OK",
                ["clockInID"] = clockIn.Long("ciid").ToString(),
                ["startTime"] = clockIn.Date("sd").Value.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                ["lastLocation"] = data.Locations.TryGetValue(clockIn.Long("_LocationID").ToString(), out var location) ? location : ""
            };
        }

        /// <summary>Clocks the employee in now at the location; refused while they are clocked in.</summary>
        public static bool ClockIn(this SfdcCompanyData data, long userID, string locationID)
        {
            Employee(data, userID);
            if (!data.Locations.ContainsKey(locationID ?? ""))
                throw ApiError.Rule($"Location {locationID} was not found.");
            if (OpenClockIn(data, userID) != null)
                throw ApiError.Rule("You are already clocked in.");

            data.ClockIns.Add(new JObject
            {
                ["ciid"] = data.ClockIns.NextId("ciid"),
                ["_UserID"] = userID.ToString(),
                ["sd"] = DateTime.Now,
                ["_End"] = null,
                ["_LocationID"] = long.Parse(locationID)
            });
            return true;
        }

        /// <summary>
        /// Ends the employee's open clock-in with the leaving reason (or the automatic clock-out
        /// reason): now, or at the end of its day when it was left open from an earlier day. The
        /// default project and item given are booked against the time.
        /// </summary>
        public static bool ClockOut(this SfdcCompanyData data, JObject details)
        {
            var userID = long.TryParse(details.Str("userID"), out var id) ? id : throw ApiError.BadRequest("The userID is required.");
            Employee(data, userID);
            var reasonID = details.Str("reasonID") ?? "";
            if (!data.Reasons.ContainsKey(reasonID) && !data.AutoClockOutReasons.ContainsKey(reasonID))
                throw ApiError.Rule("A leaving reason is required to clock out.");
            var clockIn = OpenClockIn(data, userID) ?? throw ApiError.Rule("You are not clocked in.");

            var start = clockIn.Date("sd").Value;
            clockIn["_End"] = start.Date < DateTime.Today ? start.Date.AddHours(23).AddMinutes(59) : DateTime.Now;
            clockIn["_ReasonID"] = reasonID;
            if (long.TryParse(details.Str("projectID"), out var projectID) && projectID > 0)
            {
                clockIn["_ProjectID"] = projectID;
                clockIn["_ProjectItemID"] = long.TryParse(details.Str("projectItemID"), out var itemID) ? itemID : 0;
            }
            return true;
        }
    }
}
