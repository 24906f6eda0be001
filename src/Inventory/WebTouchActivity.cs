/*
 * Single-award activity that stays disabled, and so hidden from IsVisible, until a reward
 * notification names the local role; then the award becomes c and the activity is enabled.
 * Claiming sends a request whose reply goes through HandleRewardResult, and success posts the hint
 * and marks the award b.
 */
using System.Collections.Generic;
using App.Avatars;
using LANRAREL;
using LANRAREL.Rpcdata;
using Metadata;

namespace Inventory
{
	public class WebTouchActivity : IActivityStatus
	{
		private ItemData award;

		private int detailId;

		public WebTouchActivity()
		{
		}

		public override List<ItemData> GetAwards()
		{
			return new List<ItemData>
			{
				this.award
			};
		}

		protected override void OnInfoUpdated(ActivityInfo info)
		{
			this.detailId = info.id;
		}

		public override void Initialize()
		{
			WebTouchTrialActivityTemplate webTouchTrialActivityTemplate = this.Template as WebTouchTrialActivityTemplate;
			ActivityAwardConfig awardConfig = webTouchTrialActivityTemplate.award;
			this.award = new ItemData
			{
				config = awardConfig
			};
			// Runs after the SetEnabled(true) that ActivityManager calls, so the activity starts
			// disabled and HasClaimable ignores it unless includeHidden is set.
			base.SetEnabled(false);
		}

		public override bool HandleProtocol(LANRAREL.IO.Protocol protocol)
		{
			if (protocol is WebTouchRewardNotify)
			{
				this.OnWebTouchRewardNotify(protocol as WebTouchRewardNotify);
				return true;
			}
			return false;
		}

		public override bool HandleCommand(Command command)
		{
			if (command is WebTouchGetReward_Re)
			{
				// The reply carries no index, so 0 is passed; OnRewardObtained here does not use
				// it.
				this.HandleRewardResult((command as WebTouchGetReward_Re).retcode, 0);
				return true;
			}
			return false;
		}

		private void OnWebTouchRewardNotify(WebTouchRewardNotify notify)
		{
			// Notifications for other roles are ignored.
			if (notify.roleid == ((Player)LocalPlayer.GetInstance()).GetRoleId())
			{
				this.award.status = ItemData.AwardStatus.c;
				base.SetEnabled(true);
				if (this.StatusChanged != null)
				{
					this.StatusChanged();
				}
				ActivityManager.GetInstance().RaiseStatusChanged();
			}
		}

		public override void RequestReward(int rewardIndex)
		{
			// rewardIndex is ignored, since there is only one award.
			WebTouchGetReward webTouchGetReward = new WebTouchGetReward();
			CommandSender.Send(webTouchGetReward);
		}

		protected override void OnRewardObtained(int rewardIndex)
		{
			string text = this.Template.reward_hint;
			if (!ExtendedString.IsNullOrEmpty(text))
			{
				text = ItemData.FormatHint(text, this.Template.name, ItemData.GetName(this.award.config));
				SystemNotices.Post(text);
				Chat.MessageBoxService.Show(text);
			}
			this.award.status = ItemData.AwardStatus.b;
			if (this.StatusChanged != null)
			{
				this.StatusChanged();
			}
			ActivityManager.GetInstance().RaiseStatusChanged();
		}
	}
}
