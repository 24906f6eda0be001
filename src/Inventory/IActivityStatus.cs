/*
 * Base status for one activity: its time window, template, server instance id and enabled flag,
 * plus virtual hooks that do or report nothing until a subclass overrides them. ActivityManager
 * applies server info through ApplyActivityInfo, offers messages through HandleProtocol and
 * HandleCommand, and sorts with CompareTo. Reward replies come back through HandleRewardResult,
 * which calls OnRewardObtained on success.
 */
using System;
using System.Collections.Generic;
using App.Avatars;
using Metadata;

namespace Inventory
{
	public class IActivityStatus : IComparable
	{
		public delegate void ActivityCallback();

		public int BeginTime;

		public int EndTime;

		private int instanceId;

		private bool isEnabled = true;

		public ActivityTemplate Template;

		public IActivityStatus.ActivityCallback StatusChanged;

		/// <summary>
		/// Begin is inclusive and end is exclusive: with BeginTime 100 and EndTime 200, server time
		/// 199 is in range and 200 is not.
		/// </summary>
		public bool IsInTimeRange()
		{
			int currentTimeServer = Game.Instance.CurrentTimeServer;
			return currentTimeServer < this.EndTime && currentTimeServer >= this.BeginTime;
		}

		public bool IsVisible()
		{
			// Visible only when the activity is enabled and its template allows it; this reads
			// Template, so Template must already be set.
			return this.isEnabled && this.Template.is_visible;
		}

		public void SetEnabled(bool enabled)
		{
			this.isEnabled = enabled;
		}

		public int GetInstanceId()
		{
			return this.instanceId;
		}

		private void SetInstanceId(int id)
		{
			this.instanceId = id;
		}

		public virtual void Initialize()
		{
		}

		public virtual bool HandleProtocol(LANRAREL.IO.Protocol protocol)
		{
			return false;
		}

		public virtual bool HandleCommand(LANRAREL.Command command)
		{
			return false;
		}

		protected virtual void OnRewardObtained(int rewardIndex)
		{
		}

		public virtual bool TryRefresh()
		{
			return false;
		}

		protected virtual void OnInfoUpdated(LANRAREL.Rpcdata.ActivityInfo info)
		{
		}

		public virtual List<ItemData> GetAwards()
		{
			return new List<ItemData>();
		}

		public virtual void RequestReward(int rewardIndex)
		{
			// The index is sent as a byte, so only values from 0 to 255 arrive intact.
			CommandSender.Send(new LANRAREL.ActivityObtainReward
			{
				id = this.GetInstanceId(),
				index = (byte)rewardIndex
			});
		}

		public void HandleRewardResult(int errorCode, int rewardIndex)
		{
			if (errorCode != 0)
			{
				SystemNotices.Post(Chat.ConfigProvider.GetInstance().GetErrorText(errorCode));
				Chat.MessageBoxService.ShowError(errorCode);
			}
			else
			{
				this.OnRewardObtained(rewardIndex);
			}
		}

		/// <summary>
		/// A higher result means a better rank: an activity inside its time range beats one outside
		/// it, then higher template priority wins, and equal standing returns 0.
		/// </summary>
		public int CompareTo(object obj)
		{
			IActivityStatus self = this;
			IActivityStatus other = obj as IActivityStatus;
			if (self.IsInTimeRange() && !other.IsInTimeRange())
			{
				return 1;
			}
			if (!self.IsInTimeRange() && other.IsInTimeRange())
			{
				return -1;
			}
			if (self.Template.priority > other.Template.priority)
			{
				return 1;
			}
			if (self.Template.priority < other.Template.priority)
			{
				return -1;
			}
			return 0;
		}

		public void ApplyActivityInfo(LANRAREL.Rpcdata.ActivityInfo info)
		{
			// Info for another template id is ignored entirely, including its instance id.
			if (info.activity_id != this.Template.id)
			{
				return;
			}
			this.BeginTime = info.begin_time;
			this.EndTime = info.end_time;
			this.SetInstanceId(info.id);
			this.OnInfoUpdated(info);
		}

		public virtual void RequestData()
		{
		}

		/// <summary>
		/// Any award with status c gives c; otherwise any a gives a. Only an all-b list gives b,
		/// and an empty list gives a. Example: [b, a, b] yields a, and [a, c] yields c.
		/// </summary>
		public virtual ItemData.AwardStatus GetStatus()
		{
			this.TryRefresh();
			List<ItemData> list = this.GetAwards();
			if (list == null || list.Count < 1)
			{
				return ItemData.AwardStatus.a;
			}
			ItemData.AwardStatus status = ItemData.AwardStatus.b;
			foreach (ItemData award in list)
			{
				if (award.status == ItemData.AwardStatus.c)
				{
					status = ItemData.AwardStatus.c;
					break;
				}
				if (award.status == ItemData.AwardStatus.a && status == ItemData.AwardStatus.b)
				{
					status = ItemData.AwardStatus.a;
				}
			}
			return status;
		}
	}
}
