/*
 * Grades a chapter by testing values recorded per role against the grade conditions in the
 * chapter's template. The static AddRecord, SetRecord and ResetTracker calls write into one static
 * tracker table keyed by data type, and every grader instance shares that table. CreateForChapter
 * runs the constructor, which puts a fresh tracker into the table for each data type the chapter's
 * conditions read. Records for those types must therefore be added after the grader is created, or
 * they are lost. Grade then scans the grades from last to first and returns the 1-based position
 * of the first grade whose conditions all hold, or 0.
 */
using System;
using System.Collections.Generic;
using App.Avatars;
using Metadata;

namespace Inventory
{
	public class ChapterGrader
	{
		/// <summary>
		/// A new grader starts new trackers for the data types that the chapter's conditions read.
		/// </summary>
		private ChapterGrader(int chapterId)
		{
			// A missing template or grade list leaves the tracker table untouched, and
			// CalculateGrade then returns 0.
			this.chapterTemplate = CareerProgress.GetInstance().GetTemplate(chapterId);
			if (this.chapterTemplate == null || this.chapterTemplate.grades == null)
			{
				return;
			}
			foreach (SubChapterTemplate.Grade grade in this.chapterTemplate.grades)
			{
				foreach (ChapterGradeCondition condition in grade.conditions ?? new ChapterGradeCondition[0])
				{
					// Indexer assignment replaces any tracker already stored for the type,
					// including one left by an earlier grader. Two conditions on the same type
					// therefore end up sharing one empty tracker.
					ChapterGrader.trackers[condition.data_type] = this.CreateTracker(condition.data_type);
				}
			}
		}

		/// <summary>
		/// Each listed data type gets its own PlayerValueTracker; any other value yields null.
		/// </summary>
		private ChapterGrader.IGradeTracker CreateTracker(ChapterGradeCondition.DataType dataType)
		{
			switch (dataType)
			{
			case ChapterGradeCondition.DataType.Accuracy:
				return new ChapterGrader.PlayerValueTracker();
			case ChapterGradeCondition.DataType.ComboNum:
				return new ChapterGrader.PlayerValueTracker();
			case ChapterGradeCondition.DataType.CoolNum:
				return new ChapterGrader.PlayerValueTracker();
			case ChapterGradeCondition.DataType.GoodNum:
				return new ChapterGrader.PlayerValueTracker();
			case ChapterGradeCondition.DataType.MissNum:
				return new ChapterGrader.PlayerValueTracker();
			case ChapterGradeCondition.DataType.PerfectNum:
				return new ChapterGrader.PlayerValueTracker();
			case ChapterGradeCondition.DataType.Score:
				return new ChapterGrader.PlayerValueTracker();
			default:
				return null;
			}
		}

		/// <summary>
		/// Accumulates onto the role's stored value; a data type that has no tracker in the table
		/// is ignored.
		/// </summary>
		public static void AddRecord(double value, long roleId, ChapterGradeCondition.DataType dataType)
		{
			ChapterGrader.IGradeTracker tracker = null;
			if (ChapterGrader.trackers.TryGetValue(dataType, out tracker))
			{
				tracker.Add(value, roleId);
			}
		}

		/// <summary>
		/// Replaces the role's value instead of adding to it; ignored when the type has no tracker.
		/// </summary>
		public static void SetRecord(double value, long roleId, ChapterGradeCondition.DataType dataType)
		{
			ChapterGrader.IGradeTracker tracker = null;
			if (ChapterGrader.trackers.TryGetValue(dataType, out tracker))
			{
				tracker.Set(value, roleId);
			}
		}

		public static void ResetTracker(ChapterGradeCondition.DataType dataType)
		{
			ChapterGrader.IGradeTracker tracker = null;
			if (ChapterGrader.trackers.TryGetValue(dataType, out tracker))
			{
				tracker.Reset();
			}
		}

		public static ChapterGrader CreateForChapter(int chapterId)
		{
			return new ChapterGrader(chapterId);
		}

		public int CalculateGrade()
		{
			if (this.chapterTemplate == null || this.chapterTemplate.grades == null)
			{
				return 0;
			}
			// Example: with three grades where grade 3 fails and every condition of grade 2 holds,
			// the loop returns 2 without testing grade 1.
			for (int i = this.chapterTemplate.grades.Length - 1; i >= 0; i--)
			{
				// A grade with a null or empty condition list counts as reached, so no lower grade
				// is checked after it.
				if (this.chapterTemplate.grades[i].conditions == null || this.chapterTemplate.grades[i].conditions.Length == 0)
				{
					return i + 1;
				}
				bool flag = true;
				for (int j = 0; j < this.chapterTemplate.grades[i].conditions.Length; j++)
				{
					if (!this.IsConditionMet(this.chapterTemplate.grades[i].conditions[j]))
					{
						flag = false;
						break;
					}
				}
				if (flag)
				{
					return i + 1;
				}
			}
			return 0;
		}

