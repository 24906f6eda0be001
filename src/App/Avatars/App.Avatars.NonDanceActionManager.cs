/*
 * Keeps the non-dance action templates loaded from metadata and turns them into player actions,
 * both when the local player starts one and when actions arrive for any player. A local command is
 * looked up by its command string and checked against the player's state, gender, selection and
 * item restrictions. It is then sent as a RoomAction through CommandSender. Incoming actions go
 * through TryApplyAction or CreateAction, which find the template by id, load its clips and build
 * the matching ActionState. Interactive actions can be queued per player and replayed later by
 * FlushPendingActions, and a lazily rebuilt cache holds each usable template's restriction result
 * for the local player.
 */
namespace App.Avatars
{
	using LANRAREL;
	using Inventory;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// There is a single instance, obtained through Instance(), because the constructor is private.
	/// </summary>
	internal class NonDanceActionManager
	{
		/// <summary>
		/// CreateAction casts a raw int to this enum. No member has the value 2, so a mode of 2
		/// reaches the default branch and yields null.
		/// </summary>
		public enum ActionMode
		{
			Single,

			Paired,

			Interactive = 3
		}

		/// <summary>
		/// One queued interactive action. It is keyed in pendingActions by the initiating player's
		/// id, and PlayerId repeats that key.
		/// </summary>
		private struct PendingAction
		{
			public int ActionId;

			public long PlayerId;

			public long TargetId;

			public int RoomActionType;
		}

		public delegate void ActionCallback();

		private static NonDanceActionManager instance;

		/// <summary>
		/// Holds at most one entry per initiating player id, because AddPendingAction overwrites an
		/// existing entry.
		/// </summary>
		private Dictionary<long, NonDanceActionManager.PendingAction> pendingActions;

		/// <summary>
		/// Keyed by command string alone. The player's gender is checked later, in
		/// CheckSingleAction and RebuildRestrictCache.
		/// </summary>
		private Dictionary<string, Metadata.NonDanceActionSingleTemplate> singleTemplates;

		/// <summary>
		/// Each command maps to four slots. The index is the initiator's gender (0 male, 1 female)
		/// plus 2 when the acceptor is female: slot 0 is male to male, 1 female to male, 2 male to
		/// female and 3 female to female. A slot that no template covers stays null.
		/// </summary>
		private Dictionary<string, Metadata.NonDanceActionInteractiveTemplate[]> interactiveTemplates;

		private Metadata.NonDanceActionMsgConfig messageConfig;

		/// <summary>
		/// Maps each template the local player can start to its restriction result;
		/// RebuildRestrictCache fills it.
		/// </summary>
		private Dictionary<Metadata.Template, int> restrictCache;

		public Action<int> ActionChanged;

		public readonly float ReachDistance = 6.1f;

		/// <summary>
		/// MarkCacheDirty and LoadTemplates set this flag, and the end of RebuildRestrictCache
		/// clears it.
		/// </summary>
		private bool cacheDirty;

		public NonDanceActionManager.ActionCallback onCleared;

		public IEnumerable<Metadata.NonDanceActionSingleTemplate> SingleTemplates()
		{
			return this.singleTemplates.Values;
		}

		public IEnumerable<Metadata.NonDanceActionInteractiveTemplate[]> InteractiveTemplateGroups()
		{
			return this.interactiveTemplates.Values;
		}

		public Metadata.NonDanceActionMsgConfig MessageConfig()
		{
			return this.messageConfig;
		}

		/// <summary>
		/// The cache is rebuilt only when it is marked dirty or was never built. A change to the
		/// local player's gender or items therefore shows up only after MarkCacheDirty is called.
		/// </summary>
		public Dictionary<Metadata.Template, int> RestrictCache()
		{
			if (this.cacheDirty || this.restrictCache == null)
			{
				this.RebuildRestrictCache();
			}
			return this.restrictCache;
		}

