/*
 * Turns an accumulated charge or consume total into a count of earned awards and shows them as one
 * award item whose count is the unclaimed number. Server notifications and replies set the total
 * and the claimed count. Daily variants reset both when server time enters a new period, then
 * request fresh data. A successful claim marks everything earned as claimed, shows a hint and
 * raises the manager's reward and status events.
 */
using System;
using System.Collections.Generic;
using App.Avatars;
using LANRAREL;
using Metadata;
using UnityEngine;

namespace Inventory
{
	public class ValueAwardActivity : IActivityStatus
	{
		private int earnedCount;

		private int obtainedCount;

		private int accumulatedValue;

		private int valueStep;

		private int awardsPerStep;

		/// <summary>
		/// Period length in seconds for the daily value types; 0 for the others, which turns period
		/// resets off.
		/// </summary>
		private int periodSeconds;

		/// <summary>
		/// Server time divided by periodSeconds as of the last refresh.
		/// </summary>
		private int periodIndex;

		private List<ItemData> awards = new List<ItemData>();

		private ValueAwardCumulativeActivityTemplate valueTemplate;

		public ValueAwardActivity()
		{
		}

		public override void Initialize()
		{
			this.earnedCount = 0;
			this.obtainedCount = 0;
			this.accumulatedValue = 0;
			this.valueTemplate = (this.Template as ValueAwardCumulativeActivityTemplate);
			this.valueStep = this.valueTemplate.value_step;
			this.awardsPerStep = this.valueTemplate.award_count_per_step;
			AccumulateValueActivityTemplate.ValueType valueType = this.valueTemplate.value_type;
			switch (valueType)
			{
			case AccumulateValueActivityTemplate.ValueType.DailyCharge:
			case AccumulateValueActivityTemplate.ValueType.DailyConsume:
				this.periodSeconds = this.valueTemplate.dailyPeriodInSecond;
				break;
			default:
				this.periodSeconds = 0;
				break;
			}
			// periodSeconds must be set before this line, since GetPeriodIndex reads it.
			this.periodIndex = this.GetPeriodIndex();
			// Adds the single award item that UpdateAward and OnRewardObtained read at index 0.
			this.awards.Add(ItemData.Create(this.valueTemplate.conf));
		}

		public override List<ItemData> GetAwards()
		{
			// Refreshing first lets a period rollover reset the award before callers see it.
			this.TryRefresh();
			return this.awards;
		}

