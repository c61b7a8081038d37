using System.Collections.Generic;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects.Workflow
{
    /// <summary>
    /// An equipment report workflow: a tree of content, questions and question grids, chosen for
    /// a piece of equipment by product group, stock item, customer, warranty, case type and
    /// service type (0 matches any).
    /// </summary>
    public class WorkflowDefinition
    {
        [PrimaryKey]
        public long WorkflowID { get; set; }

        public string Name { get; set; }

        public bool Deleted { get; set; }

        public long ProductGroupID { get; set; }

        public long StockItemID { get; set; }

        public long CustomerID { get; set; }

        public WarrantyStatus WarrantyStatus { get; set; }

        public long CaseTypeID { get; set; }

        public long ServiceTypeID { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<WorkflowItem> WorkflowItems { get; set; }
    }

    /// <summary>
    /// One node of a workflow. An item with a condition is shown only while the answer to the
    /// condition item passes ConditionOperator against StaticCompareValue.
    /// </summary>
    public class WorkflowItem
    {
        public enum ItemTypes
        {
            Content = 0,
            Question = 1,
            Grid = 2
        }

        public enum ConditionOperators
        {
            Exists = 0,
            DoesNotExist = 1,
            MoreThanStaticValue = 2,
            MoreThanOrEqualsStatisValue = 3,
            LessThanStaticValue = 4,
            LessThanOrEqualsStatisValue = 5,
            UpperRangeWarning = 6,
            LowerRangeWarning = 7,
            AnyRangeWarning = 8
        }

        [PrimaryKey]
        public long WorkflowItemID { get; set; }

        [ForeignKey(typeof(WorkflowDefinition))]
        public long WorkflowID { get; set; }

        public long? ParentItemID { get; set; }

        public ItemTypes ItemType { get; set; }

        public string GroupText { get; set; }

        /// <summary>
        /// Depth in the tree, 0 for the top level.
        /// </summary>
        public int Level { get; set; }

        public long Order { get; set; }

        [ForeignKey(typeof(EquipmentQuestion))]
        public long? QuestionID { get; set; }

        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public EquipmentQuestion Question { get; set; }

        public long? ConditionItemID { get; set; }

        public ConditionOperators ConditionOperator { get; set; }

        public string StaticCompareValue { get; set; }

        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<WorkflowGridItem> WorkflowGridItems { get; set; }
    }

    /// <summary>
    /// A cell of a question grid.
    /// </summary>
    public class WorkflowGridItem
    {
        [PrimaryKey]
        public long WorkflowGridItemID { get; set; }

        [ForeignKey(typeof(WorkflowItem))]
        public long WorkflowItemID { get; set; }

        [ManyToOne(ReadOnly = true)]
        public WorkflowItem WorkflowItem { get; set; }

        public int Row { get; set; }

        public int Column { get; set; }

        public string Label { get; set; }

        [ForeignKey(typeof(EquipmentQuestion))]
        public long? QuestionID { get; set; }

        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        public EquipmentQuestion Question { get; set; }
    }

    /// <summary>
    /// The engineer's data package downloaded at login.
    /// </summary>
    public class SyncData
    {
        public int? APIVersion { get; set; }
        public string UpdateURL { get; set; }
        public List<CaseModel> Cases { get; set; } = new List<CaseModel>();
        public List<WorkAppointment> WorkAppointments { get; set; } = new List<WorkAppointment>();
        public List<TravelAppointment> TravelAppointments { get; set; } = new List<TravelAppointment>();
        public List<Infrastructure.NonCaseAppointment> NonCaseAppointments { get; set; } = new List<Infrastructure.NonCaseAppointment>();
        public List<CaseEquipment> CaseEquipment { get; set; } = new List<CaseEquipment>();
        public List<Case.CaseAnalysisCodeMapping> CaseAnalysisCodes { get; set; } = new List<Case.CaseAnalysisCodeMapping>();
        public List<Equipment.EquipmentAnalysisCodeMapping> EquipmentAnalysisCodes { get; set; } = new List<Equipment.EquipmentAnalysisCodeMapping>();
        public List<Infrastructure.CaseSubStatus> CaseSubStatuses { get; set; } = new List<Infrastructure.CaseSubStatus>();
    }
}
