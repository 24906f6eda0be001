/*
 * Holds per-stage award pairs for a day-based activity and fills their statuses from the finish
 * and obtain bit masks in the server's detail notification. Reward requests carry the detail id
 * from the latest info or notification. A successful claim marks the taken award, posts a hint and
 * raises the status events.
 */
using System;
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Rpcdata;
using Metadata;
using UnityEngine;

namespace Inventory
{
	public class StartServerActivity : IActivityStatus
	{
		private int currentDay;

		private int currentProgress;

		/// <summary>
		/// The index is the stage; each inner list holds the normal award at 0 and the elite award
		/// at 1, the layout that ApplyMasks and OnRewardObtained rely on.
		/// </summary>
		private List<List<ItemData>> stageAwards = new List<List<ItemData>>();

		private int detailId = -1;

		public StartServerActivity()
		{
		}

		/// <summary>
		/// Hides the base method and returns the zero-based current day; calls through an
		/// IActivityStatus reference still get the base time check.
		/// </summary>
		public new int IsInTimeRange()
		{
			return this.currentDay;
		}

		public override void Initialize()
		{
			StartServerActivityTemplate startServerActivityTemplate = this.Template as StartServerActivityTemplate;
			this.stageAwards.Clear();
			for (int i = 0; i < startServerActivityTemplate.stages.Length; i++)
			{
				List<ItemData> list = new List<ItemData>();
				list.Add(new ItemData
				{
					config = startServerActivityTemplate.stages[i].normalAward
				});
				list.Add(new ItemData
				{
					config = startServerActivityTemplate.stages[i].eliteAward
				});
				this.stageAwards.Add(list);
			}
		}

		public List<ItemData> GetStageAwards(int stage)
		{
			List<ItemData> result = new List<ItemData>();
			if (stage >= 0 && stage < this.stageAwards.Count)
			{
				result = this.stageAwards[stage];
			}
			return result;
		}

		public override List<ItemData> GetAwards()
		{
			// Returns the awards of the current day only; a day outside the stages yields an empty
			// list, which the base GetStatus reports as a.
			int day = this.IsInTimeRange();
			return this.GetStageAwards(day);
		}

		public override bool HandleCommand(Command command)
		{
			if (command is ActivityOpenServerDetailNotify)
			{
				this.HandleOpenServerDetail(command as ActivityOpenServerDetailNotify);
				return true;
			}
			if (command is OpenServerObtainReward_Re)
			{
				base.HandleRewardResult((command as OpenServerObtainReward_Re).retcode, (command as OpenServerObtainReward_Re).id);
				return true;
			}
			return false;
		}

		protected override void OnInfoUpdated(ActivityInfo info)
		{
			this.detailId = info.id;
		}

		public void HandleOpenServerDetail(ActivityOpenServerDetailNotify notify)
		{
			if (notify.activity_id != this.Template.id)
			{
				return;
			}
			// The server day is one-based, so day 1 maps to stage 0.
			this.currentDay = notify.day - 1;
			this.currentProgress = (int)notify.info.finish_progress[this.currentDay];
			this.detailId = notify.id;
			this.ApplyMasks(notify.info.finish_mask, notify.info.obtain_reward_mask);
			if (this.StatusChanged != null)
			{
				this.StatusChanged();
			}
		}

		private void ApplyMasks(int finishMask, int obtainMask)
		{
			// Bit 2*stage+award holds each award: finished and obtained gives b, finished only
			// gives c, and unfinished gives a. Example: the stage 1 elite award uses bit 3 (value
			// 8).
			int num = 1;
			for (int i = 0; i < this.stageAwards.Count; i++)
			{
				for (int j = 0; j < 2; j++)
				{
					int num2 = (finishMask & num) != 0 ? 1 : 0;
					int num3 = (obtainMask & num) != 0 ? 1 : 0;
					num <<= 1;
					if (num2 != 0)
					{
						if (num3 != 0)
						{
							this.stageAwards[i][j].status = ItemData.AwardStatus.b;
						}
						else
						{
							this.stageAwards[i][j].status = ItemData.AwardStatus.c;
						}
					}
					else
					{
						this.stageAwards[i][j].status = ItemData.AwardStatus.a;
					}
				}
			}
			ActivityManager.GetInstance().RaiseStatusChanged();
		}

		protected override void OnRewardObtained(int rewardIndex)
		{
			// rewardIndex follows the mask layout, so index 3 means stage 1, elite award.
			this.stageAwards[rewardIndex / 2][rewardIndex % 2].status = ItemData.AwardStatus.b;
			if (this.StatusChanged != null)
			{
				this.StatusChanged();
			}
			string text = this.Template.reward_hint;
			text = ItemData.FormatHint(text, this.Template.name, ItemData.GetName(this.stageAwards[rewardIndex / 2][rewardIndex % 2].config));
			if (!ExtendedString.IsNullOrEmpty(text))
			{
				SystemNotices.Post(text);
			}
			ActivityManager.GetInstance().RaiseStatusChanged();
		}

		public override void RequestReward(int rewardIndex)
		{
			App.Avatars.CommandSender.Send(new OpenServerObtainReward
			{
				id = (byte)rewardIndex,
				aid = this.detailId
			});
		}
	}
}
