/*
 * Builds a tree of workflow items for a report and keeps each item's active flag in line with
 * conditions that depend on other items' answers. The constructor pairs each item and each grid
 * cell with its answer from the report by IDs, keys the items by WorkflowItemID in Order order,
 * links them into a parent-child tree, notes which answers other items depend on, subscribes to
 * every answer in the report and runs one visibility pass. When a watched answer's Answer changes,
 * visibility is recomputed over the whole tree and VisibilityChanged is raised. The two nested
 * classes wrap an answer and forward its properties and change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Workflow;
using Obbezo.Xam.SM.Models.Tools;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.Coordinators
{
	public class WorkflowCoordinator
	{
		/// <summary>
		/// Lookup used by TestCondition to find the item a condition points at; ToDictionary throws
		/// if two workflow items share a WorkflowItemID.
		/// </summary>
		private Dictionary<long, WorkflowTreeItem> KeyedWorkflowItems;
		/// <summary>
		/// Tree nodes are linked by WorkflowItemID and ParentItemID; UpdateQuestionVisibility walks
		/// them from here on every change of a watched answer.
		/// </summary>
		private IEnumerable<TreeItem<WorkflowTreeItem>> WorkflowHierarchy;

		/// <summary>
		/// The dictionary's values, the same instances held by the tree, so visibility changes show
		/// through here.
		/// </summary>
		public IEnumerable<WorkflowTreeItem> WorkflowItems { get; set; }

		/// <summary>
		/// Raised after the tree is updated, with the changed answer as sender.
		/// </summary>
		public event EventHandler VisibilityChanged;
		/// <summary>
		/// Answers of items that another item names as its condition; it holds null for such an
		/// item that has no answer.
		/// </summary>
		private List<QIDandA> ConditionedQuestions = new List<QIDandA>();

		public WorkflowCoordinator(WorkflowDefinition Workflow, EquipmentQuestionResponse Report)
		{
			// A left join: GetValueOrDefault turns null IDs into 0 on both sides, and
			// DefaultIfEmpty gives a cell with no matching answer a null AnswerObj. A cell matched
			// by two answers yields two entries. The query is deferred and runs inside the next
			// join.
			var gridItems = (from wfGridItem in (from c in Workflow.WorkflowItems
												 from c2 in c.WorkflowGridItems
												 select c2).AsEnumerable().Cast<WorkflowGridItem>()
							 join QAns in Report.QuestionsIDsAndAnswers.Cast<QIDandA>()
							 on new { wfGridItem.WorkflowGridItemID, ID = wfGridItem.QuestionID.GetValueOrDefault(), wfGridItem.WorkflowItemID } equals new { WorkflowGridItemID = QAns.WorkflowGridItemID.GetValueOrDefault(), ID = QAns.QuestionID, WorkflowItemID = QAns.WorkflowItemID.GetValueOrDefault() } into xAns
							 from Ans in xAns.DefaultIfEmpty()
							 select new WorkflowTreeGridItem
							 {
								 WorkflowItem = wfGridItem.WorkflowItem,
								 WorkflowGridItemID = wfGridItem.WorkflowGridItemID,
								 Row = wfGridItem.Row,
								 Column = wfGridItem.Column,
								 AnswerObj = Ans,
								 Label = wfGridItem.Label
							 });
			
			// An item's own answer is one whose WorkflowGridItemID is null or 0 (matched against
			// the literal 0); FirstOrDefault takes the first of several and gives null when there
			// is none. Grid cells are then grouped under their item by WorkflowItemID.
			KeyedWorkflowItems = (from c in (from wfItem in Workflow.WorkflowItems.Cast<WorkflowItem>()
											 join QAns in Report.QuestionsIDsAndAnswers.Cast<QIDandA>()
											 on new { ID = (long)0, wfItem.WorkflowItemID } equals new { ID = QAns.WorkflowGridItemID.GetValueOrDefault(), WorkflowItemID = QAns.WorkflowItemID.GetValueOrDefault() } into xAns
											 select new { wfItem, Ans = xAns.FirstOrDefault() })
								  join wfGridItem in gridItems on c.wfItem.WorkflowItemID equals wfGridItem.WorkflowItem.WorkflowItemID into wfGridItems
								  orderby c.wfItem.Order
								  select new WorkflowTreeItem
								  {
									  WorkflowItem = c.wfItem,
									  AnswerObj = c.Ans,
									  GridItems = wfGridItems.ToList(),
									  Order = c.wfItem.Order
								  }).ToDictionary(c => c.WorkflowItem.WorkflowItemID, d => d);

			WorkflowItems = KeyedWorkflowItems.Values;


			// A null ConditionItemID fails the lifted comparison and is skipped. Distinct stops an
			// answer from being added twice. IDs that name no known item are ignored.
			foreach (var i in (from c in WorkflowItems
							   where c.WorkflowItem.ConditionItemID > 0
							   select c.WorkflowItem.ConditionItemID.Value).Distinct())
			{
				if (KeyedWorkflowItems.ContainsKey(i))
					ConditionedQuestions.Add(KeyedWorkflowItems[i].AnswerObj);
			}

			WorkflowHierarchy = ControlTreeHelper.GenerateTree<WorkflowTreeItem, long?>(KeyedWorkflowItems.Values.Select(c => c), c => c.WorkflowItem.WorkflowItemID, d => d.WorkflowItem.ParentItemID, null);

			// Every answer in the report is subscribed, including ones matched to no item; the
			// handler filters by ConditionedQuestions.
			foreach (var item in Report.QuestionsIDsAndAnswers)
			{
				item.PropertyChanged += AnswerObj_PropertyChanged;
			}

			// Sets IsActive from the answers already present, so loaded reports start with the
			// right items hidden.
			UpdateQuestionVisibility(WorkflowHierarchy);

		}

		/// <summary>
		/// Reacts only to changes of Answer. A change to a watched answer re-evaluates every node,
		/// not only the dependent branch.
		/// </summary>
		void AnswerObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Answer")
			{
				QIDandA qAns = sender as QIDandA;
				if (ConditionedQuestions.Contains(qAns))
				{
					UpdateQuestionVisibility(WorkflowHierarchy);
					VisibilityChanged?.Invoke(qAns, new EventArgs());
				}
			}
		}

		/// <summary>
		/// showOrHide is three-way: false means an ancestor is hidden, so this node and all its
		/// descendants are made inactive without testing; null or true means each node is tested on
		/// its own. Example: a parent whose condition fails passes false, so a child with no
		/// condition is still hidden. A node without a condition is active and passes null down.
		/// </summary>
		private void UpdateQuestionVisibility(IEnumerable<TreeItem<WorkflowTreeItem>> nodes, bool? showOrHide = null)
		{
			foreach (var item in nodes)
			{
				if (showOrHide == false)
				{
					item.DataItem.IsActive = false;
					UpdateQuestionVisibility(item.Children, showOrHide: showOrHide);
					continue;
				}

				// A null or 0 ConditionItemID counts as unconditioned.
				if (item.DataItem.WorkflowItem.ConditionItemID > 0)
				{
					var testResult = TestCondition(item.DataItem.WorkflowItem);

					item.DataItem.IsActive = testResult;
					UpdateQuestionVisibility(item.Children, showOrHide: testResult);
				}
				else
				{
					item.DataItem.IsActive = true;
					UpdateQuestionVisibility(item.Children, showOrHide: null);
				}
			}
		}

		/// <summary>
		/// Returns true when the condition points at an unknown item. For a Number question the
		/// answer must parse as a decimal, else every operator returns false, DoesNotExist
		/// included; other question types support only Exists and DoesNotExist.
		/// </summary>
		private bool TestCondition(WorkflowItem dataItem)
		{
			if (KeyedWorkflowItems.ContainsKey(dataItem.ConditionItemID.Value))
			{
				var conditionItem = KeyedWorkflowItems[dataItem.ConditionItemID.Value];

				// Null when the condition item has no answer object or no answer yet.
				var val = conditionItem.AnswerObj?.Answer;

				if (conditionItem.WorkflowItem.Question.Type == QuestionType.Number)
				{
					decimal? intVal = null;

					decimal iTmp = 0;
					// decimal.TryParse uses the current culture's number format.
					if (decimal.TryParse(val, out iTmp))
						intVal = iTmp;
					else
						return false;
					decimal? crVal = null;

					decimal cTmp = 0;
					// When the compare value does not parse, crVal stays null and the four
					// static-value comparisons return false; the warning operators do not use it.
					if (decimal.TryParse(dataItem.StaticCompareValue, out cTmp))
						crVal = cTmp;

					switch (dataItem.ConditionOperator)
					{
						// Exists and DoesNotExist compare text case-insensitively, not numbers, so
						// "5.0" does not equal "5".
						case WorkflowItem.ConditionOperators.Exists:
							return dataItem.StaticCompareValue.Equals(val, StringComparison.OrdinalIgnoreCase);
						case WorkflowItem.ConditionOperators.DoesNotExist:
							return !dataItem.StaticCompareValue.Equals(val, StringComparison.OrdinalIgnoreCase);
						case WorkflowItem.ConditionOperators.MoreThanStaticValue:
							return intVal != null && crVal != null && intVal > crVal;
						case WorkflowItem.ConditionOperators.MoreThanOrEqualsStatisValue:
							return intVal != null && crVal != null && intVal >= crVal;
						case WorkflowItem.ConditionOperators.LessThanStaticValue:
							return intVal != null && crVal != null && intVal < crVal;
						case WorkflowItem.ConditionOperators.LessThanOrEqualsStatisValue:
							return intVal != null && crVal != null && intVal <= crVal;
						// Bounds come from the condition item's question; a null bound makes the
						// lifted comparison false. Example: UpperWarning 80 and answer "85" gives
						// 85 >= 80, true.
						case WorkflowItem.ConditionOperators.UpperRangeWarning:
							return intVal != null && intVal >= conditionItem.WorkflowItem.Question.UpperWarning;
						case WorkflowItem.ConditionOperators.LowerRangeWarning:
							return intVal != null && intVal <= conditionItem.WorkflowItem.Question.LowerWarning;
						// True when either bound is reached, e.g. LowerWarning 10 and answer "10".
						case WorkflowItem.ConditionOperators.AnyRangeWarning:
							return intVal != null && (intVal <= conditionItem.WorkflowItem.Question.LowerWarning || intVal >= conditionItem.WorkflowItem.Question.UpperWarning);
						default:
							return false;
					}
				}

				// With no answer, val is null, so Exists returns false and DoesNotExist returns
				// true.
				switch (dataItem.ConditionOperator)
				{
					case WorkflowItem.ConditionOperators.Exists:
						return dataItem.StaticCompareValue.Equals(val, StringComparison.OrdinalIgnoreCase);
					case WorkflowItem.ConditionOperators.DoesNotExist:
						return !dataItem.StaticCompareValue.Equals(val, StringComparison.OrdinalIgnoreCase);
					default:
						return false;
				}
			}
			return true;

		}

		/// <summary>
		/// A top-level workflow item with its answer and grid cells, exposed to bindings as
		/// IQuestionAnswer. The forwarding getters read AnswerObj directly, so they expect an
		/// answer to be attached.
		/// </summary>
		public class WorkflowTreeItem : MvvmHelpers.ObservableObject, IQuestionAnswer
		{
			private WorkflowItem _WorkflowItem;
			public WorkflowItem WorkflowItem
			{
				get { return _WorkflowItem; }
				set
				{
					if (Equals(_WorkflowItem, value))
					{
						return;
					}

					_WorkflowItem = value;
					OnPropertyChanged();
				}
			}


			private List<WorkflowTreeGridItem> _GridItems;
			public List<WorkflowTreeGridItem> GridItems
			{
				get { return _GridItems; }
				set
				{
					if (Equals(_GridItems, value))
					{
						return;
					}

					_GridItems = value;
					OnPropertyChanged();
				}
			}



			private long _Order;

			public long Order
			{
				get { return _Order; }
				set
				{
					if (_Order == value)
					{
						return;
					}

					_Order = value;
					OnPropertyChanged();
				}
			}


			/// <summary>
			/// Used for IsActive only while no answer is attached.
			/// </summary>
			private bool _isActive = true;

			private QIDandA _AnswerObj;

			public QIDandA AnswerObj
			{
				get { return _AnswerObj; }
				set
				{
					if (Equals(_AnswerObj, value))
					{
						return;
					}

					// Moves the relay subscription from the old answer to the new one, then
					// notifies every property that reads through the answer.
					if (_AnswerObj != null)
						_AnswerObj.PropertyChanged -= WorkflowTreeItem_PropertyChanged;
					if(value != null)
						value.PropertyChanged += WorkflowTreeItem_PropertyChanged;

					_AnswerObj = value;
					OnPropertyChanged(nameof(IsActive));
					OnPropertyChanged(nameof(AmendAnswerCommand));
					OnPropertyChanged(nameof(QuestionType));
					OnPropertyChanged(nameof(QuestionText));
					OnPropertyChanged(nameof(PossibleAnswers));
					OnPropertyChanged(nameof(SelectedAnswers));
					OnPropertyChanged(nameof(Answer));
					OnPropertyChanged(nameof(Required));
					OnPropertyChanged(nameof(HasAnswer));
					OnPropertyChanged(nameof(WarningState));
					// The explicitly implemented Question is notified under its
					// interface-qualified name.
					OnPropertyChanged("Obbezo.Xam.SM.Models.Interfaces.IQuestionAnswer.Question");
					OnPropertyChanged(nameof(HasWarning));
					OnPropertyChanged(nameof(WarningText));
					OnPropertyChanged(nameof(AnswerWithUnit));
					OnPropertyChanged(nameof(AnswerObj));
				}
			}
		
			/// <summary>
			/// With an answer attached, the active state is the inverse of the answer's Inactive
			/// flag, so it is stored in the report data.
			/// </summary>
			public bool IsActive
			{
				get
				{
					if(AnswerObj != null)
						return !AnswerObj.Inactive;

					return _isActive;
				}
				set
				{
					// Compares with the getter, i.e. with the answer's flag when one is attached.
					if (IsActive == value)
					{
						return;
					}

					// The backing field is kept too, so the value survives while no answer is
					// attached.
					_isActive = value;
					OnPropertyChanged();

					if(AnswerObj != null)
						AnswerObj.Inactive = !_isActive;
				}
			}

			/// <summary>
			/// Re-raises the answer's change under the same name, so bindings on forwarded
			/// properties such as Answer update.
			/// </summary>
			void WorkflowTreeItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				this.OnPropertyChanged(e.PropertyName);
			}

			public System.Windows.Input.ICommand AmendAnswerCommand
			{
				get
				{
					return AnswerObj.AmendAnswerCommand;
				}
			}

			public QuestionType QuestionType
			{
				get
				{
					return AnswerObj.QuestionType;
				}
			}

			public string QuestionText
			{
				get
				{
					return AnswerObj.QuestionText;
				}
			}

			public IList<string> PossibleAnswers
			{
				get
				{
					return AnswerObj.PossibleAnswers;
				}
			}

			public System.Collections.ObjectModel.ObservableCollection<string> SelectedAnswers
			{
				get
				{
					return AnswerObj.SelectedAnswers;
				}
				set
				{
					if (Equals(this.SelectedAnswers, value))
					{
						return;
					}

					AnswerObj.SelectedAnswers = value;
					OnPropertyChanged();
				}
			}

			public string Answer
			{
				get { return AnswerObj.Answer; }
				set
				{
					// Ordinal comparison; a real change also notifies HasAnswer.
					if (string.Equals(this.Answer, value, StringComparison.Ordinal))
					{
						return;
					}

					AnswerObj.Answer = value;
					OnPropertyChanged();
					OnPropertyChanged(nameof(HasAnswer));
				}
			}

			public bool Required
			{
				get
				{
					return AnswerObj.Required;
				}
			}

			public bool HasAnswer
			{
				get
				{
					return AnswerObj.HasAnswer;
				}
			}

			public WarningStates WarningState
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).WarningState;
				}
			}

			IQuestion IQuestionAnswer.Question
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).Question;
				}
			}

			public bool HasWarning
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).HasWarning;
				}
			}

			public string WarningText
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).WarningText;
				}
			}

			public string AnswerWithUnit
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).AnswerWithUnit;
				}
			}
		}

		/// <summary>
		/// One grid cell of a workflow item with its answer, plus its Row, Column and Label; the
		/// constructor sets WorkflowGridItemID, not GridItemID.
		/// </summary>
		public class WorkflowTreeGridItem : MvvmHelpers.ObservableObject, IQuestionAnswer
		{
			private long _GridItemID;
			public long GridItemID
			{
				get { return _GridItemID; }
				set
				{
					if (_GridItemID == value)
					{
						return;
					}

					_GridItemID = value;
					OnPropertyChanged();
				}
			}


			private WorkflowItem _WorkflowItem;
			public WorkflowItem WorkflowItem
			{
				get { return _WorkflowItem; }
				set
				{
					if (Equals(_WorkflowItem, value))
					{
						return;
					}

					_WorkflowItem = value;
					OnPropertyChanged();
				}
			}


			private string _Label;
			public string Label
			{
				get { return _Label; }
				set
				{
					if (string.Equals(_Label, value, StringComparison.Ordinal))
					{
						return;
					}

					_Label = value;
					OnPropertyChanged();
				}
			}
		
			private bool _isActive = true;

			private QIDandA _AnswerObj;

			public QIDandA AnswerObj
			{
				get { return _AnswerObj; }
				set
				{
					if (Equals(_AnswerObj, value))
					{
						return;
					}

					if (_AnswerObj != null)
						_AnswerObj.PropertyChanged -= WorkflowTreeItem_PropertyChanged;
					if (value != null)
						value.PropertyChanged += WorkflowTreeItem_PropertyChanged;

					_AnswerObj = value;
					OnPropertyChanged(nameof(IsActive));
					OnPropertyChanged(nameof(AmendAnswerCommand));
					OnPropertyChanged(nameof(QuestionType));
					OnPropertyChanged(nameof(QuestionText));
					OnPropertyChanged(nameof(PossibleAnswers));
					OnPropertyChanged(nameof(SelectedAnswers));
					OnPropertyChanged(nameof(Answer));
					OnPropertyChanged(nameof(Required));
					OnPropertyChanged(nameof(HasAnswer));
					OnPropertyChanged(nameof(WarningState));
					OnPropertyChanged("Obbezo.Xam.SM.Models.Interfaces.IQuestionAnswer.Question");
					OnPropertyChanged(nameof(HasWarning));
					OnPropertyChanged(nameof(WarningText));
					OnPropertyChanged(nameof(AnswerWithUnit));
					OnPropertyChanged(nameof(AnswerObj));
				}
			}

			public bool IsActive
			{
				get
				{
					if(AnswerObj != null)
						return !AnswerObj.Inactive;

					return _isActive;
				}
				set
				{
					// Compares with the backing field, not the getter, so with an answer attached
					// the answer's flag is written only when the value differs from _isActive.
					if (_isActive == value)
					{
						return;
					}

					_isActive = value;
					OnPropertyChanged();

					 if(AnswerObj != null)
						AnswerObj.Inactive = !_isActive;
				}
			}

			void WorkflowTreeItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
				this.OnPropertyChanged(e.PropertyName);
			}

			public System.Windows.Input.ICommand AmendAnswerCommand
			{
				get
				{
					return AnswerObj.AmendAnswerCommand;
				}
			}

			public QuestionType QuestionType
			{
				get
				{
					return AnswerObj.QuestionType;
				}
			}

			public string QuestionText
			{
				get
				{
					return AnswerObj.QuestionText;
				}
			}

			public IList<string> PossibleAnswers
			{
				get
				{
					return AnswerObj.PossibleAnswers;
				}
			}

			public System.Collections.ObjectModel.ObservableCollection<string> SelectedAnswers
			{
				get
				{
					return AnswerObj.SelectedAnswers;
				}
				set
				{
					if (Equals(this.SelectedAnswers, value))
					{
						return;
					}

					AnswerObj.SelectedAnswers = value;
					OnPropertyChanged();
				}
			}

			public string Answer
			{
				get { return AnswerObj.Answer; }
				set
				{
					if (string.Equals(this.Answer, value, StringComparison.Ordinal))
					{
						return;
					}

					AnswerObj.Answer = value;
					OnPropertyChanged();
					OnPropertyChanged(nameof(HasAnswer));
				}
			}

			public bool Required
			{
				get
				{
					return AnswerObj.Required;
				}
			}

			public bool HasAnswer
			{
				get
				{
					return AnswerObj.HasAnswer;
				}
			}

			public WarningStates WarningState
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).WarningState;
				}
			}

			IQuestion IQuestionAnswer.Question
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).Question;
				}
			}

			public bool HasWarning
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).HasWarning;
				}
			}

			public string WarningText
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).WarningText;
				}
			}

			public string AnswerWithUnit
			{
				get
				{
					return ((IQuestionAnswer)AnswerObj).AnswerWithUnit;
				}
			}

		

			private long _WorkflowGridItemID;
			public long WorkflowGridItemID
			{
				get { return _WorkflowGridItemID; }
				set
				{
					if (_WorkflowGridItemID == value)
					{
						return;
					}

					_WorkflowGridItemID = value;
					OnPropertyChanged();
				}
			}


			/// <summary>
			/// Row and Column are copied from the WorkflowGridItem when the cell is built.
			/// </summary>
			private int _Row;
			public int Row
			{
				get { return _Row; }
				set
				{
					if (_Row == value)
					{
						return;
					}

					_Row = value;
					OnPropertyChanged();
				}
			}


			private int _Column;
			public int Column
			{
				get { return _Column; }
				set
				{
					if (_Column == value)
					{
						return;
					}

					_Column = value;
					OnPropertyChanged();
				}
			}

		}
	}
}