		private NonDanceActionManager()
		{
			this.pendingActions = new Dictionary<long, NonDanceActionManager.PendingAction>();
			this.singleTemplates = new Dictionary<string, Metadata.NonDanceActionSingleTemplate>();
			this.interactiveTemplates = new Dictionary<string, Metadata.NonDanceActionInteractiveTemplate[]>();
			// The message config is read once here; LoadTemplates does not read it again.
			this.messageConfig = Metadata.Config.Item<Metadata.NonDanceActionMsgConfig>();
		}

		/// <summary>
		/// Fills the lookup tables from metadata, in place of what an earlier load put there (the game
		/// loads them with each download of the templates). Duplicate single-template commands make
		/// Dictionary.Add throw.
		/// </summary>
		public void LoadTemplates()
		{
			this.singleTemplates.Clear();
			this.interactiveTemplates.Clear();
			this.MarkCacheDirty();
			IEnumerator<Metadata.NonDanceActionSingleTemplate> enumerator = Metadata.Template.Items<Metadata.NonDanceActionSingleTemplate>().GetEnumerator();
			{
				while (enumerator.MoveNext())
				{
					Metadata.NonDanceActionSingleTemplate current = enumerator.Current;
					this.singleTemplates.Add(current.command, current);
				}
			}
			IEnumerator<Metadata.NonDanceActionInteractiveTemplate> enumerator2 = Metadata.Template.Items<Metadata.NonDanceActionInteractiveTemplate>().GetEnumerator();
			{
				while (enumerator2.MoveNext())
				{
					Metadata.NonDanceActionInteractiveTemplate current2 = enumerator2.Current;
					Metadata.NonDanceActionInteractiveTemplate[] array;
					// The first template for a command creates its four-slot array. Later
					// templates with the same command fill further slots or overwrite ones already
					// set.
					if (!this.interactiveTemplates.TryGetValue(current2.command, out array))
					{
						array = new Metadata.NonDanceActionInteractiveTemplate[4];
						this.interactiveTemplates.Add(current2.command, array);
					}
					// Each gender pair writes to the slots it covers, and Both fans out. For
					// example, initiator Female with acceptor Both fills slots 1 and 3, and
					// initiator Both with acceptor Male fills slots 0 and 1. Any gender value
					// outside these three writes nothing.
					switch (current2.initiator_gender)
					{
					case Metadata.Gender.Male:
					{
						Metadata.Gender correspondingGender = current2.acceptor_gender;
						if (correspondingGender != Metadata.Gender.Male)
						{
							if (correspondingGender != Metadata.Gender.Female)
							{
								if (correspondingGender == Metadata.Gender.Both)
								{
									array[0] = current2;
									array[2] = current2;
								}
							}
							else
							{
								array[2] = current2;
							}
						}
						else
						{
							array[0] = current2;
						}
						break;
					}
					case Metadata.Gender.Female:
					{
						Metadata.Gender correspondingGender = current2.acceptor_gender;
						if (correspondingGender != Metadata.Gender.Male)
						{
							if (correspondingGender != Metadata.Gender.Female)
							{
								if (correspondingGender == Metadata.Gender.Both)
								{
									array[1] = current2;
									array[3] = current2;
								}
							}
							else
							{
								array[3] = current2;
							}
						}
						else
						{
							array[1] = current2;
						}
						break;
					}
					case Metadata.Gender.Both:
					{
						Metadata.Gender correspondingGender = current2.acceptor_gender;
						switch (correspondingGender)
						{
						case Metadata.Gender.Male:
							array[0] = current2;
							array[1] = current2;
							break;
						case Metadata.Gender.Female:
							array[2] = current2;
							array[3] = current2;
							break;
						case Metadata.Gender.Both:
							array[0] = current2;
							array[1] = current2;
							array[2] = current2;
							array[3] = current2;
							break;
						}
						break;
					}
					}
				}
			}
		}

		public bool TryGetSingleTemplate(string command, out Metadata.NonDanceActionSingleTemplate template)
		{
			if (this.singleTemplates.TryGetValue(command, out template))
			{
				return true;
			}
			return false;
		}

		public void MarkCacheDirty()
		{
			this.cacheDirty = true;
		}

