// Stands in for the back office Web API's shop-floor operation, works order and non-conformance
// (TCM) controllers and the data behind them: works orders and their operations, the machines of
// the machine resources, the activities (who runs which operation since when, alone or in a
// multi-start group, and the quantity and stop reason that ended them), the inspection questions
// with the answers given, operation comments and notes, and the non-conformance types, TCM users,
// attribute lists and the tasks raised. Read from the company's "WorksOrders", "Operations",
// "Machines", "Activities", "InspectionQuestions", "NCTypes", "TCMUsers" and "NCAttributeLists"
// seed entries; every change is kept in memory. Server-only fields: an operation's
// "_MachineResourceID" (its machines are those with that "mrid"), "_UserIDs" (the employees it is
// given to: their work-to lists) and "_Barcode" (else its barcode is its ID); an activity's "_UserID",
// "_OperationID", "_Group" (multi-start group, 0 alone), "_End", "_Quantity", "_StopReasonID"; an
// inspection question's "_ForeignID", "_ForeignType" and "_Stage" ("Start" or "Completion").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;
using static WebApi.SfdcRoutes;

namespace WebApi
{
    public static class SfdcOperationEndpoints
    {
        public static void Map(IEndpointRouteBuilder app)
        {
            var operations = app.MapGroup("/api/SFDCOperations");
            Get(operations, "/GetUserActivity", c => c.Data.GetUserActivity(c.Call.Query("userID")));
            Get(operations, "/GetActiveCount", c => c.Data.OpenActivitiesOf(c.Call.Query("userID")).Count());
            Get(operations, "/GetOperationActivity", c =>
                c.Data.GetOperationActivity(c.Call.QueryLong("worksOrderID"), c.Call.QueryLong("operationID"), c.Call.Query("userID")));
            Get(operations, "/GetOperationByBarcode", c =>
                c.Data.FindOperation(c.Call.Query("barcode")) is JObject op ? c.Data.OperationDetails(op) : new JObject());
            Get(operations, "/GetOperationDetails", c =>
                c.Data.OperationDetails(c.Data.FindOperation(c.Call.Query("barcode")) ?? throw ApiError.NotFound($"No operation has the barcode '{c.Call.Query("barcode")}'.")));
            Get(operations, "/GetMachines", c => c.Call.QueryLong("operationID") == 0
                ? c.Data.GetMachines(0) : c.Data.MachinesOf(c.Data.OperationOr404(c.Call.QueryLong("operationID"))));
            Post(operations, "/PostOperationActivity", c => c.Data.PostActivities(new List<JObject> { c.Call.BodyObject }, false, false));
            Post(operations, "/PostOperationsListActivity", c => c.Data.PostActivities(BodyList(c), false, false));
            Post(operations, "/PostMultipleOperationsActivity", c =>
                c.Data.PostActivities(BodyList(c), true, string.Equals(c.Call.Query("fullyComplete"), "true", StringComparison.OrdinalIgnoreCase)));
            Post(operations, "/UpdateOperationComment", c => c.Data.UpdateComment(c.Call.QueryLong("operationID"), c.Call.Body));
            Post(operations, "/PostOperationNote", c => c.Data.AddNote(c.Call.BodyObject));

            var worksOrders = app.MapGroup("/api/SFDCWorksOrders");
            Get(worksOrders, "/GetWorkOrder", c =>
                c.Data.WorksOrders.FirstOrDefault(w => w.Long("woid") == c.Call.QueryLong("worksOrderID")) is JObject wo ? c.Data.WorksOrderOut(wo) : new JObject());
            Get(worksOrders, "/GetWorksOrderDetails", c => c.Data.GetWorksOrderDetails(c.Call.QueryLong("worksOrderID")));
            Get(worksOrders, "/GetWorksOrderOperations", c =>
                c.Data.GetWorksOrderOperations(c.Call.QueryLong("worksOrderID"), c.Call.Query("lineTypeFilter"), c.Call.QueryLong("userIDFilter")));
            Get(worksOrders, "/GetInspectionQuestions", c =>
                c.Data.GetInspectionQuestions(c.Call.QueryLong("foreignID"), c.Call.Query("foreignType"), bool.TryParse(c.Call.Query("isStartInspection"), out var start) && start));
            Post(worksOrders, "/PostInspectionQuestions", c => c.Data.PostInspectionAnswers(BodyList(c)));

            var tcm = app.MapGroup("/api/SFDCTCM");
            Get(tcm, "/GetNCTypes", c => c.Data.NCTypes ?? new JObject());
            Get(tcm, "/GetNCTaskData", c => c.Data.GetNCTaskData());
            Post(tcm, "/PostNC", c => c.Data.PostNC(c.Call.BodyObject));
        }

