/*
 * Works out, for one appointment, whether the equipment on its case still has report questions to
 * answer, and builds unsaved equipment reports from either a matched workflow or a filtered
 * question list. HasUnansweredEquipmentQuestions wraps each case equipment record through
 * GetAppointmentEquipments and, when no report exists yet, picks workflows through
 * GetEquipmentWorkflows. It then builds an in-memory report with CreateWorkflowEquipmentReport or
 * CreateNonWorkflowEquipmentReport only to inspect its starting answers. Every method is static
 * and reads through one shared repository resolved from the Autofac container, and two of them
 * also read app settings from SMAppContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Equipment;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Workflow;

namespace Obbezo.Xam.SM.Models.Coordinators
{
    public class EquipmentCoordinator
    {
        /// <summary>
        /// Shared by every static method of the class and assigned once by the static constructor.
        /// </summary>
        static ILocalRepository LocalRepo { get; set; }

        /// <summary>
        /// Runs before the first use of any member, so AppContainer.Container must already be built
        /// by then; if Resolve throws, the type stays unusable for the rest of the process.
        /// </summary>
        static EquipmentCoordinator()
        {
            LocalRepo = AppContainer.Container.Resolve<ILocalRepository>();
        }

        /// <summary>
        /// Returns a tuple: item1 if workflow reports must be chosen, item2 if required question answers remain, and item3 if any question answers remain
        /// </summary>
        public static (bool, bool, bool) HasUnansweredEquipmentQuestions(WorkAppointment workApp, bool CheckEquipmentQuestions = true)
        {
            // Each flag starts false and is only ever set to true, so one equipment record with
            // missing answers is enough to raise it for the whole appointment.
            bool unansweredEquipQs = false;
            bool unansweredEquipRQs = false;
            bool workflowRQs = false;
            // Nothing is checked when the setting or the caller turns equipment checks off.
            if (!CheckEquipmentQuestions || !SMAppContext.Instance.GetSettingValue<bool>(AppSettings.CheckEquipment))
                return (workflowRQs, unansweredEquipRQs, unansweredEquipQs);
            // Wraps every equipment record on the appointment's case, then keeps those whose
            // AppointmentID matches this appointment's ObbezoAppointmentID.
            var equips = GetAppointmentEquipments(workApp)
                .Where(c => c.AppointmentID == workApp.ObbezoAppointmentID)
                .ToList();
            foreach (var appEquip in equips)
            {
                // Only records flagged HasNoReport are inspected; all others add nothing to the
                // result.
                if (appEquip.HasNoReport)
                {
                    EquipmentQuestionResponse resp = appEquip.GetReportForThisAppointment();
                    bool skipReport = false;
                    // With no report yet, one is built in memory and not saved here, so its
                    // answers are just the question defaults.
                    if (resp == null)
                    {
                        // useWorkflows comes from the UseEquipmentWorkflows setting; when it is
                        // off, the question list filtered for this equipment is used instead of a
                        // workflow.
                        var ws = GetEquipmentWorkflows(appEquip.Equipment, workApp.ObbezoAppointmentID, out bool useWorkflows);
                        if (useWorkflows == false)
                        {
                            //create new EQ report
                            resp = EquipmentCoordinator.CreateNonWorkflowEquipmentReport(appEquip);
                        }
                        else
                        {
                            //create new WF Report
                            if (ws.Count() == 1)
                            {
                                // Exactly one matching workflow is used directly to build the
                                // report.
                                resp = EquipmentCoordinator.CreateWorkflowEquipmentReport(appEquip, ws.First());
                            }
                            else if (ws.Count() > 1)
                            {
                                // Several matching workflows mean a report type must be chosen
                                // first, so item1 is raised and answer checks for this equipment
                                // are skipped; with none at all the equipment is skipped without
                                // raising anything. For example, two matching workflows and no
                                // other open questions give (true, false, false).
                                workflowRQs = true;
                                skipReport = true;
                            }
                            else
                                skipReport = true;
                        }
                    }
                    if (skipReport == false)
                    {
                        foreach (var QID in resp.QuestionsIDsAndAnswers)
                        {
                            // A null or empty answer counts as unanswered; a required one raises
                            // both item2 and item3, an optional one only item3. For example, a
                            // fresh report whose one required question has no DefaultAnswer gives
                            // (false, true, true).
                            if (QID.Answer == null || QID.Answer == string.Empty)
                            {
                                if (QID.EquipmentQuestion.Required)
                                    unansweredEquipQs = unansweredEquipRQs = true;
                                else
                                    unansweredEquipQs = true;
                            }
                        }
                    }

                }
            }
            return (workflowRQs, unansweredEquipRQs, unansweredEquipQs);
        }


        /// <summary>
        /// Creates a new report with Questions from the Workflow for an equipment record, but does not save it.
        /// </summary>
        public static EquipmentQuestionResponse CreateWorkflowEquipmentReport(AppointmentEquipment AppEquip, WorkflowDefinition Workflow)
        {
            // Copies the identifiers from the appointment equipment and stamps the workflow ID,
            // which ties the report to the workflow it was built from.
            var Report = new EquipmentQuestionResponse()
            {
                EquipmentID = AppEquip.Equipment.ObbezoEquipmentID,
                ObbezoAppointmentID = AppEquip.AppointmentID,
                ObbezoEquipmentCase = AppEquip.Equipment,
                ObbezoEquipmentCaseID = AppEquip.Equipment.EquipmentCaseID,
                QuestionsIDsAndAnswers = new List<QIDandA>(),
                WorkflowID = Workflow.WorkflowID,
                SiSMCaseID = AppEquip.SiSMCaseID
            };

            // Runs on the workflow before its WorkflowItems and their grid items are read below.
            LocalRepo.PopulateChildren(Workflow);

            // Questions inside grid items come first, each answer keeping both its grid item ID
            // and its parent item ID. QuestionID > 0 is false for a null ID, so .Value is only
            // read where an ID exists, and each answer starts as the question's DefaultAnswer.
            var gridQs = new List<QIDandA>(Workflow.WorkflowItems.SelectMany(c => c.WorkflowGridItems)
                                                            .Where(c => c.QuestionID > 0)
                                                            .Select(c => new QIDandA()
                                                            {
                                                                EquipmentQuestionResponse = Report,
                                                                QuestionID = c.QuestionID.Value,
                                                                EquipmentQuestion = c.Question,
                                                                Answer = c.Question.DefaultAnswer,
                                                                WorkflowGridItemID = c.WorkflowGridItemID,
                                                                WorkflowItemID = c.WorkflowItemID
                                                            }));

            // Questions attached directly to workflow items follow and carry no grid item ID.
            var listQs = Workflow.WorkflowItems.Where(c => c.QuestionID > 0)
                                                    .Select(c => new QIDandA()
                                                    {
                                                        EquipmentQuestionResponse = Report,
                                                        QuestionID = c.QuestionID.Value,
                                                        EquipmentQuestion = c.Question,
                                                        Answer = c.Question.DefaultAnswer,
                                                        WorkflowItemID = c.WorkflowItemID
                                                    });
            // The report lists all grid questions first, then all item-level questions; for
            // example, two grid questions and one item question give three answers in that order.
            gridQs.AddRange(listQs);
            foreach (var QID in gridQs)
                Report.QuestionsIDsAndAnswers.Add(QID);

            return Report;
        }

        /// <summary>
        /// Creates a new, non-workflow report that has default/empty answers, but does not save it.
        /// </summary>
        public static EquipmentQuestionResponse CreateNonWorkflowEquipmentReport(AppointmentEquipment AppEquip)
        {
            // Unlike the workflow report, no WorkflowID is set here.
            var Report = new EquipmentQuestionResponse()
            {
                EquipmentID = AppEquip.Equipment.ObbezoEquipmentID,
                ObbezoAppointmentID = AppEquip.AppointmentID,
                QuestionsIDsAndAnswers = new List<QIDandA>(),
                ObbezoEquipmentCase = AppEquip.Equipment,
                ObbezoEquipmentCaseID = AppEquip.Equipment.EquipmentCaseID,
                SiSMCaseID = AppEquip.SiSMCaseID
            };

            // Questions arrive already filtered for this equipment and sorted by Order, which
            // becomes the order of the answers.
            var questions = GetEquipmentQuestions(AppEquip);
            foreach (var QID in questions)
            {
                // Each answer points back to its report and starts as the question's
                // DefaultAnswer.
                Report.QuestionsIDsAndAnswers.Add(new QIDandA()
                {
                    EquipmentQuestionResponse = Report,
                    QuestionID = QID.EquipmentQuestionID,
                    EquipmentQuestion = QID,
                    Answer = QID.DefaultAnswer,
                });
            }

            return Report;
        }

        /// <summary>
        /// Get the appropriate Equipment Question Report workflow(s) for an hardware on a case.
        /// </summary>
        public static IEnumerable<WorkflowDefinition> GetEquipmentWorkflows(
                                                        CaseEquipment CaseEquipment,
                                                        long AppointmentID,
                                                        out bool useWorkflows)
        {
            // Returned only when there is no active report and workflow matching is off.
            var workflows = new List<WorkflowDefinition>();
            // When no report exists and this setting is on, non-deleted workflows are matched on
            // product group, stock item, customer, case type and service type, where a zero ID on
            // the workflow acts as a wildcard, and on warranty via Either, InWarranty or
            // OutOfWarranty. For example, a workflow with ProductGroupID 0 and StockItemID 42
            // matches any equipment whose ItemID is 42.
            useWorkflows = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.UseEquipmentWorkflows);

            //get the report on this equipment for this appointment 
            var report = CaseEquipment.GetActiveReport(AppointmentID);
            // An existing active report for this appointment takes priority over the setting: a
            // WorkflowID above zero yields that one workflow, while zero yields an empty list;
            // useWorkflows is still set on this path.
            if (report != null)
            {
                //if the case already has a report, then are done here, as that is the Eval that has to be used.  Still need to check q's incase it wasn't finished.
                return (report.WorkflowID > 0) ?
                    LocalRepo.QueryList<WorkflowDefinition>(c => c.WorkflowID == report.WorkflowID, false)
                    : new List<WorkflowDefinition>();
            }
            else if (useWorkflows) //if the setting is for reports match to new workflows
            {
                //find all workflows valid for this hardware item by matching properties
                return LocalRepo.QueryList<WorkflowDefinition>(c => !c.Deleted &&
                                                (c.ProductGroupID == 0 || c.ProductGroupID == CaseEquipment.ProductGroup) &&
                                                (c.StockItemID == 0 || c.StockItemID == CaseEquipment.ItemID) &&
                                                (c.CustomerID == 0 || c.CustomerID == CaseEquipment.CustomerID) &&
                                                (c.WarrantyStatus == WarrantyStatus.Either ||
                                                (c.WarrantyStatus == WarrantyStatus.InWarranty && CaseEquipment.InWarranty) ||
                                                (c.WarrantyStatus == WarrantyStatus.OutOfWarranty && !CaseEquipment.InWarranty)) &&
                                                (c.CaseTypeID == 0 || c.CaseTypeID == CaseEquipment.CaseTypeID) &&
                                                (c.ServiceTypeID == 0 || c.ServiceTypeID == CaseEquipment.ServiceTypeID),
                                                false
                                                );
            }
            else
            {
                return workflows;
            }
        }


        /// <summary>
        /// Get an appointment-specific list of AppointmentEquipment classes from Equipment classes for a Case.
        /// </summary>
        public static IEnumerable<AppointmentEquipment> GetAppointmentEquipments(CaseAppointment appointment)
        {
            // Repository results are materialized with ToList before projecting, but the Select
            // stays deferred, so each enumeration of the returned sequence creates fresh
            // AppointmentEquipment wrappers carrying the appointment's IDs and case number.
            return LocalRepo.QueryList<CaseEquipment>(c => c.CaseID == appointment.SiSMCaseID, true)
                            .ToList()
                            .Select(equip => new AppointmentEquipment()
                            {
                                AppointmentID = appointment.ObbezoAppointmentID,
                                CaseNumber = appointment.CaseNumber,
                                SiSMCaseID = appointment.SiSMCaseID,
                                Equipment = equip
                            });
        }

        /// <summary>
        /// Get the list of Questions that should show up on an Equipment Report
        /// </summary>
        public static IEnumerable<EquipmentQuestion> GetEquipmentQuestions(AppointmentEquipment AppEquip)
        {
            // A missing service type or interval list becomes an empty list, in which case only
            // questions with ServiceIntervalTypeID 0 pass the interval test.
            var intervals = AppEquip.Equipment.ServiceType?.ServiceTypeIntervalIDs?.ToList() ?? new List<long>();
            // Matching mirrors the workflow filter, with zero IDs as wildcards and warranty by
            // status, but it drops Removed questions, tests the service interval instead of the
            // service type, and orders results by Order.
            return LocalRepo.QueryList<EquipmentQuestion>(c => c.Removed == false &&
                                        (c.ProductGroupID == 0 || c.ProductGroupID == AppEquip.Equipment.ProductGroup) &&
                                        (c.StockItemID == 0 || c.StockItemID == AppEquip.Equipment.ItemID) &&
                                        (c.CustomerID == 0 || c.CustomerID == AppEquip.Equipment.CustomerID) &&
                                        (c.WarrantyStatus == WarrantyStatus.Either ||
                                        (c.WarrantyStatus == WarrantyStatus.InWarranty && AppEquip.Equipment.InWarranty) ||
                                        (c.WarrantyStatus == WarrantyStatus.OutOfWarranty && !AppEquip.Equipment.InWarranty)) &&
                                        (c.CaseTypeID == 0 || c.CaseTypeID == AppEquip.Equipment.CaseTypeID) &&
                                        (c.ServiceIntervalTypeID == 0 || (intervals.Contains(c.ServiceIntervalTypeID))),
                                        true
                                        ).OrderBy(c => c.Order);
        }
    }
}