		/// <summary>
		/// Picks the slot with the same index rule as LoadTemplates: 0 for a male local player, 1
		/// for any other, plus 2 when the selected player is female.
		/// </summary>
		public bool TryGetInteractiveTemplate(string command, out Metadata.NonDanceActionInteractiveTemplate template)
		{
			template = null;
			Metadata.NonDanceActionInteractiveTemplate[] array;
			if (this.interactiveTemplates.TryGetValue(command, out array))
			{
				int num;
				if (LocalPlayer.GetInstance().GetGender() == Metadata.Gender.Male)
				{
					num = 0;
				}
				else
				{
					num = 1;
				}
				if (LocalPlayer.GetInstance().GetSelectedPlayer() != null)
				{
					if (LocalPlayer.GetInstance().GetSelectedPlayer().GetGender() == Metadata.Gender.Female)
					{
						num += 2;
					}
					template = array[num];
				}
				else
				{
					// With nobody selected, the acceptor's gender is unknown. A template is given
					// only when the same object sits in both acceptor slots, as it does after a
					// template whose acceptor gender is Both.
					if (array[num] != array[num + 2])
					{
						return false;
					}
					template = array[num];
				}
			}
			return true;
		}

		/// <summary>
		/// Validates the template and then sends a RoomAction; message stays empty unless a check
		/// fails. Single actions go out with action type 0 and take the selected player as target
		/// when there is one. Interactive actions are sent only when the horn type is HornGreen;
		/// for any other horn type the method still returns true without sending.
		/// </summary>
		public bool TryExecuteAction(Metadata.BaseNonDanceActionTemplate template, out string message, bool force)
		{
			message = string.Empty;
			if (template is Metadata.NonDanceActionSingleTemplate)
			{
				Metadata.NonDanceActionSingleTemplate nonDanceActionSingleTemplate = template as Metadata.NonDanceActionSingleTemplate;
				if (!this.CheckSingleAction(nonDanceActionSingleTemplate, out message))
				{
					return false;
				}
				if (this.IsActionBlocked(template))
				{
					return false;
				}
				RoomAction roomAction = new RoomAction();
				roomAction.actiontype = 0;
				roomAction.actionid = nonDanceActionSingleTemplate.id;
				roomAction.actionnum = 1;
				if (LocalPlayer.GetInstance().GetSelectedPlayer() != null)
				{
					roomAction.targetroleid = LocalPlayer.GetInstance().GetSelectedPlayer().GetRoleId();
				}
				CommandSender.Send(roomAction);
			}
			else if (template is Metadata.NonDanceActionInteractiveTemplate)
			{
				Metadata.NonDanceActionInteractiveTemplate cmdTpl = template as Metadata.NonDanceActionInteractiveTemplate;
				if (!this.CheckInteractiveAction(cmdTpl, out message))
				{
					return false;
				}
				if (this.IsActionBlocked(template))
				{
					return false;
				}
				if (cmdTpl.hornType == Metadata.InteractiveNonDanceHornType.HornGreen)
				{
					this.SendInteractiveAction(cmdTpl, force, string.Empty);
				}
			}
			return true;
		}

		/// <summary>
		/// Same as TryExecuteAction with force set to false.
		/// </summary>
		public bool TryStartAction(Metadata.BaseNonDanceActionTemplate template, out string message)
		{
			return this.TryExecuteAction(template, out message, false);
		}

		private bool IsActionBlocked(Metadata.BaseNonDanceActionTemplate template)
		{
			return false;
		}

		/// <summary>
		/// The target role id is read from the selected player without a null check, so a player
		/// must be selected. In TryExecuteAction, CheckInteractiveAction has already made sure of
		/// that.
		/// </summary>
		private void SendInteractiveAction(Metadata.NonDanceActionInteractiveTemplate template, bool force, string text)
		{
			int restrictValue = ExtendedIDictionary.Get<Metadata.Template, int>(this.RestrictCache(), template, 0);
			RoomAction obj = new RoomAction();
			obj.actiontype = (sbyte)template.room_action_type;
			obj.actionid = template.id;
			obj.targetroleid = LocalPlayer.GetInstance().GetSelectedPlayer().GetRoleId();
			obj.actionnum = 1;
			CommandSender.Send(obj);
			Logger.Info("RoomAction Send!!! actiontype: {0}, actionid: {1}, targetroleid: {2}", new object[]
			{
				obj.actiontype,
				obj.actionid,
				obj.targetroleid
			});
		}