        private static List<JObject> BodyList(SfdcCall c) =>
            (c.Call.Body as JArray ?? throw ApiError.BadRequest("A JSON array body is required.")).OfType<JObject>().ToList();

    }

    public sealed partial class SfdcCompanyData
    {
        public List<JObject> WorksOrders { get; private set; }
        public List<JObject> Operations { get; private set; }
        public List<JObject> Machines { get; private set; }
        public List<JObject> Activities { get; private set; }
        public List<JObject> InspectionQuestions { get; private set; }
        public List<JObject> InspectionAnswers { get; } = new List<JObject>();

        /// <summary>The list of non-conformance types (NCAttributeList), or null when TCM has none.</summary>
        public JObject NCTypes { get; private set; }
        public List<JObject> TCMUsers { get; private set; }
        public List<JObject> NCAttributeLists { get; private set; }
        public List<JObject> NCTasks { get; } = new List<JObject>();

        /// <summary>The answer of a write the app only checks the status of.</summary>
        private static JObject Ok => new JObject { ["result"] = "OK" };

        partial void LoadOperations(JObject data)
        {
            List<JObject> Records(string key) => (data[key] as JArray ?? new JArray()).OfType<JObject>().ToList();

            WorksOrders = Records("WorksOrders");
            Operations = Records("Operations");
            Machines = Records("Machines");
            Activities = Records("Activities");
            InspectionQuestions = Records("InspectionQuestions");
            NCTypes = data["NCTypes"] as JObject;
            TCMUsers = Records("TCMUsers");
            NCAttributeLists = Records("NCAttributeLists");
        }

        #region Lookups

        private JObject EmployeeOr422(string userID) =>
            Employees.FirstOrDefault(e => e.Str("id") == userID) ?? throw ApiError.Rule($"User {userID} is not known.");

        public JObject OperationOr404(long id) =>
            Operations.FirstOrDefault(o => o.Long("opid") == id) ?? throw ApiError.NotFound($"Operation {id} was not found.");

        private IEnumerable<JObject> OperationsOf(long worksOrderID) =>
            Operations.Where(o => o.Long("woid") == worksOrderID).OrderBy(o => o.Long("sn"));

        private string Barcode(JObject op) => op.Str("_Barcode") ?? op.Long("opid").ToString();

        /// <summary>The operation whose barcode (or ID) is given, or null.</summary>
        public JObject FindOperation(string barcode)
        {
            barcode = barcode?.Trim();
            return string.IsNullOrEmpty(barcode) ? null : Operations.FirstOrDefault(o => string.Equals(Barcode(o), barcode, StringComparison.OrdinalIgnoreCase))
                ?? Operations.FirstOrDefault(o => o.Long("opid").ToString() == barcode);
        }

        private string Label(JObject op) => $"{op.Str("id")} of {WorksOrders.FirstOrDefault(w => w.Long("woid") == op.Long("woid"))?.Str("wono")}";

        private static bool IsMachineOperation(JObject op) => (op.Str("ot") ?? "").Contains("Machine Resource");

        private static bool IsComplete(JObject op) => op.Bool("cmp") || op.Dec("tq") > 0 && op.Dec("qc") >= op.Dec("tq");

        private static TimeSpan Time(JObject o, string key) =>
            TimeSpan.TryParse(o.Str(key), CultureInfo.InvariantCulture, out var t) ? t : TimeSpan.Zero;

        private static string Number(decimal n) => n.ToString("0.##", CultureInfo.InvariantCulture);

        /// <summary>A part of a whole in percent, to two places; 0 of nothing.</summary>
        private static double Percent(double done, double total) => total > 0 ? Math.Round(done / total * 100, 2) : 0;

        private IEnumerable<JObject> OpenActivities => Activities.Where(a => a.Date("_End") == null);

        public IEnumerable<JObject> OpenActivitiesOf(string userID) => OpenActivities.Where(a => a.Str("_UserID") == userID);

