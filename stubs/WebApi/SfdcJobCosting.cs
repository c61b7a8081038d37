// Stands in for the back office Web API's SFDC job costing controller and the job costing part of
// its database: the settings, each project's phases, stages, activities, operation headers and
// operations (with the employees each operation is given to), the cost rates of each job costing
// role, and the time each employee books to an operation by starting and stopping it. Loaded from
// the job costing keys of a company in the seed's "SFDC" section.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;
using static WebApi.SfdcRoutes;

namespace WebApi
{
    public static class SfdcJobCostingEndpoints
    {
        public static void Map(IEndpointRouteBuilder app)
        {
            var jobCosting = app.MapGroup("/api/SFDCJobCosting");
            Get(jobCosting, "/GetJCSettings", c => c.Data.JCSettings);
            Get(jobCosting, "/GetJCJobs", c => c.Data.GetJCJobs(c.Call.QueryLong("userID")));
            Get(jobCosting, "/GetJobPhases", c => c.Data.GetJobPhases(c.Call.QueryLong("jobID")));
            Get(jobCosting, "/GetJobStages", c => c.Data.GetJobStages(c.Call.QueryLong("phaseID")));
            Get(jobCosting, "/GetJobActivities", c => c.Data.GetJobActivities(c.Call.QueryLong("stageID")));
            Get(jobCosting, "/GetJobOperationHeaders", c => c.Data.GetJobOperationHeaders(c.Call.QueryLong("activityID")));
            Get(jobCosting, "/GetJobSubOperations", c => c.Data.GetJobSubOperations(c.Call.QueryLong("operationHeaderID"), c.Call.QueryLong("userID")));
            Get(jobCosting, "/GetCostRates", c => c.Data.GetCostRates(c.Call.QueryLong("userID")));
            Get(jobCosting, "/GetJobOperationDetails", c => c.Data.GetJobOperationDetails(c.Call.Query("barcode"), c.Call.QueryLong("userID")));
            Post(jobCosting, "/PostJobCostingActivity", c => c.Data.PostJobCostingActivity(c.Call.BodyObject));

        }
    }

    /// <summary>
    /// A company's job costing records, in the JSON shape of the app's models; fields starting with
    /// "_" are the server's own (the parent of each level, an operation's "_UserIDs", a rate's
    /// "_RoleIDs", and the booked activities "JobActivities").
    /// </summary>
    public sealed partial class SfdcCompanyData
    {
        private JObject Seed { get; set; }

        private List<JObject> SeedRecords(string key) => (Seed?[key] as JArray ?? new JArray()).OfType<JObject>().ToList();

        private List<JObject> jcSettings, phases, stages, activities, operationHeaders, jobOperations, costRates, jobActivities;
        public List<JObject> JCSettings => jcSettings ??= SeedRecords("JCSettings");
        public List<JObject> Phases => phases ??= SeedRecords("Phases");
        public List<JObject> Stages => stages ??= SeedRecords("Stages");
        public List<JObject> JcActivities => activities ??= SeedRecords("JcActivities");
        public List<JObject> OperationHeaders => operationHeaders ??= SeedRecords("OperationHeaders");
        public List<JObject> JobOperations => jobOperations ??= SeedRecords("JobOperations");
        public List<JObject> CostRates => costRates ??= SeedRecords("CostRates");

        /// <summary>
        /// Time booked to operations: one record per start, with the user, operation, cost rate and
        /// start, and once stopped its end and stop reason. "caid" is the activity's ID, "ctid" its
        /// transaction's.
        /// </summary>
        public List<JObject> JobActivities => jobActivities ??= SeedRecords("JobActivities");

        private JObject Employee(long userID) =>
            Employees.FirstOrDefault(e => e.Long("id") == userID) ?? throw ApiError.NotFound($"Employee {userID} was not found.");

        private static JObject Find(List<JObject> records, string key, long id, string what) =>
            records.FirstOrDefault(r => r.Long(key) == id) ?? throw ApiError.NotFound($"{what} {id} was not found.");