		private bool CheckSingleAction(Metadata.NonDanceActionSingleTemplate template, out string message)
		{
			LocalPlayer q = LocalPlayer.GetInstance();
			// A blocking state is reported as a download in progress when IsPending() is true, and as
			// another running action otherwise.
			if (q.IsActingOrPending())
			{
				if (q.IsPending())
				{
					message = this.messageConfig.error_downloading;
				}
				else
				{
					message = this.messageConfig.error_stop_other_action;
				}
				return false;
			}
			// An initiator gender of Both passes for everyone; any other value must equal the
			// local player's gender.
			if (template.initiator_gender != Metadata.Gender.Both && template.initiator_gender != LocalPlayer.GetInstance().GetGender())
			{
				message = this.messageConfig.error_wrong_gender;
				return false;
			}
			message = string.Empty;
			return true;
		}

		/// <summary>
		/// The checks run in this order, and the first one that fails sets the message: the player
		/// is busy, no player is selected, the selected player is in the market, a restriction is
		/// unmet. Unlike CheckSingleAction, a pending state gives the stop-other-action message.
		/// </summary>
		private bool CheckInteractiveAction(Metadata.NonDanceActionInteractiveTemplate template, out string message)
		{
			LocalPlayer q = LocalPlayer.GetInstance();
			if (q.IsActingOrPending())
			{
				message = this.messageConfig.error_stop_other_action;
				return false;
			}
			if (LocalPlayer.GetInstance().GetSelectedPlayer() == null)
			{
				message = this.messageConfig.error_no_selected_player;
				return false;
			}
			if (LocalPlayer.GetInstance().GetSelectedPlayer().IsInMarket())
			{
				message = this.messageConfig.error_in_mall;
				return false;
			}
			// Only a positive action_restrict names a restriction. A negative GetRestrictResult
			// blocks the action and reports that restriction's own invalid_description.
			if (template.action_restrict > 0)
			{
				Metadata.NonDanceActionRestrictTemplate nonDanceActionRestrictTemplate = Metadata.Template.GetValue(template.action_restrict) as Metadata.NonDanceActionRestrictTemplate;
				Logger.Assert(nonDanceActionRestrictTemplate != null);
				if (this.GetRestrictResult(nonDanceActionRestrictTemplate) < 0)
				{
					message = nonDanceActionRestrictTemplate.invalid_description;
					return false;
				}
			}
			message = string.Empty;
			return true;
		}

		/// <summary>
		/// Paired and Interactive both use interactive templates and differ only in the paired flag
		/// passed to ActionState.Create.
		/// </summary>
		public ActionState CreateAction(int actionId, int mode, Player owner, Player target)
		{
			switch ((NonDanceActionManager.ActionMode)mode)
			{
			case NonDanceActionManager.ActionMode.Single:
				return this.CreateSingleAction(actionId, owner, target);
			case NonDanceActionManager.ActionMode.Paired:
				return this.CreatePairedAction(actionId, owner, target);
			case NonDanceActionManager.ActionMode.Interactive:
				return this.CreateInteractiveAction(actionId, owner, target, false);
			default:
				return null;
			}
		}

		/// <summary>
		/// Calls LoadClip for each non-empty clip name of the four phases. Any gender other than
		/// Male takes the girl clips.
		/// </summary>
		public void ApplySingleAnimations(Metadata.NonDanceActionSingleTemplate template, Player player)
		{
			if (player.GetGender() == Metadata.Gender.Male)
			{
				if (!ExtendedString.IsNullOrEmpty(template.prepare_action_boy))
				{
					player.LoadClip(template.prepare_action_boy);
				}
				if (!ExtendedString.IsNullOrEmpty(template.stand_action_boy))
				{
					player.LoadClip(template.stand_action_boy);
				}
				if (!ExtendedString.IsNullOrEmpty(template.move_action_boy))
				{
					player.LoadClip(template.move_action_boy);
				}
				if (!ExtendedString.IsNullOrEmpty(template.end_action_boy))
				{
					player.LoadClip(template.end_action_boy);
				}
			}
			else
			{
				if (!ExtendedString.IsNullOrEmpty(template.prepare_action_girl))
				{
					player.LoadClip(template.prepare_action_girl);
				}
				if (!ExtendedString.IsNullOrEmpty(template.stand_action_girl))
				{
					player.LoadClip(template.stand_action_girl);
				}
				if (!ExtendedString.IsNullOrEmpty(template.move_action_girl))
				{
					player.LoadClip(template.move_action_girl);
				}
				if (!ExtendedString.IsNullOrEmpty(template.end_action_girl))
				{
					player.LoadClip(template.end_action_girl);
				}
			}
		}