        /// <summary>The machines of the operation's machine resource; none for a labour operation.</summary>
        public JArray MachinesOf(JObject op) =>
            new JArray(Machines.Where(m => IsMachineOperation(op) && m.Long("mrid") == op.Long("_MachineResourceID")).OrderBy(m => m.Long("mid")));

        #endregion

        #region Records as the app reads them

        /// <summary>The operation with its works order's number and name and its progress.</summary>
        private JObject OperationOut(JObject op)
        {
            var wo = WorksOrders.FirstOrDefault(w => w.Long("woid") == op.Long("woid"));
            var result = (JObject)op.DeepClone();
            decimal total = op.Dec("tq"), done = op.Dec("qc");
            TimeSpan estimated = Time(op, "et"), actual = Time(op, "at");
            result["won"] = wo?.Str("wono");
            result["woname"] = wo?.Str("won");
            result["cmp"] = IsComplete(op);
            result["woocc"] = $"{Number(done)}/{Number(total)}";
            result["woocp"] = Percent((double)done, (double)total);
            result["pc"] = result["woocp"];
            result["wohcc"] = $"{Number((decimal)actual.TotalHours)}/{Number((decimal)estimated.TotalHours)} hrs";
            result["wohcp"] = Percent(actual.TotalHours, estimated.TotalHours);
            if (result["on"] == null)
                result["on"] = new JArray();
            return result;
        }

        /// <summary>
        /// The works order with its progress: operations completed, hours booked against estimated,
        /// and the quantity its last operation has completed.
        /// </summary>
        public JObject WorksOrderOut(JObject wo)
        {
            var ops = OperationsOf(wo.Long("woid")).ToList();
            var result = (JObject)wo.DeepClone();
            var completed = ops.Count(IsComplete);
            TimeSpan estimated = TimeSpan.Zero, actual = TimeSpan.Zero;
            foreach (var op in ops)
            {
                estimated += Time(op, "et");
                actual += Time(op, "at");
            }
            result["wotoc"] = ops.Count;
            result["wococ"] = completed;
            result["woocc"] = $"{completed}/{ops.Count}";
            result["woocp"] = Percent(completed, ops.Count);
            result["woqc"] = ops.Count == 0 ? 0 : ops[ops.Count - 1].Dec("qc");
            result["woeh"] = estimated.ToString("c");
            result["woah"] = actual.ToString("c");
            result["wohcc"] = $"{Number((decimal)actual.TotalHours)}/{Number((decimal)estimated.TotalHours)} hrs";
            result["wohcp"] = Percent(actual.TotalHours, estimated.TotalHours);
            return result;
        }

        /// <summary>The operation, its works order and all the works order's operations in sequence.</summary>
        public JObject OperationDetails(JObject op) => new JObject
        {
            ["op"] = OperationOut(op),
            ["wo"] = WorksOrderOut(Production.WorksOrder(op.Long("woid"))),
            ["opl"] = new JArray(OperationsOf(op.Long("woid")).Select(OperationOut))
        };

        public JObject GetWorksOrderDetails(long worksOrderID) => new JObject
        {
            ["wo"] = WorksOrderOut(Production.WorksOrder(worksOrderID)),
            ["op"] = new JArray(OperationsOf(worksOrderID).Select(OperationOut)),
            ["mat"] = new JArray(Production.Materials.Where(m => m.Long("woid") == worksOrderID).Select(Production.MaterialWire))
        };

        /// <summary>
        /// The works orders not yet complete, earliest due first, from the position given on
        /// (0 and 1 both start at the first).
        /// </summary>
        public JArray GetCurrentWorkOrders(int indexNo) =>
            new JArray(WorksOrders.Where(w => !SfdcProduction.IsComplete(w)).OrderBy(w => w.Date("wodd")).Skip(Math.Max(indexNo - 1, 0)).Select(WorksOrderOut));

        /// <summary>The works order whose number is the text searched for (any case); an empty object (woid 0) when none is.</summary>
        public JObject FindWorksOrder(string search)
        {
            var text = (search ?? "").Trim();
            var worksOrder = WorksOrders.FirstOrDefault(w => string.Equals(w.Str("wono"), text, StringComparison.OrdinalIgnoreCase));
            return worksOrder == null ? new JObject() : WorksOrderOut(worksOrder);
        }