		private bool IsConditionMet(ChapterGradeCondition condition)
		{
			ChapterGrader.IGradeTracker tracker = null;
			// A condition whose data type has no tracker fails, and so does an unrecognised
			// comparison; Equal compares doubles exactly.
			if (!ChapterGrader.trackers.TryGetValue(condition.data_type, out tracker))
			{
				return false;
			}
			double num = tracker.GetValue(condition.data_filter);
			switch (condition.condition)
			{
			case ChapterGradeCondition.Condition.Equal:
				return num == condition.para1;
			case ChapterGradeCondition.Condition.Large:
				return num > condition.para1;
			case ChapterGradeCondition.Condition.LargeEqual:
				return num >= condition.para1;
			case ChapterGradeCondition.Condition.Less:
				return num < condition.para1;
			case ChapterGradeCondition.Condition.LessEqual:
				return num <= condition.para1;
			default:
				return false;
			}
		}

		/// <summary>
		/// The grade the recorded values reach now.
		/// </summary>
		public int Grade
		{
			get
			{
				return this.CalculateGrade();
			}
		}

		private SubChapterTemplate chapterTemplate;

		/// <summary>
		/// Static, so it is shared by all instances and keeps its values across chapters until a
		/// constructor or ResetTracker changes it.
		/// </summary>
		private static Dictionary<ChapterGradeCondition.DataType, ChapterGrader.IGradeTracker> trackers = new Dictionary<ChapterGradeCondition.DataType, ChapterGrader.IGradeTracker>();

		private interface IGradeTracker
		{
			void Reset();

			void Add(double value, long roleId);

			void Set(double value, long roleId);

			double GetValue(ChapterGradeCondition.DataFilter filter);
		}

		private class PlayerValueTracker : ChapterGrader.IGradeTracker
		{
			/// <summary>
			/// With no roles recorded, every filter gives 0. Single reads the local player's role
			/// and gives 0 if that role has no entry. Lowest and Highest scan all roles, and AddUp
			/// returns the running total. Average divides the total by the number of distinct
			/// roles, so roles at 10 and 20 give 15.
			/// </summary>
			public double GetValue(ChapterGradeCondition.DataFilter filter)
			{
				if (this.count == 0)
				{
					return 0.0;
				}
				switch (filter)
				{
				case ChapterGradeCondition.DataFilter.Single:
					if (this.valuesByRole.ContainsKey(LocalPlayer.GetInstance().GetRoleId()))
					{
						return this.valuesByRole[LocalPlayer.GetInstance().GetRoleId()];
					}
					return 0.0;
				case ChapterGradeCondition.DataFilter.Lowest:
				{
					double num = double.MaxValue;
					using (Dictionary<long, double>.Enumerator enumerator = this.valuesByRole.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<long, double> keyValuePair = enumerator.Current;
							if (keyValuePair.Value < num)
							{
								num = keyValuePair.Value;
							}
						}
					}
					return num;
				}
				case ChapterGradeCondition.DataFilter.Highest:
				{
					double num2 = double.MinValue;
					using (Dictionary<long, double>.Enumerator enumerator = this.valuesByRole.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							KeyValuePair<long, double> keyValuePair = enumerator.Current;
							if (keyValuePair.Value > num2)
							{
								num2 = keyValuePair.Value;
							}
						}
					}
					return num2;
				}
				case ChapterGradeCondition.DataFilter.AddUp:
					return this.total;
				case ChapterGradeCondition.DataFilter.Average:
					return this.total / (double)this.count;
				default:
					return 0.0;
				}
			}

			public void Reset()
			{
				this.valuesByRole.Clear();
				this.count = 0;
				this.total = 0.0;
			}

			/// <summary>
			/// count tracks distinct roles, not calls: adding 5 and then 7 for one role gives count
			/// 1 and total 12.
			/// </summary>
			public void Add(double value, long roleId)
			{
				if (this.valuesByRole.ContainsKey(roleId))
				{
					this.valuesByRole[roleId] += value;
				}
				else
				{
					this.valuesByRole.Add(roleId, value);
					this.count++;
				}
				this.total += value;
			}

			public void Set(double value, long roleId)
			{
				if (this.valuesByRole.ContainsKey(roleId))
				{
					// Taking out the old value keeps total equal to the sum of the stored values;
					// a role at 5 set to 8 raises total by 3.
					this.total -= this.valuesByRole[roleId];
					this.valuesByRole[roleId] = value;
				}
				else
				{
					this.valuesByRole.Add(roleId, value);
					this.count++;
				}
				this.total += value;
			}

			private Dictionary<long, double> valuesByRole = new Dictionary<long, double>();

			private double total;

			private int count;
		}
	}
}