		/// <summary>
		/// Initiator clips are loaded on the initiator and acceptor clips on the acceptor; empty
		/// names are skipped.
		/// </summary>
		public void ApplyInteractiveAnimations(Metadata.NonDanceActionInteractiveTemplate template, Player initiator, Player acceptor)
		{
			if (!ExtendedString.IsNullOrEmpty(template.prepare_action_initiator))
			{
				initiator.LoadClip(template.prepare_action_initiator);
			}
			if (!ExtendedString.IsNullOrEmpty(template.stand_action_initiator))
			{
				initiator.LoadClip(template.stand_action_initiator);
			}
			if (!ExtendedString.IsNullOrEmpty(template.move_action_initiator))
			{
				initiator.LoadClip(template.move_action_initiator);
			}
			if (!ExtendedString.IsNullOrEmpty(template.end_action_initiator))
			{
				initiator.LoadClip(template.end_action_initiator);
			}
			if (!ExtendedString.IsNullOrEmpty(template.prepare_action_acceptor))
			{
				acceptor.LoadClip(template.prepare_action_acceptor);
			}
			if (!ExtendedString.IsNullOrEmpty(template.stand_action_acceptor))
			{
				acceptor.LoadClip(template.stand_action_acceptor);
			}
			if (!ExtendedString.IsNullOrEmpty(template.move_action_acceptor))
			{
				acceptor.LoadClip(template.move_action_acceptor);
			}
			if (!ExtendedString.IsNullOrEmpty(template.end_action_acceptor))
			{
				acceptor.LoadClip(template.end_action_acceptor);
			}
		}

		/// <summary>
		/// Returns null in three cases: there is no owner, actionId is not a single template (the
		/// as cast yields null for other template types), or action_type is none of Instant,
		/// Persist and Move. Clips are loaded before the state is created.
		/// </summary>
		private ActionState CreateSingleAction(int actionId, Player owner, Player target)
		{
			if (owner == null)
			{
				return null;
			}
			Metadata.NonDanceActionSingleTemplate nonDanceActionSingleTemplate = Metadata.Template.GetValue(actionId) as Metadata.NonDanceActionSingleTemplate;
			if (nonDanceActionSingleTemplate == null)
			{
				return null;
			}
			this.ApplySingleAnimations(nonDanceActionSingleTemplate, owner);
			switch (nonDanceActionSingleTemplate.action_type)
			{
			case Metadata.ActionType.Instant:
				return ActionState.Create(owner, ActionStateKind.b, nonDanceActionSingleTemplate, target);
			case Metadata.ActionType.Persist:
				return ActionState.Create(owner, ActionStateKind.c, nonDanceActionSingleTemplate, target);
			case Metadata.ActionType.Move:
				return ActionState.Create(owner, ActionStateKind.d, nonDanceActionSingleTemplate, target);
			}
			return null;
		}