        /// <summary>The unfinished operations of works orders not yet complete on the user's work-to list, earliest due first.</summary>
        public JArray FindUserOperations(long userID) =>
            new JArray(Operations.Where(o => !IsComplete(o) && o.Array("_UserIDs").Any(u => (string)u == userID.ToString()))
                .Where(o => WorksOrders.Any(w => w.Long("woid") == o.Long("woid") && !SfdcProduction.IsComplete(w)))
                .OrderBy(o => o.Date("dd")).Select(OperationOut));

        /// <summary>
        /// The works order's operations of a type ("Machine", "Labour"; empty for all) and, when a
        /// user's employee number is given, only those given to that employee.
        /// </summary>
        public JArray GetWorksOrderOperations(long worksOrderID, string lineTypeFilter, long userIDFilter)
        {
            Production.WorksOrder(worksOrderID);
            var ops = OperationsOf(worksOrderID);
            if (!string.IsNullOrEmpty(lineTypeFilter))
                ops = ops.Where(o => (o.Str("ot") ?? "").StartsWith(lineTypeFilter, StringComparison.OrdinalIgnoreCase));
            if (userIDFilter != 0)
            {
                var employee = Employees.FirstOrDefault(e => e.Str("en") == userIDFilter.ToString());
                ops = ops.Where(o => employee != null && o.Array("_UserIDs").Any(u => (string)u == employee.Str("id")));
            }
            return new JArray(ops.Select(OperationOut));
        }

        #endregion

        #region Activities

        /// <summary>The user's running activities, earliest first, each as its operation with its works order.</summary>
        public JArray GetUserActivity(string userID)
        {
            EmployeeOr422(userID);
            return new JArray(OpenActivitiesOf(userID).OrderBy(a => a.Date("sd")).Select(activity =>
            {
                var op = OperationOut(OperationOr404(activity.Long("_OperationID")));
                var wo = WorksOrderOut(Production.WorksOrder(op.Long("woid")));
                var result = new JObject();
                foreach (var key in new[] { "wono", "won", "woid", "c", "so", "wodc", "wodd", "wotq", "wotoc", "wococ", "woeh", "woqc", "woah", "woocp", "wohcp", "woocc", "wohcc" })
                    result[key] = wo[key];
                result["wost"] = wo["st"];
                foreach (var key in new[] { "opid", "wolid", "id", "n", "st", "ref", "ot", "d", "opp", "tq", "qc", "pc", "opd", "dd", "sn", "cmp", "et", "at", "com" })
                    result[key] = op[key];
                result["ocp"] = op["woocp"];
                result["hcp"] = op["wohcp"];
                result["occ"] = op["woocc"];
                result["hcc"] = op["wohcc"];
                result["ims"] = activity.Long("_Group") > 0;
                result["b"] = Barcode(op);
                result["smid"] = activity["smid"];
                result["mr"] = activity["mr"];
                return result;
            }));
        }

        /// <summary>
        /// Whether the user runs the operation now: the activity and transaction, rework or not,
        /// since when (with the server's time, for the timer), the machine, and the other
        /// operations of its multi-start group with their own activities.
        /// </summary>
        public JObject GetOperationActivity(long worksOrderID, long operationID, string userID)
        {
            var op = OperationOr404(operationID);
            if (op.Long("woid") != worksOrderID)
                throw ApiError.NotFound($"Operation {operationID} is not on works order {worksOrderID}.");
            var result = new JObject { ["caid"] = 0, ["ctid"] = 0, ["ia"] = false, ["ir"] = false, ["cst"] = DateTime.Now };
            var activity = OpenActivitiesOf(userID).FirstOrDefault(a => a.Long("_OperationID") == operationID);
            if (activity == null)
                return result;

            result["caid"] = activity["caid"];
            result["ctid"] = activity["ctid"];
            result["ia"] = true;
            result["ir"] = activity.Bool("ir");
            result["sd"] = activity["sd"];
            result["mr"] = activity["mr"];
            var group = activity.Long("_Group");
            if (group > 0)
                result["msl"] = new JArray(OpenActivities.Where(a => a.Long("_Group") == group && a != activity).Select(a =>
                {
                    var other = OperationOut(OperationOr404(a.Long("_OperationID")));
                    other["caid"] = a["caid"];
                    other["ctid"] = a["ctid"];
                    return other;
                }));
            return result;
        }