		/// <summary>
		/// For charge and consume value types this returns true for every command, matching or not,
		/// so ActivityManager buffers no command while such an activity is listed. Other value
		/// types claim nothing.
		/// </summary>
		public override bool HandleCommand(Command command)
		{
			ChargeObtainThreeGet_Re chargeObtainThreeGet_Re = command as ChargeObtainThreeGet_Re;
			ChargeObtainThreeInfoNotify chargeObtainThreeInfoNotify = command as ChargeObtainThreeInfoNotify;
			ConsumeObtainThreeGet_Re consumeObtainThreeGet_Re = command as ConsumeObtainThreeGet_Re;
			ConsumeObtainThreeInfoNotify consumeObtainThreeInfoNotify = command as ConsumeObtainThreeInfoNotify;
			AccumulateValueActivityTemplate.ValueType valueType = this.valueTemplate.value_type;
			switch (valueType)
			{
			case AccumulateValueActivityTemplate.ValueType.Charge:
			case AccumulateValueActivityTemplate.ValueType.DailyCharge:
				if (chargeObtainThreeInfoNotify != null)
				{
					UnityEngine.Debug.Log(string.Concat(new object[]
					{
						"ChargeObtainThreeInfoNotify:",
						chargeObtainThreeInfoNotify.total_charge,
						", ",
						chargeObtainThreeInfoNotify.obtain_reward_nums
					}));
					// TryRefresh runs before the counts are stored, so a period reset cannot wipe
					// the values just received.
					this.TryRefresh();
					this.obtainedCount = chargeObtainThreeInfoNotify.obtain_reward_nums;
					this.SetAccumulatedValue(chargeObtainThreeInfoNotify.total_charge, false);
				}
				else if (chargeObtainThreeGet_Re != null)
				{
					UnityEngine.Debug.Log(string.Concat(new object[]
					{
						"ChargeObtainThreeGet_Re: ret:",
						chargeObtainThreeGet_Re.retcode,
						", ",
						chargeObtainThreeGet_Re.total_charge,
						", ",
						chargeObtainThreeGet_Re.obtain_reward_nums
					}));
					// A failed reply leaves the counts unchanged but is still claimed.
					if (chargeObtainThreeGet_Re.retcode == 0)
					{
						this.TryRefresh();
						this.obtainedCount = chargeObtainThreeGet_Re.obtain_reward_nums;
						this.SetAccumulatedValue(chargeObtainThreeGet_Re.total_charge, false);
					}
				}
				return true;
			case AccumulateValueActivityTemplate.ValueType.Consume:
			case AccumulateValueActivityTemplate.ValueType.DailyConsume:
				if (consumeObtainThreeInfoNotify != null)
				{
					UnityEngine.Debug.Log(string.Concat(new object[]
					{
						"ConsumeObtainThreeInfoNotify:",
						consumeObtainThreeInfoNotify.total_consume,
						", ",
						consumeObtainThreeInfoNotify.obtain_reward_nums
					}));
					this.TryRefresh();
					this.obtainedCount = consumeObtainThreeInfoNotify.obtain_reward_nums;
					this.SetAccumulatedValue(consumeObtainThreeInfoNotify.total_consume, false);
				}
				else if (consumeObtainThreeGet_Re != null)
				{
					UnityEngine.Debug.Log(string.Concat(new object[]
					{
						"ConsumeObtainThreeGet_Re: ret:",
						consumeObtainThreeGet_Re.retcode,
						", ",
						consumeObtainThreeGet_Re.total_consume,
						", ",
						consumeObtainThreeGet_Re.obtain_reward_nums
					}));
					if (consumeObtainThreeGet_Re.retcode == 0)
					{
						this.TryRefresh();
						this.obtainedCount = consumeObtainThreeGet_Re.obtain_reward_nums;
						this.SetAccumulatedValue(consumeObtainThreeGet_Re.total_consume, false);
					}
				}
				return true;
			}
			return false;
		}

		protected override void OnRewardObtained(int rewardIndex)
		{
			string text = this.valueTemplate.reward_hint;
			text = text.Replace("%activityname%", this.valueTemplate.name);
			if (this.awards.Count > 0 && !string.IsNullOrEmpty(text))
			{
				ItemData award = this.awards[0];
				string awardText = string.Empty;
				// Builds one colored name with an X count suffix when there is more than one item:
				// an item count of 3 adds X3.
				awardText = awardText + ((awardText == string.Empty) ? string.Empty : ",") + "[" + Chat.ColorUtil.ToHexString(award.GetColor()) + "][" + ItemData.GetName(award.config) + "][-]" + ((award.GetItemCount() <= 1) ? string.Empty : ("X" + award.GetItemCount()));
				text = text.Replace("%awardname%", awardText);
				Chat.MessageBoxService.Show(text);
				SystemNotices.Post(text);
				award.shownCount = 1;
				award.status = ItemData.AwardStatus.b;
			}
			// Treats every earned award as claimed locally until the next server count arrives.
			this.obtainedCount = this.earnedCount;
			if (this.StatusChanged != null)
			{
				this.StatusChanged();
			}
			ActivityManager.GetInstance().RaiseRewardObtained(this.valueTemplate.id);
			ActivityManager.GetInstance().RaiseStatusChanged();
		}