		/// <summary>
		/// Needs both an owner and a target; otherwise it follows the same rules as
		/// CreateSingleAction, with the interactive template.
		/// </summary>
		private ActionState CreateInteractiveAction(int actionId, Player owner, Player target, bool paired)
		{
			if (owner == null || target == null)
			{
				return null;
			}
			Metadata.NonDanceActionInteractiveTemplate nonDanceActionInteractiveTemplate = Metadata.Template.GetValue(actionId) as Metadata.NonDanceActionInteractiveTemplate;
			if (nonDanceActionInteractiveTemplate == null)
			{
				return null;
			}
			this.ApplyInteractiveAnimations(nonDanceActionInteractiveTemplate, owner, target);
			switch (nonDanceActionInteractiveTemplate.action_type)
			{
			case Metadata.ActionType.Instant:
				return ActionState.Create(owner, ActionStateKind.e, nonDanceActionInteractiveTemplate, target, paired);
			case Metadata.ActionType.Persist:
				return ActionState.Create(owner, ActionStateKind.f, nonDanceActionInteractiveTemplate, target, paired);
			case Metadata.ActionType.Move:
				return ActionState.Create(owner, ActionStateKind.g, nonDanceActionInteractiveTemplate, target, paired);
			}
			return null;
		}

		private ActionState CreatePairedAction(int actionId, Player owner, Player target)
		{
			return this.CreateInteractiveAction(actionId, owner, target, true);
		}

		/// <summary>
		/// An unknown id, or one that is not a restriction template, counts as no restriction and
		/// gives 0.
		/// </summary>
		public int GetRestrictResultById(int restrictId)
		{
			Metadata.NonDanceActionRestrictTemplate nonDanceActionRestrictTemplate = Metadata.Template.GetValue(restrictId) as Metadata.NonDanceActionRestrictTemplate;
			if (nonDanceActionRestrictTemplate == null)
			{
				return 0;
			}
			return this.GetRestrictResult(nonDanceActionRestrictTemplate);
		}

