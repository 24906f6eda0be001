/*
 * Keeps the client's list of live activities, builds one status object per activity template, and
 * routes server messages to those objects. Entries come from the list notification, from
 * config-defined fake activities, or from certain detail notifications, and all of them go through
 * AddOrUpdateActivity, which keeps Activities sorted and in step with ActivitiesById. Every other
 * registered message is offered to each activity. A message that no activity claims is buffered
 * and replayed after the next list notification or fake-activity load, since it may have arrived
 * before its activity existed. Listeners subscribe to status, reward and list-change events, and
 * EnsureInstance creates the single shared instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App;
using App.Avatars;
using LANRAREL;
using LANRAREL.Rpcdata;
using Metadata;

namespace Inventory
{
	public class ActivityManager
	{
		public delegate void ActivityRewardHandler(int activityId);

		/// <summary>
		/// Per-type cap used by TrimPending, compared with &gt;, so up to eleven of the newest
		/// messages of each type survive a trim.
		/// </summary>
		private const int MaxPendingPerType = 10;

		/// <summary>
		/// TrimPending does nothing until the buffer holds this many messages.
		/// </summary>
		private const int MaxPendingMessages = 100;

		/// <summary>
		/// Set by AddOrUpdateActivity whenever an activity lands at a new position, which is always
		/// the case for a new one; cleared only when RaiseListChanged reaches a listener.
		/// </summary>
		public bool NeedsRefresh;

		/// <summary>
		/// Sorted best first by IActivityStatus.CompareTo: activities inside their time range come
		/// before the rest, then higher template priority comes first. Holds the same objects as
		/// ActivitiesById.
		/// </summary>
		public List<IActivityStatus> Activities = new List<IActivityStatus>();

		/// <summary>
		/// Keyed by template id, not by the server instance id that FindByInstanceId searches.
		/// </summary>
		public Dictionary<int, IActivityStatus> ActivitiesById = new Dictionary<int, IActivityStatus>();

		private System.Action statusChanged;

		private ActivityManager.ActivityRewardHandler rewardObtained;

		private ActivityManager.ActivityRewardHandler listChanged;

		/// <summary>
		/// Commands and protocols that no activity claimed, oldest first, waiting for
		/// ReplayPending.
		/// </summary>
		private List<object> pendingMessages = new List<object>();

		private static ActivityManager instance;

		/// <summary>
		/// Each construction registers its own set of handlers; EnsureInstance constructs only when
		/// no instance is stored.
		/// </summary>
		public ActivityManager()
		{
			this.RegisterHandlers();
		}

		/// <summary>
		/// The add and remove methods are serialized by the Synchronized attribute, which locks on
		/// this instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void AddStatusListener(System.Action listener)
		{
			this.statusChanged = (System.Action)Delegate.Combine(this.statusChanged, listener);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void RemoveStatusListener(System.Action listener)
		{
			this.statusChanged = (System.Action)Delegate.Remove(this.statusChanged, listener);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void AddRewardListener(ActivityManager.ActivityRewardHandler listener)
		{
			this.rewardObtained = (ActivityManager.ActivityRewardHandler)Delegate.Combine(this.rewardObtained, listener);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void RemoveRewardListener(ActivityManager.ActivityRewardHandler listener)
		{
			this.rewardObtained = (ActivityManager.ActivityRewardHandler)Delegate.Remove(this.rewardObtained, listener);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void AddListChangeListener(ActivityManager.ActivityRewardHandler listener)
		{
			this.listChanged = (ActivityManager.ActivityRewardHandler)Delegate.Combine(this.listChanged, listener);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void RemoveListChangeListener(ActivityManager.ActivityRewardHandler listener)
		{
			this.listChanged = (ActivityManager.ActivityRewardHandler)Delegate.Remove(this.listChanged, listener);
		}

		public static void EnsureInstance()
		{
			if (ActivityManager.GetInstance() == null)
			{
				ActivityManager.SetInstance(new ActivityManager());
			}
		}

		public void RequestActivityList()
		{
			CommandSender.Send(new ActivityGetList
			{
				roleid = LocalPlayer.GetInstance().GetRoleId()
			});
		}

		public IActivityStatus GetActivityById(int id)
		{
			IActivityStatus result;
			if (!this.ActivitiesById.TryGetValue(id, out result))
			{
				result = null;
			}
			return result;
		}

		/// <summary>
		/// True when at least one activity inside its time range reports status c from GetStatus;
		/// hidden or disabled activities count only when includeHidden is set. The calls go through
		/// IActivityStatus references, so the base IsInTimeRange and IsVisible run even where a
		/// subclass hides them with new int versions, while GetStatus dispatches to the overrides.
		/// </summary>
		public bool HasClaimable(bool includeHidden)
		{
			foreach (IActivityStatus current in this.Activities)
			{
				if ((includeHidden || current.IsVisible()) && current.IsInTimeRange() && current.GetStatus() == ItemData.AwardStatus.c)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the live sorted list itself; a caller that modifies it breaks the pairing with
		/// ActivitiesById.
		/// </summary>
		public List<IActivityStatus> GetActivities()
		{
			return this.Activities;
		}

		/// <summary>
		/// Linear search by server instance id, used for reward replies; returns null when nothing
		/// matches.
		/// </summary>
		public IActivityStatus FindByInstanceId(int instanceId)
		{
			foreach (IActivityStatus current in this.Activities)
			{
				if (current.GetInstanceId() == instanceId)
				{
					return current;
				}
			}
			return null;
		}

		/// <summary>
		/// Types 8700 and 2821 get dedicated handlers; every other listed type goes to the shared
		/// OnCommand or OnProtocol path, which offers it to each activity.
		/// </summary>
		public void RegisterHandlers()
		{
			MessageDispatcher.AddProtocolHandler("ActivityManager", 8700, 3000, new MessageDispatcher.ProtocolHandler(this.OnActivityListNotify));
			MessageDispatcher.AddCommandHandler("ActivityManager", 2821, 3000, new MessageDispatcher.CommandHandler(this.OnObtainRewardResult));
			this.RegisterCommandHandler(2816);
			this.RegisterCommandHandler(2823);
			this.RegisterCommandHandler(2900);
			this.RegisterCommandHandler(2804);
			this.RegisterCommandHandler(2806);
			this.RegisterCommandHandler(3701);
			this.RegisterCommandHandler(3702);
			this.RegisterCommandHandler(3703);
			this.RegisterCommandHandler(3704);
			this.RegisterCommandHandler(3705);
			this.RegisterCommandHandler(3706);
			this.RegisterCommandHandler(3707);
			this.RegisterCommandHandler(2825);
			this.RegisterCommandHandler(2826);
			this.RegisterCommandHandler(4302);
			this.RegisterCommandHandler(2831);
			this.RegisterCommandHandler(2833);
			this.RegisterCommandHandler(2835);
			this.RegisterCommandHandler(2837);
			this.RegisterCommandHandler(2840);
			this.RegisterCommandHandler(2841);
			this.RegisterCommandHandler(2838);
			this.RegisterCommandHandler(2839);
			this.RegisterProtocolHandler(10013);
			this.RegisterProtocolHandler(8980);
			this.RegisterCommandHandler(3604);
			this.RegisterCommandHandler(3606);
			this.RegisterCommandHandler(3607);
			this.RegisterCommandHandler(3602);
			this.RegisterCommandHandler(3200);
			this.RegisterCommandHandler(3202);
			this.RegisterCommandHandler(3525);
			this.RegisterCommandHandler(3524);
		}

		/// <summary>
		/// Converts the text to Unix seconds after converting it to universal time. Returns -1 for
		/// null, empty or unparseable input, which callers read as not set.
		/// </summary>
		private int ParseTime(string time)
		{
			if (time == null || time == string.Empty)
			{
				return -1;
			}
			int result = 0;
			try
			{
				DateTime dateTime = DateTime.Parse(time);
				dateTime = dateTime.ToUniversalTime();
				TimeSpan timeSpan = dateTime - new DateTime(1970, 1, 1);
				result = (int)timeSpan.TotalSeconds;
			}
			catch (Exception)
			{
				UnityEngine.Debug.Log("Error when converter fake activity date:" + ((time == null) ? "null" : time));
				return -1;
			}
			return result;
		}

		/// <summary>
		/// Adds the first configured fake activity with this id; if no entry matches, nothing
		/// happens.
		/// </summary>
		private void LoadFakeActivityById(int id)
		{
			FakeActivityConfig fakeActivityConfig = Config.Item<FakeActivityConfig>();
			FakeActivityConfig.Infomation[] fake_activities = fakeActivityConfig.fake_activities;
			for (int i = 0; i < fake_activities.Length; i++)
			{
				FakeActivityConfig.Infomation info = fake_activities[i];
				if (info.id == id)
				{
					this.AddFakeActivity(info);
					return;
				}
			}
		}

		/// <summary>
		/// The default begin is one minute before server now, and the default end is begin plus the
		/// configured default duration: with now 1000 and duration 3600, begin is 940 and end is
		/// 4540. An entry whose show time is still in the future is skipped; a missing show time
		/// parses to -1 and so never blocks the entry.
		/// </summary>
		private void AddFakeActivity(FakeActivityConfig.Infomation info)
		{
			FakeActivityConfig fakeActivityConfig = Config.Item<FakeActivityConfig>();
			int num = Game.Instance.CurrentTimeServer - 60;
			int num2 = this.ParseTime(info.date_begin);
			if (num2 < 0)
			{
				num2 = num;
			}
			int num3 = this.ParseTime(info.date_end);
			if (num3 < 0)
			{
				num3 = num2 + fakeActivityConfig.default_activity_duration;
			}
			int num4 = this.ParseTime(info.date_show);
			if (num4 > Game.Instance.CurrentTimeServer)
			{
				return;
			}
			this.AddOrUpdateActivity(info.id, new ActivityInfo
			{
				activity_id = info.id,
				begin_time = num2,
				end_time = num3
			});
		}

		public void LoadFakeActivities()
		{
			FakeActivityConfig fakeActivityConfig = Config.Item<FakeActivityConfig>();
			if (fakeActivityConfig != null && fakeActivityConfig.fake_activities != null)
			{
				FakeActivityConfig.Infomation[] fake_activities = fakeActivityConfig.fake_activities;
				for (int i = 0; i < fake_activities.Length; i++)
				{
					FakeActivityConfig.Infomation info = fake_activities[i];
					this.AddFakeActivity(info);
				}
			}
			// Buffered messages are replayed now because their activities may only just have been
			// created.
			this.ReplayPending();
		}

		private void RegisterProtocolHandler(int type)
		{
			MessageDispatcher.AddProtocolHandler("ActivityManager", type, 3000, new MessageDispatcher.ProtocolHandler(this.OnProtocol));
		}

		private void RegisterCommandHandler(int type)
		{
			MessageDispatcher.AddCommandHandler("ActivityManager", type, 3000, new MessageDispatcher.CommandHandler(this.OnCommand));
		}

		/// <summary>
		/// Every activity sees the protocol, even after one has claimed it; this handler always
		/// returns false.
		/// </summary>
		private bool OnProtocol(LANRAREL.IO.Protocol protocol)
		{
			bool flag = false;
			foreach (IActivityStatus current in this.Activities)
			{
				flag |= current.HandleProtocol(protocol);
			}
			if (!flag)
			{
				this.pendingMessages.Add(protocol);
				this.TrimPending();
			}
			return false;
		}

		/// <summary>
		/// The buffer is cleared before replay because OnCommand and OnProtocol add back any
		/// message that is still unclaimed; replay keeps the original order.
		/// </summary>
		private void ReplayPending()
		{
			List<object> list = ExtendedEnumerable.ToList<object>(this.pendingMessages);
			this.pendingMessages.Clear();
			foreach (object current in list)
			{
				if (current is Command)
				{
					this.OnCommand(current as Command);
				}
				else if (current is LANRAREL.IO.Protocol)
				{
					this.OnProtocol(current as LANRAREL.IO.Protocol);
				}
			}
		}

		/// <summary>
		/// Walks from newest to oldest, counting messages per runtime type and nulling each one
		/// beyond the cap, so the newest survive. It then compacts the survivors forward in order
		/// and cuts the tail. Example: 100 messages, 30 of one type and 70 of another, keep 11 of
		/// each and leave 22.
		/// </summary>
		private void TrimPending()
		{
			if (this.pendingMessages.Count < MaxPendingMessages)
			{
				return;
			}
			Dictionary<Type, int> dictionary = new Dictionary<Type, int>();
			int count = this.pendingMessages.Count;
			int num = 0;
			for (int i = count - 1; i >= 0; i--)
			{
				int num2 = 0;
				if (!dictionary.TryGetValue(this.pendingMessages[i].GetType(), out num2))
				{
					dictionary.Add(this.pendingMessages[i].GetType(), 0);
				}
				if (num2 > MaxPendingPerType)
				{
					this.pendingMessages[i] = null;
				}
				else
				{
					dictionary[this.pendingMessages[i].GetType()]++;
				}
			}
			for (int j = 0; j < count; j++)
			{
				if (this.pendingMessages[j] == null)
				{
					num++;
				}
				else if (num > 0)
				{
					// num counts the nulls seen so far, so each survivor shifts back by that many
					// places.
					this.pendingMessages[j - num] = this.pendingMessages[j];
				}
			}
			if (num > 0)
			{
				this.pendingMessages.RemoveRange(count - num, num);
			}
			dictionary = null;
		}

		/// <summary>
		/// Some notifications create or load their activity before dispatch, so the new object
		/// receives this same command in the loop below.
		/// </summary>
		private bool OnCommand(Command command)
		{
			if (command is ActivityOpenServerDetailNotify)
			{
				ActivityOpenServerDetailNotify activityOpenServerDetailNotify = command as ActivityOpenServerDetailNotify;
				// Created only when the id is unknown, with just the template and instance ids; an
				// existing entry is left to its own HandleCommand.
				if (this.GetActivityById(activityOpenServerDetailNotify.activity_id) == null)
				{
					this.AddOrUpdateActivity(activityOpenServerDetailNotify.activity_id, new ActivityInfo
					{
						activity_id = activityOpenServerDetailNotify.activity_id,
						id = activityOpenServerDetailNotify.id
					});
				}
			}
			else if (command is ActivityMaintainCompensationDetailNotify)
			{
				ActivityMaintainCompensationDetailNotify activityMaintainCompensationDetailNotify = command as ActivityMaintainCompensationDetailNotify;
				if (this.GetActivityById(activityMaintainCompensationDetailNotify.detail.activity_id) == null)
				{
					this.AddOrUpdateActivity(activityMaintainCompensationDetailNotify.detail.activity_id, new ActivityInfo
					{
						activity_id = activityMaintainCompensationDetailNotify.detail.activity_id,
						id = activityMaintainCompensationDetailNotify.detail.id
					});
				}
			}
			else if (command is SignUpStatusNotify)
			{
				// Loads the fake activity with this config id; AddOrUpdateActivity re-sorts it if
				// it is already present.
				this.LoadFakeActivityById(2800004);
			}
			else if (command is ActivityAccumulateChargeNotify)
			{
				this.LoadFakeActivityById(2800102);
			}
			else if (command is ActivityAccumulateComsumeNotify)
			{
				this.LoadFakeActivityById(2800006);
			}
			bool flag = false;
			foreach (IActivityStatus current in this.Activities)
			{
				flag |= current.HandleCommand(command);
			}
			// An unclaimed command is kept for replay after the next list notification or
			// fake-activity load.
			if (!flag)
			{
				this.pendingMessages.Add(command);
				this.TrimPending();
			}
			return false;
		}

		/// <summary>
		/// Applies each listed entry and fires the list change if any position moved. It then
		/// replays buffered messages, since newly listed activities may claim them, and flags the
		/// activity ad board for refresh.
		/// </summary>
		private bool OnActivityListNotify(LANRAREL.IO.Protocol protocol)
		{
			ActivityListNotify activityListNotify = protocol as ActivityListNotify;
			foreach (ActivityInfo current in activityListNotify.activities)
			{
				this.AddOrUpdateActivity(current.activity_id, current);
			}
			if (this.NeedsRefresh)
			{
				this.RaiseListChanged();
			}
			this.ReplayPending();
			Chat.ActivityAdBoardController adBoard = Data.UIControllerProvider.GetActivityAdBoardController();
			adBoard.SetNeedsRefresh(true);
			return false;
		}

		/// <summary>
		/// Matches the reply by instance id. Reward listeners are raised with that instance id even
		/// when no activity matches, and the activity's own StatusChanged fires after its result
		/// has been applied.
		/// </summary>
		private bool OnObtainRewardResult(Command command)
		{
			ActivityObtainReward_Re activityObtainReward_Re = command as ActivityObtainReward_Re;
			IActivityStatus activity = this.FindByInstanceId(activityObtainReward_Re.id);
			if (activity != null)
			{
				activity.HandleRewardResult(activityObtainReward_Re.retcode, activityObtainReward_Re.index);
			}
			this.RaiseRewardObtained(activityObtainReward_Re.id);
			if (activity != null && activity.StatusChanged != null)
			{
				activity.StatusChanged();
			}
			return false;
		}

		/// <summary>
		/// A new id needs an ActivityTemplate, otherwise the call does nothing. A known id is taken
		/// out of Activities and reinserted after ApplyActivityInfo, since new times or a new
		/// priority can change its rank.
		/// </summary>
		private void AddOrUpdateActivity(int activityId, ActivityInfo info)
		{
			IActivityStatus activity = null;
			int num = -1;
			if (!this.ActivitiesById.ContainsKey(activityId))
			{
				ActivityTemplate activityTemplate = Template.GetValue(activityId) as ActivityTemplate;
				if (activityTemplate != null)
				{
					// Template is set before Initialize because subclass Initialize methods read
					// it.
					activity = this.CreateActivity(activityTemplate);
					activity.SetEnabled(true);
					activity.Template = activityTemplate;
					this.ActivitiesById.Add(activityId, activity);
					activity.Initialize();
				}
				else
				{
					return;
				}
			}
			else
			{
				activity = this.ActivitiesById[activityId];
				num = this.Activities.IndexOf(activity);
				this.Activities.RemoveAt(num);
			}
			if (info != null)
			{
				activity.ApplyActivityInfo(info);
			}
			int num2 = 0;
			// Inserts before the first entry that ranks below the activity, which keeps the list
			// best first and places equals in arrival order. Example: with ranks [in range p5, in
			// range p2, out p9], a new in-range p2 goes to index 2, after the existing p2.
			for (num2 = 0; num2 < this.Activities.Count; num2++)
			{
				if (this.Activities[num2].CompareTo(activity) < 0)
				{
					break;
				}
			}
			this.Activities.Insert(num2, activity);
			// num is -1 for a new activity, so a new one always sets NeedsRefresh.
			if (num2 != num)
			{
				this.NeedsRefresh = true;
			}
			// Updating an existing activity with fresh info notifies reward listeners with its
			// template id.
			if (num >= 0 && info != null)
			{
				this.RaiseRewardObtained(info.activity_id);
			}
		}

		/// <summary>
		/// Picks the status class that matches the template's runtime type; the checks run in
		/// order, so the first match wins. Any other template gets a plain IActivityStatus with the
		/// base behavior.
		/// </summary>
		private IActivityStatus CreateActivity(ActivityTemplate activityTemplate)
		{
			if (activityTemplate is StartServerActivityTemplate)
			{
				return new StartServerActivity();
			}
			if (activityTemplate is HappPartyActivityTemplate)
			{
				return new HappyPartyActivity();
			}
			if (activityTemplate is CompensateActivityTemplate)
			{
				return new CompensateActivity();
			}
			if (activityTemplate is GiftCardActivityTemplate)
			{
				return new GiftCardActivity();
			}
			if (activityTemplate is DailySignActivityTemplate)
			{
				return new DailySignActivity();
			}
			if (activityTemplate is InvitationActivityTemplate)
			{
				return new InvitationActivity();
			}
			if (activityTemplate is AccumulateValueActivityTemplate)
			{
				return new RechargeActivity();
			}
			if (activityTemplate is SceneAwardActivityTemplate)
			{
				return new SceneAwardActivity();
			}
			if (activityTemplate is UpgradeAwardActivityTemplate)
			{
				return new UpgradeAwardActivity();
			}
			if (activityTemplate is RankingListActivityTemplate)
			{
				return new RankingListActivity();
			}
			if (activityTemplate is WebTouchTrialActivityTemplate)
			{
				return new WebTouchActivity();
			}
			if (activityTemplate is DivineTuneActivityTemplate)
			{
				return new DivineTuneActivity();
			}
			if (activityTemplate is ValueAwardCumulativeActivityTemplate)
			{
				return new ValueAwardActivity();
			}
			return new IActivityStatus();
		}

		public void RaiseRewardObtained(int activityId)
		{
			if (this.rewardObtained != null)
			{
				this.rewardObtained(activityId);
			}
		}

		/// <summary>
		/// Passes -1 as the id. NeedsRefresh is cleared only when a listener exists, so a change
		/// nobody hears stays pending.
		/// </summary>
		private void RaiseListChanged()
		{
			if (this.listChanged != null)
			{
				this.listChanged(-1);
				this.NeedsRefresh = false;
			}
		}

		public void Reset()
		{
			this.ClearAll();
		}

		/// <summary>
		/// Clears the entries and the buffered messages but keeps listeners and registered
		/// handlers.
		/// </summary>
		private void ClearAll()
		{
			this.Activities.Clear();
			this.ActivitiesById.Clear();
			this.pendingMessages.Clear();
		}

		/// <summary>
		/// Listener exceptions are logged, not rethrown; a throwing listener also stops later
		/// listeners in the same chain from running.
		/// </summary>
		public void RaiseStatusChanged()
		{
			if (this.statusChanged != null)
			{
				try
				{
					this.statusChanged();
				}
				catch (Exception ex)
				{
					UnityEngine.Debug.Log(string.Concat(new string[]
					{
						"Exception while TriggerActivityAwardStatusChange:",
						ex.GetType().ToString(),
						ex.Message,
						"\r\n",
						ex.StackTrace
					}));
				}
			}
		}

		private static void SetInstance(ActivityManager manager)
		{
			ActivityManager.instance = manager;
		}

		public static ActivityManager GetInstance()
		{
			return ActivityManager.instance;
		}
	}
}