		public override bool TryRefresh()
		{
			// Resets only after the period index has changed and more than 10 seconds into the new
			// period: with periodSeconds 86400, time 86405 still waits while 86411 resets. When
			// periodSeconds is 0 the index never changes, so the modulo is never evaluated.
			if (this.GetPeriodIndex() != this.periodIndex && Game.Instance.CurrentTimeServer % this.periodSeconds > 10)
			{
				this.periodIndex = this.GetPeriodIndex();
				this.earnedCount = 0;
				this.obtainedCount = 0;
				this.accumulatedValue = 0;
				// UpdateAward runs silent here and so returns false, which makes the events below
				// fire on every reset.
				if (!this.UpdateAward(true))
				{
					if (this.StatusChanged != null)
					{
						this.StatusChanged();
					}
					ActivityManager.GetInstance().RaiseRewardObtained(this.valueTemplate.id);
				}
				this.RequestData();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the award count to the unclaimed number, at least 1. Sets status c when some are
		/// unclaimed, b when all earned awards are claimed, and a when none are earned. Returns
		/// true only when not silent and something changed, after firing the events itself.
		/// </summary>
		private bool UpdateAward(bool silent)
		{
			if (this.awards.Count > 0)
			{
				int previousCount = this.awards[0].shownCount;
				ItemData.AwardStatus previousStatus = this.awards[0].status;
				// Inside this class IsVisible is the new int version, the unclaimed count: earned
				// 6 and obtained 4 give count 2 and status c.
				this.awards[0].shownCount = Mathf.Max(1, this.IsVisible());
				this.awards[0].status = ((this.IsVisible() <= 0) ? ((this.earnedCount <= 0) ? ItemData.AwardStatus.a : ItemData.AwardStatus.b) : ItemData.AwardStatus.c);
				if (!silent)
				{
					if (previousCount != this.awards[0].shownCount || previousStatus != this.awards[0].status)
					{
						if (this.StatusChanged != null)
						{
							this.StatusChanged();
						}
						ActivityManager.GetInstance().RaiseRewardObtained(this.valueTemplate.id);
						ActivityManager.GetInstance().RaiseStatusChanged();
						return true;
					}
				}
			}
			return false;
		}

		public new int IsInTimeRange()
		{
			// Value still needed to finish the current step: step 100 and total 250 give 50, and a
			// total of 300 gives a full 100.
			return this.valueStep - this.accumulatedValue % this.valueStep;
		}

		public new int IsVisible()
		{
			return this.earnedCount - this.obtainedCount;
		}

		private void SetAccumulatedValue(int value, bool silent)
		{
			// Dividing before multiplying counts only full steps: awardsPerStep 3, valueStep 100
			// and value 250 give 3 * (250/100) = 6.
			this.earnedCount = this.awardsPerStep * (value / this.valueStep);
			this.accumulatedValue = value;
			// When nothing changed and the call is not silent, listeners still hear StatusChanged
			// and the reward event, but not the manager's status event.
			if (!this.UpdateAward(silent) && !silent)
			{
				if (this.StatusChanged != null)
				{
					this.StatusChanged();
				}
				ActivityManager.GetInstance().RaiseRewardObtained(this.valueTemplate.id);
			}
		}

		private int GetPeriodIndex()
		{
			if (this.periodSeconds <= 0)
			{
				// Without a period the stored index is returned unchanged, which avoids division
				// by zero.
				return this.periodIndex;
			}
			return Game.Instance.CurrentTimeServer / this.periodSeconds;
		}

		public override void RequestData()
		{
			// Sends the get request that matches the value type; other types send nothing.
			AccumulateValueActivityTemplate.ValueType valueType = this.valueTemplate.value_type;
			switch (valueType)
			{
			case AccumulateValueActivityTemplate.ValueType.Charge:
			case AccumulateValueActivityTemplate.ValueType.DailyCharge:
			{
				ChargeObtainThreeGet chargeObtainThreeGet = new ChargeObtainThreeGet();
				CommandSender.Send(chargeObtainThreeGet);
				break;
			}
			case AccumulateValueActivityTemplate.ValueType.Consume:
			case AccumulateValueActivityTemplate.ValueType.DailyConsume:
			{
				ConsumeObtainThreeGet consumeObtainThreeGet = new ConsumeObtainThreeGet();
				CommandSender.Send(consumeObtainThreeGet);
				break;
			}
			}
		}
	}
}