		/// <summary>
		/// A negative result means the local player fails the restriction, and 0 means it is met.
		/// Equip requires every listed id among the character's items, and Own requires a valid bag
		/// count above 0 for every listed id. Any other restriction type gives -1.
		/// </summary>
		public int GetRestrictResult(Metadata.NonDanceActionRestrictTemplate restrict)
		{
			LocalPlayer q = LocalPlayer.GetInstance();
			switch (restrict.restrict_type)
			{
			case Metadata.RestrictType.Equip:
			{
				int[] equip_id = restrict.equip_id;
				for (int i = 0; i < equip_id.Length; i++)
				{
					int id = equip_id[i];
					if (q.GetCharacter().GetItemById(id) == null)
					{
						return -1;
					}
				}
				break;
			}
			case Metadata.RestrictType.Own:
			{
				int[] equip_id = restrict.equip_id;
				for (int i = 0; i < equip_id.Length; i++)
				{
					int bagItemTemplateId = equip_id[i];
					int num = InventoryManager.CountValidByID(bagItemTemplateId);
					if (num <= 0)
					{
						return -1;
					}
				}
				break;
			}
			case Metadata.RestrictType.Consume:
			{
				// Consume looks only at the first listed id. A count of 3 returns 3, a count of 0
				// returns -1, and an empty list falls through to 0.
				int[] equip_id = restrict.equip_id;
				for (int i = 0; i < equip_id.Length; i++)
				{
					int bagItemTemplateId = equip_id[i];
					int num2 = InventoryManager.CountValidByID(bagItemTemplateId);
					if (num2 <= 0)
					{
						return -1;
					}
					return num2;
				}
				break;
			}
			default:
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Each single template the local player's gender can initiate is cached with its
		/// restriction result, and templates whose restriction fails are left out. For an
		/// interactive command, only the first slot in index order that passes both checks is
		/// cached. The break then moves on to the next command.
		/// </summary>
		public void RebuildRestrictCache()
		{
			if (this.restrictCache == null)
			{
				this.restrictCache = new Dictionary<Metadata.Template, int>();
			}
			this.restrictCache.Clear();
			Metadata.Gender gender = LocalPlayer.GetInstance().GetGender();
			foreach (Metadata.NonDanceActionSingleTemplate current in this.singleTemplates.Values)
			{
				if (current.initiator_gender == Metadata.Gender.Both || current.initiator_gender == gender)
				{
					int num = 0;
					if (current.action_restrict > 0)
					{
						num = this.GetRestrictResultById(current.action_restrict);
						if (num < 0)
						{
							continue;
						}
					}
					this.restrictCache[current] = num;
				}
			}
			foreach (Metadata.NonDanceActionInteractiveTemplate[] current2 in this.interactiveTemplates.Values)
			{
				Metadata.NonDanceActionInteractiveTemplate[] array = current2;
				for (int i = 0; i < array.Length; i++)
				{
					Metadata.NonDanceActionInteractiveTemplate nonDanceActionInteractiveTemplate = array[i];
					if (nonDanceActionInteractiveTemplate != null)
					{
						if (nonDanceActionInteractiveTemplate.initiator_gender == Metadata.Gender.Both || nonDanceActionInteractiveTemplate.initiator_gender == gender)
						{
							int num = 0;
							if (nonDanceActionInteractiveTemplate.action_restrict > 0)
							{
								num = this.GetRestrictResultById(nonDanceActionInteractiveTemplate.action_restrict);
								if (num < 0)
								{
									continue;
								}
							}
							this.restrictCache[nonDanceActionInteractiveTemplate] = num;
							break;
						}
					}
				}
			}
			this.cacheDirty = false;
		}

		public static void SendRoomActionEnd(sbyte actionType)
		{
			RoomActionEnd obj = new RoomActionEnd();
			CommandSender.Send(obj);
			Logger.Info("RoomActionEnd!!!!!!!!!!", new object[0]);
		}

		/// <summary>
		/// Returns false only when playerId is not a known player; otherwise it returns true
		/// whether or not the action started. A targetId of 0 means there is no target. For room
		/// action type 1, nothing starts if either player is in the market, and a RoomActionEnd is
		/// sent when the initiator is the local player.
		/// </summary>
		public bool TryApplyAction(int actionId, sbyte roomActionType, long playerId, long targetId, bool isPending)
		{
			Player player = PlayerManager.GetInstance().GetPlayer(playerId);
			if (player != null)
			{
				Player target = null;
				if (targetId != 0L)
				{
					target = PlayerManager.GetInstance().GetPlayer(targetId);
				}
				bool flag = roomActionType == 1 || roomActionType == 1;
				if (flag && (player.IsInMarket() || (target != null && target.IsInMarket())))
				{
					if (player is LocalPlayer)
					{
						NonDanceActionManager.SendRoomActionEnd(0);
					}
					Logger.Info("player in mall, action does not create", new object[0]);
				}
				else
				{
					player.StartAction(actionId, roomActionType, target, isPending);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Replays queued actions only when both players and their GetCharacter() data exist. Entries that
		/// can't be applied are dropped, because the whole queue is cleared afterwards.
		/// </summary>
		public void FlushPendingActions()
		{
			IEnumerator<KeyValuePair<long, NonDanceActionManager.PendingAction>> enumerator = this.pendingActions.GetEnumerator();
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<long, NonDanceActionManager.PendingAction> current = enumerator.Current;
					long key = current.Key;
					long targetId = current.Value.TargetId;
					int actionId = current.Value.ActionId;
					int roomActionType = current.Value.RoomActionType;
					Player player = PlayerManager.GetInstance().GetPlayer(key);
					if (player != null)
					{
						if (player.GetCharacter() != null)
						{
							Player target = PlayerManager.GetInstance().GetPlayer(targetId);
							if (target != null)
							{
								if (target.GetCharacter() != null)
								{
									this.TryApplyAction(actionId, (sbyte)roomActionType, key, targetId, true);
								}
							}
						}
					}
				}
			}
			// Clearing after the loop rather than inside it avoids changing the dictionary while
			// it is being enumerated.
			this.pendingActions.Clear();
		}

		/// <summary>
		/// Only room action type 3 is queued, and other types are ignored. A second action for the
		/// same player replaces the first.
		/// </summary>
		public void AddPendingAction(long playerId, long targetId, int actionId, int roomActionType)
		{
			if (roomActionType != 3)
			{
				return;
			}
			NonDanceActionManager.PendingAction p = default(NonDanceActionManager.PendingAction);
			p.PlayerId = playerId;
			p.ActionId = actionId;
			p.TargetId = targetId;
			p.RoomActionType = roomActionType;
			NonDanceActionManager.PendingAction value = p;
			if (this.pendingActions.ContainsKey(playerId))
			{
				this.pendingActions[playerId] = value;
			}
			else
			{
				this.pendingActions.Add(playerId, value);
			}
		}

		/// <summary>
		/// Queues the running action of each player whose action id is an interactive template, and
		/// AddPendingAction keeps only those of room action type 3. The owner and target of each
		/// such state are dereferenced, so both must be set.
		/// </summary>
		public void RefreshPendingActions()
		{
			IEnumerable<Player> players = PlayerManager.GetInstance();
			IEnumerator<Player> enumerator = players.GetEnumerator();
			{
				while (enumerator.MoveNext())
				{
					Player current = enumerator.Current;
					if (current != null)
					{
						ActionState state = current.GetAction();
						if (state != null)
						{
							Metadata.NonDanceActionInteractiveTemplate nonDanceActionInteractiveTemplate = Metadata.Template.GetValue(state.GetActionId()) as Metadata.NonDanceActionInteractiveTemplate;
							if (nonDanceActionInteractiveTemplate != null)
							{
								long num = state.GetOwner().GetRoleId();
								long num2 = state.GetTarget().GetRoleId();
								this.AddPendingAction(num, num2, state.GetActionId(), nonDanceActionInteractiveTemplate.room_action_type);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes the entry keyed by playerId. If there is none, it removes the first entry whose
		/// target is playerId instead.
		/// </summary>
		public void RemovePendingAction(long playerId)
		{
			if (this.pendingActions.ContainsKey(playerId))
			{
				this.pendingActions.Remove(playerId);
			}
			else
			{
				IEnumerator<KeyValuePair<long, NonDanceActionManager.PendingAction>> enumerator = this.pendingActions.GetEnumerator();
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<long, NonDanceActionManager.PendingAction> current = enumerator.Current;
						if (current.Value.TargetId == playerId)
						{
							this.pendingActions.Remove(current.Key);
							// Breaking right after Remove keeps the enumerator from advancing over
							// a changed dictionary, which would throw.
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the first interactive template whose restriction is fully met (result 0) and
		/// whose list contains the item in equipment slot 56 of the local character. Returns null
		/// if there is no character, no item in that slot or no match. A Consume restriction with a
		/// positive count returns that count rather than 0, so it never matches here.
		/// </summary>
		public Metadata.NonDanceActionInteractiveTemplate FindInteractiveForEquip()
		{
			if (LocalPlayer.GetInstance().GetCharacter() == null)
			{
				return null;
			}
			ItemDisplay itemDisplay = LocalPlayer.GetInstance().GetCharacter().GetSlot(56);
			if (itemDisplay == null)
			{
				return null;
			}
			foreach (Metadata.NonDanceActionInteractiveTemplate current in Metadata.Template.Items<Metadata.NonDanceActionInteractiveTemplate>())
			{
				Metadata.NonDanceActionRestrictTemplate nonDanceActionRestrictTemplate = null;
				if (current.action_restrict > 0)
				{
					Metadata.NonDanceActionRestrictTemplate nonDanceActionRestrictTemplate2 = Metadata.Template.GetValue(current.action_restrict) as Metadata.NonDanceActionRestrictTemplate;
					nonDanceActionRestrictTemplate = nonDanceActionRestrictTemplate2;
					if (nonDanceActionRestrictTemplate2 != null)
					{
						if (nonDanceActionRestrictTemplate.equip_id != null)
						{
							if (nonDanceActionRestrictTemplate.equip_id.Length > 0)
							{
								if (this.GetRestrictResult(nonDanceActionRestrictTemplate) == 0)
								{
									int[] equip_id = nonDanceActionRestrictTemplate.equip_id;
									for (int i = 0; i < equip_id.Length; i++)
									{
										int num = equip_id[i];
										if (num == itemDisplay.ID)
										{
											return current;
										}
									}
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The instance is created on the first call, and later calls return the same object.
		/// </summary>
		public static NonDanceActionManager Instance()
		{
			if (NonDanceActionManager.instance == null)
			{
				NonDanceActionManager.instance = new NonDanceActionManager();
			}
			return NonDanceActionManager.instance;
		}
	}
}