        /// <summary>
        /// Starts ("New") or ends ("End") the activities of the operations requested, all or none:
        /// every request is checked before any is applied. Started as a group, they form one
        /// multi-start group. Ending books the quantity entered (with fullyComplete, what remains of
        /// each operation) and the stop reason, and adds the time run to the operation.
        /// </summary>
        public JObject PostActivities(IList<JObject> requests, bool asGroup, bool fullyComplete)
        {
            if (requests.Count == 0)
                throw ApiError.Rule("No operation was given.");
            var type = requests[0].Str("at");
            if (requests.Any(r => r.Str("at") != type))
                throw ApiError.Rule("The operations must all be started or all be ended.");
            var now = DateTime.Now;

            if (type == "New")
            {
                var starts = requests.Select(CheckStart).ToList();
                var twice = starts.GroupBy(s => s.Op).FirstOrDefault(g => g.Count() > 1);
                if (twice != null)
                    throw ApiError.Rule($"Operation {Label(twice.Key)} was given more than once.");
                var group = asGroup ? Activities.Select(a => a.Long("_Group")).DefaultIfEmpty(0).Max() + 1 : 0;
                foreach (var (user, op, rework, machineID, machineReference) in starts)
                {
                    Activities.Add(new JObject
                    {
                        ["caid"] = Activities.NextId("caid"),
                        ["ctid"] = Activities.NextId("ctid"),
                        ["_UserID"] = user.Str("id"),
                        ["_OperationID"] = op.Long("opid"),
                        ["_Group"] = group,
                        ["ir"] = rework,
                        ["sd"] = now,
                        ["_End"] = null,
                        ["smid"] = machineID,
                        ["mr"] = machineReference
                    });
                    if (IsMachineOperation(op) && (machineID > 0 || machineReference != null))
                    {
                        op["smid"] = machineID;
                        op["mr"] = machineReference;
                    }
                }
            }
            else if (type == "End")
            {
                var ends = requests.Select(r => CheckEnd(r, fullyComplete)).ToList();
                var twice = ends.GroupBy(e => e.Activity).FirstOrDefault(g => g.Count() > 1);
                if (twice != null)
                    throw ApiError.Rule($"The activity on operation {Label(twice.First().Op)} was given more than once.");
                foreach (var (activity, op, quantity, stopReasonID) in ends)
                {
                    activity["_End"] = now;
                    activity["_Quantity"] = quantity;
                    activity["_StopReasonID"] = stopReasonID;
                    op["qc"] = op.Dec("qc") + quantity;
                    op["at"] = (Time(op, "at") + TimeSpan.FromSeconds(Math.Round((now - activity.Date("sd").Value).TotalSeconds))).ToString("c");
                    if (fullyComplete)
                        op["cmp"] = true;
                }
            }
            else
                throw ApiError.Rule($"'{type}' is not an activity type (New or End).");
            return Ok;
        }

        private (JObject User, JObject Op, bool Rework, long MachineID, string MachineReference) CheckStart(JObject request)
        {
            var user = EmployeeOr422(request.Str("uid"));
            var op = OperationOr404(request.Long("opid"));
            if (op.Long("woid") != request.Long("woid"))
                throw ApiError.NotFound($"Operation {request.Long("opid")} is not on works order {request.Long("woid")}.");
            if (OpenActivitiesOf(user.Str("id")).Any(a => a.Long("_OperationID") == op.Long("opid")))
                throw ApiError.Rule($"{user.Str("fn")} has already started operation {Label(op)}.");
            var rework = request.Bool("r");
            if (!rework && IsComplete(op))
                throw ApiError.Rule($"Operation {Label(op)} is complete: only rework can be started on it.");

            long machineID = 0;
            string machineReference = null;
            if (IsMachineOperation(op))
            {
                var machines = MachinesOf(op).OfType<JObject>().ToList();
                machineID = request.Long("smid");
                machineReference = request.Str("mr");
                if (machineID > 0)
                {
                    var machine = machines.FirstOrDefault(m => m.Long("mid") == machineID)
                                  ?? throw ApiError.Rule($"Machine {machineReference ?? machineID.ToString()} does not run operation {Label(op)}.");
                    machineReference = machine.Str("r");
                    var busy = OpenActivities.FirstOrDefault(a => a.Long("smid") == machineID && a.Long("_OperationID") != op.Long("opid"));
                    if (busy != null)
                        throw ApiError.Rule($"Machine {machineReference} is running operation {Label(OperationOr404(busy.Long("_OperationID")))}.");
                }
                else if (!string.IsNullOrEmpty(machineReference) && !machines.Any(m => m.Str("mgr") == machineReference))
                    throw ApiError.Rule($"Machine group {machineReference} does not run operation {Label(op)}.");
            }
            return (user, op, rework, machineID, string.IsNullOrEmpty(machineReference) ? null : machineReference);
        }