        private static JArray Ordered(IEnumerable<JObject> records, string sequence) =>
            new JArray(records.OrderBy(r => r.Long(sequence)).ThenBy(r => r.Str("id")));

        /// <summary>Every project, live or complete (the app filters them), for a known employee.</summary>
        public JArray GetJCJobs(long userID)
        {
            Employee(userID);
            return new JArray(Projects.OrderBy(p => p.Str("jn")));
        }

        public JArray GetJobPhases(long jobID)
        {
            Find(Projects, "jid", jobID, "Project");
            return Ordered(Phases.Where(p => p.Long("_JobID") == jobID), "s");
        }

        public JArray GetJobStages(long phaseID)
        {
            Find(Phases, "id", phaseID, "Phase");
            return Ordered(Stages.Where(s => s.Long("_PhaseID") == phaseID), "s");
        }

        public JArray GetJobActivities(long stageID)
        {
            Find(Stages, "id", stageID, "Stage");
            return Ordered(JcActivities.Where(a => a.Long("_StageID") == stageID), "s");
        }

        public JArray GetJobOperationHeaders(long activityID)
        {
            Find(JcActivities, "id", activityID, "Activity");
            return Ordered(OperationHeaders.Where(h => h.Long("jaid") == activityID), "seq");
        }

        /// <summary>The operations under the header given to the user, each with the user's activity on it.</summary>
        public JArray GetJobSubOperations(long operationHeaderID, long userID)
        {
            Find(OperationHeaders, "ophid", operationHeaderID, "Operation header");
            Employee(userID);
            return new JArray(JobOperations
                .Where(o => o.Long("_HeaderID") == operationHeaderID && AssignedTo(o, userID))
                .OrderBy(o => o.Long("sn"))
                .Select(o => WithActivity(o, userID)));
        }

        /// <summary>The cost rates of the user's job costing role.</summary>
        public JArray GetCostRates(long userID)
        {
            var role = Employee(userID).Long("roleID");
            return new JArray(RatesOf(role).OrderBy(r => r.Long("ri")));
        }

        /// <summary>
        /// The operation whose ID or code is the barcode, with its project, phase, stage, activity
        /// and header and the user's activity on it; an empty object when there is none.
        /// </summary>
        public JObject GetJobOperationDetails(string barcode, long userID)
        {
            var operation = FindJobOperation(barcode);
            if (operation == null)
                return new JObject();
            return new JObject
            {
                ["j"] = Projects.FirstOrDefault(p => p.Long("jid") == operation.Long("jid")),
                ["jp"] = Phases.FirstOrDefault(p => p.Long("id") == operation.Long("jpid")),
                ["js"] = Stages.FirstOrDefault(s => s.Long("id") == operation.Long("jsid")),
                ["ja"] = JcActivities.FirstOrDefault(a => a.Long("id") == operation.Long("jaid")),
                ["joh"] = OperationHeaders.FirstOrDefault(h => h.Long("ophid") == operation.Long("_HeaderID")),
                ["jo"] = WithActivity(operation, userID)
            };
        }