        private (JObject Activity, JObject Op, decimal Quantity, long StopReasonID) CheckEnd(JObject request, bool fullyComplete)
        {
            var user = EmployeeOr422(request.Str("uid"));
            var op = OperationOr404(request.Long("opid"));
            var activityID = request.Long("caid");
            var activity = OpenActivitiesOf(user.Str("id")).FirstOrDefault(a => a.Long("_OperationID") == op.Long("opid") && (activityID == 0 || a.Long("caid") == activityID))
                           ?? throw ApiError.Rule($"{user.Str("fn")} has no activity running on operation {Label(op)}.");
            var quantity = fullyComplete ? Math.Max(0, op.Dec("tq") - op.Dec("qc")) : request.Dec("cqu");
            if (quantity < 0)
                throw ApiError.Rule($"The quantity completed on operation {Label(op)} can not be negative.");
            var stopReasonID = request.Long("srid");
            if (stopReasonID != 0 && !StopReasons.Any(s => s.Long("rid") == stopReasonID))
                throw ApiError.Rule($"Stop reason {stopReasonID} is not known.");
            return (activity, op, quantity, stopReasonID);
        }

        #endregion

        #region Comments and notes

        public JObject UpdateComment(long operationID, JToken body)
        {
            var op = OperationOr404(operationID);
            if (body == null || body.Type != JTokenType.String)
                throw ApiError.BadRequest("The comment is sent as a JSON string.");
            op["com"] = (string)body;
            return Ok;
        }

        /// <summary>Adds a note (a title and its text) to the operation's notes.</summary>
        public JObject AddNote(JObject note)
        {
            var op = OperationOr404(note.Long("OperationID"));
            if (string.IsNullOrWhiteSpace(note.Str("Title")))
                throw ApiError.Rule("An operation note needs a title.");
            if (string.IsNullOrWhiteSpace(note.Str("Note")))
                throw ApiError.Rule("An operation note needs some text.");
            var created = note.Date("CreatedDate");
            op.Array("on").Add(new JObject
            {
                ["Title"] = note.Str("Title").Trim(),
                ["Note"] = note.Str("Note"),
                ["CreatedBy"] = note.Str("CreatedBy"),
                ["CreatedDate"] = created == null || created == DateTime.MinValue ? DateTime.Now : created,
                ["OperationID"] = op.Long("opid")
            });
            return Ok;
        }

        #endregion

        #region Inspection questions

        private IEnumerable<JObject> QuestionsFor(long foreignID, string foreignType, string stage) =>
            InspectionQuestions.Where(q => q.Long("_ForeignID") == foreignID && string.Equals(q.Str("_ForeignType"), foreignType, StringComparison.OrdinalIgnoreCase)
                                           && (stage == null || q.Str("_Stage") == stage));

        /// <summary>The questions asked before an operation (or works order line) starts, or when it completes.</summary>
        public JArray GetInspectionQuestions(long foreignID, string foreignType, bool isStartInspection)
        {
            if (string.Equals(foreignType, "Operation", StringComparison.OrdinalIgnoreCase))
                OperationOr404(foreignID);
            return new JArray(QuestionsFor(foreignID, foreignType, isStartInspection ? "Start" : "Completion").OrderBy(q => q.Long("or")).Select(q =>
            {
                var question = (JObject)q.DeepClone();
                question["fid"] = foreignID;
                question["fty"] = foreignType;
                return question;
            }));
        }

        /// <summary>
        /// Keeps the answers once each is checked against its question: asked for that operation,
        /// answered when mandatory, a number inside the limits, a choice among those offered.
        /// </summary>
        public JObject PostInspectionAnswers(IList<JObject> answers)
        {
            var checkedAnswers = answers.Select(answer =>
            {
                var question = QuestionsFor(answer.Long("fid"), answer.Str("fty"), null).FirstOrDefault(q => q.Long("qid") == answer.Long("qid"))
                               ?? throw ApiError.Rule($"Question {answer.Long("qid")} is not asked for {answer.Str("fty")} {answer.Long("fid")}.");
                var order = question.Long("or");
                var type = question.Long("at");
                var text = answer.Str("ans");
                var given = type == 7 || type == 8 ? !string.IsNullOrEmpty(answer.Str("img")) : !string.IsNullOrWhiteSpace(text);
                if (!given)
                {
                    if (question.Bool("ma"))
                        throw ApiError.Rule($"Question {order} must be answered.");
                    return answer;
                }
                if (type == 1)
                {
                    if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
                        throw ApiError.Rule($"The answer to question {order} must be a number.");
                    if (question.Bool("usl") && (value < question.Dec("lol") || value > question.Dec("upl")))
                        throw ApiError.Rule($"The answer to question {order} must be between {question.Dec("lol"):0.####} and {question.Dec("upl"):0.####}.");
                }
                if (type == 4)
                {
                    var offered = (question["adl"] as JArray ?? new JArray()).Select(a => (string)a).ToList();
                    var chosen = question.Bool("sm") ? text.Split(',').Select(c => c.Trim()) : new[] { text };
                    var other = chosen.FirstOrDefault(c => !offered.Contains(c));
                    if (other != null)
                        throw ApiError.Rule($"'{other}' is not one of the answers to question {order}.");
                }
                if (type == 5 && text != "Yes" && text != "No")
                    throw ApiError.Rule($"The answer to question {order} must be Yes or No.");
                return answer;
            }).ToList();

            foreach (var answer in checkedAnswers)
            {
                var stored = (JObject)answer.DeepClone();
                stored["iid"] = InspectionAnswers.NextId("iid");
                stored["_Answered"] = DateTime.Now;
                InspectionAnswers.Add(stored);
            }
            return Ok;
        }

        #endregion

        #region Non-conformance (TCM)

        public JObject GetNCTaskData() => new JObject
        {
            ["tu"] = new JArray(TCMUsers),
            ["l"] = new JArray(NCAttributeLists),
            ["lv"] = new JArray(NCAttributeLists.SelectMany(l => l.Objects("atl")))
        };

        private static bool HasValue(JObject list, JToken value) =>
            value is JObject v && list.Objects("atl").Any(a => a.Long("id") == v.Long("id"));

        /// <summary>
        /// Raises a non-conformance task on an operation of a works order, assigned to a TCM user,
        /// with its type, details and attribute values; answers its reference.
        /// </summary>
        public JObject PostNC(JObject task)
        {
            var user = EmployeeOr422(task.Long("uid").ToString());
            var assigned = TCMUsers.FirstOrDefault(u => u.Long("id") == task.Long("auid"))
                           ?? throw ApiError.Rule($"TCM user {task.Long("auid")} is not known.");
            var wo = Production.WorksOrder(task.Long("woid"));
            var op = OperationOr404(task.Long("oid"));
            if (op.Long("woid") != wo.Long("woid"))
                throw ApiError.NotFound($"Operation {op.Long("opid")} is not on works order {wo.Long("woid")}.");
            if (NCTypes == null || !(task["nct"] is JObject type) || !HasValue(NCTypes, type["sv"]))
                throw ApiError.Rule("The type of the non-conformance is not one of the types offered.");
            if (string.IsNullOrWhiteSpace(task.Str("ncd")))
                throw ApiError.Rule("The non-conformance needs its details.");
            foreach (var list in task.Objects("atl").Where(l => l["sv"] is JObject))
            {
                var known = NCAttributeLists.FirstOrDefault(l => l.Long("id") == list.Long("id"))
                            ?? throw ApiError.Rule($"Attribute list {list.Long("id")} is not known.");
                if (!HasValue(known, list["sv"]))
                    throw ApiError.Rule($"'{((JObject)list["sv"]).Str("ln")}' is not a value of {known.Str("ln")}.");
            }

            var stored = (JObject)task.DeepClone();
            stored["tid"] = NCTasks.Select(t => t.Long("tid")).DefaultIfEmpty(1000).Max() + 1;
            stored["_UserName"] = user.Str("fn");
            stored["_AssignedTo"] = assigned.Str("n");
            NCTasks.Add(stored);
            return new JObject { ["result"] = "OK", ["tid"] = stored.Long("tid").ToString() };
        }

        #endregion
    }
}