        /// <summary>
        /// Starts ("New") or stops ("End") the user's activity on an operation. A start needs the
        /// operation given to the user, its project live, no activity of the user already running
        /// on it, and one of the user's cost rates when the user's role has any; a stop needs the
        /// running activity and takes a known stop reason (or none).
        /// </summary>
        public JObject PostJobCostingActivity(JObject request)
        {
            var operation = Find(JobOperations, "opid", request.Long("opid"), "Operation");
            if (!long.TryParse(request.Str("uid"), out var userID))
                throw ApiError.BadRequest("The user ID is required.");
            var employee = Employee(userID);
            var running = Running(operation, userID);
            var at = request.Date("adt") ?? DateTime.Now;

            switch (request.Str("at"))
            {
                case "New":
                    if (!AssignedTo(operation, userID))
                        throw ApiError.Rule($"Operation {operation.Str("id")} is not given to {employee.Str("fn")}.");
                    var project = Projects.First(p => p.Long("jid") == operation.Long("jid"));
                    if (project.Str("s") != "Live")
                        throw ApiError.Rule($"Project {project.Str("jn")} is not live.");
                    if (running != null)
                        throw ApiError.Rule($"Operation {operation.Str("id")} is already started by {employee.Str("fn")}.");
                    var rates = RatesOf(employee.Long("roleID")).ToList();
                    var rateID = request.Long("crid");
                    if (rates.Count > 0 && !rates.Any(r => r.Long("id") == rateID))
                        throw ApiError.Rule(rateID == 0 ? "A cost rate is required." : $"Cost rate {rateID} is not one of {employee.Str("fn")}'s rates.");
                    var activity = new JObject
                    {
                        ["caid"] = JobActivities.NextId("caid"),
                        ["ctid"] = JobActivities.NextId("ctid"),
                        ["_OperationID"] = operation.Long("opid"),
                        ["_UserID"] = userID,
                        ["_RateID"] = rateID,
                        ["_Start"] = at,
                        ["_End"] = null,
                        ["_StopReasonID"] = 0
                    };
                    JobActivities.Add(activity);
                    return new JObject { ["caid"] = activity["caid"], ["ctid"] = activity["ctid"] };

                case "End":
                    if (running == null || request.Long("caid") != 0 && running.Long("caid") != request.Long("caid"))
                        throw ApiError.Rule($"Operation {operation.Str("id")} is not started by {employee.Str("fn")}.");
                    var stopReasonID = request.Long("srid");
                    if (stopReasonID != 0 && !StopReasons.Any(r => r.Long("rid") == stopReasonID))
                        throw ApiError.Rule($"Stop reason {stopReasonID} was not found.");
                    var start = running.Date("_Start").Value;
                    running["_End"] = at < start ? start : at;
                    running["_StopReasonID"] = stopReasonID;
                    return new JObject { ["caid"] = running["caid"], ["ctid"] = running["ctid"] };

                default:
                    throw ApiError.BadRequest($"Unknown activity type '{request.Str("at")}'.");
            }
        }

        private IEnumerable<JObject> RatesOf(long roleID) => CostRates.Where(r => r.Longs("_RoleIDs").Contains(roleID));

        private static bool AssignedTo(JObject operation, long userID) => operation.Longs("_UserIDs").Contains(userID);

        private JObject Running(JObject operation, long userID) =>
            JobActivities.FirstOrDefault(a => a.Long("_OperationID") == operation.Long("opid") && a.Long("_UserID") == userID && a.Date("_End") == null);

        private JObject FindJobOperation(string barcode)
        {
            if (string.IsNullOrWhiteSpace(barcode))
                return null;
            barcode = barcode.Trim();
            return JobOperations.FirstOrDefault(o => long.TryParse(barcode, out var id) && o.Long("opid") == id)
                   ?? JobOperations.FirstOrDefault(o => string.Equals(o.Str("id"), barcode, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A copy of the operation with the user's activity on it: whether it is running ("ia"),
        /// the running activity and transaction with its start and cost rate (else the rate the
        /// user last booked it at), and the time booked to it by everyone ("at").
        /// </summary>
        private JObject WithActivity(JObject operation, long userID)
        {
            var copy = (JObject)operation.DeepClone();
            var running = Running(operation, userID);
            var last = JobActivities.LastOrDefault(a => a.Long("_OperationID") == operation.Long("opid") && a.Long("_UserID") == userID);
            var booked = JobActivities.Where(a => a.Long("_OperationID") == operation.Long("opid") && a.Date("_End") != null)
                .Aggregate(TimeSpan.Zero, (sum, a) => sum + (a.Date("_End").Value - a.Date("_Start").Value));
            copy["ia"] = running != null;
            copy["caid"] = running?.Long("caid") ?? 0;
            copy["ctid"] = running?.Long("ctid") ?? 0;
            copy["r"] = last?.Long("_RateID") ?? 0;
            if (running != null)
                copy["stime"] = running["_Start"];
            copy["at"] = new TimeSpan(booked.Days, booked.Hours, booked.Minutes, booked.Seconds).ToString();
            return copy;
        }
    }
}
