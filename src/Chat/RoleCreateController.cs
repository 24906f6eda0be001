/*
 * Drives character creation. SetVisible loads the UI and OnFinishShow shows the selection.
 * SelectRole takes a 1-based index, sets the pattern, reloads the preview model in a coroutine,
 * shows the confirmation and asks the server for a random name. CreateRole sends the typed name
 * with the pattern's gender and five equipment pieces, and the handlers registered in the
 * constructor answer the random-name and CreateRole_Re replies. Animations for the chosen pattern
 * go through a queue that a single coroutine plays.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using App;
using App.Avatars;
using Data;
using Metadata;
using UnityEngine;

namespace Chat
{
	class RoleCreateController : Data.UIControllerBase
	{
		UIRoleCreateRoomRoot m_RoleCreateRoom;
		CharacterDisplay m_Player;
		bool isPlayingAnim = false;
		Inventory.RoleCreateState _RoleCreate = new Inventory.RoleCreateState();
		List<string> pendingAnims = new List<string>();

		public RoleCreateController(string name)
			: base(name)
		{
			// Protocol 92 is handled by GetRandomRoleName.
			MessageDispatcher.AddProtocolHandler(name, 92, MessageDispatcher.SmallLimit, GetRandomRoleName);
			MessageDispatcher.AddProtocolHandler(name, LANRAREL.CreateRole_Re.PROTOCOL_TYPE, MessageDispatcher.SmallLimit, OnRoleCreated);
		}

		/// <summary>
		/// A refused name shows the server's error; a new role becomes the local player and the
		/// world is entered again with it.
		/// </summary>
		private bool OnRoleCreated(LANRAREL.IO.Protocol protocol)
		{
			LANRAREL.CreateRole_Re answer = (LANRAREL.CreateRole_Re)protocol;
			if (answer.retcode != 0)
			{
				MessageBoxService.ShowError(answer.retcode);
				return true;
			}
			Data.Session.GetInstance().SetRoleId(answer.roleid);
			// The new role's name and gender build the local player, which then takes the brief
			// role info.
			new LocalPlayer(answer.roleinfo.name.ToString(), (Metadata.Gender)answer.gender).ApplyBriefInfo(answer.roleinfo);
			RoleCreateRoom2.Enter();
			return true;
		}

		/// <summary>
		/// Asks the server for the role with the name typed and the chosen pattern's pieces.
		/// </summary>
		public void CreateRole()
		{
			RoleCreateConfig.RoleCreatePattern pattern = Inventory.RoleCreateState.GetConfig().patterns[_RoleCreate.GetPattern()];
			LANRAREL.CreateRole request = new LANRAREL.CreateRole { rolename = new LANRAREL.Common.Octets(_RoleCreate.GetName()), gender = (sbyte)pattern.gender };
			// The ids are added in this order: head, face, upper, lower, foot.
			foreach (int id in new int[] { pattern.head, pattern.face, pattern.upper, pattern.lower, pattern.foot })
			{
				request.equipment.Add(new LANRAREL.Rpcdata.GInventory { id = id });
			}
			CommandSender.Send(request);
		}

		private bool GetRandomRoleName(LANRAREL.IO.Protocol protocol)
		{
			LANRAREL.RandomRoleName_Re retProtocol = protocol as LANRAREL.RandomRoleName_Re;

			if (m_RoleCreateRoom != null)
			{
				m_RoleCreateRoom.SetNameText(retProtocol.rolename.ToString());
			}

			// Returns false, where OnRoleCreated returns true.
			return false;
		}

		public void ResetSelection()
		{
			// Nothing is reset before a pattern has been chosen.
			if (_RoleCreate.HasPattern())
			{
				m_RoleCreateRoom.ShowAll(false);
				pendingAnims.Clear();
			}
		}

		public void ConfirmRole()
		{
			m_RoleCreateRoom.ShowConfirm();
		}

		public override IEnumerator LoadView()
		{
			// The view starts with pattern 0's model and waits frame by frame until its items are
			// ready.
			m_Player = CharacterDisplay.CreateCharacter(0);
			while (!m_Player.Character.AreItemsReady)
			{
				yield return null;
			}
		}

		IEnumerator LoadSelectedRole()
		{
			m_Player = null;
			m_Player = CharacterDisplay.CreateCharacter(_RoleCreate.GetPattern());
			Metadata.RoleCreateConfig conf = Config.Item<RoleCreateConfig>();
			// Gender 0 turns off the Female demo, and any other value turns off the Male one.
			if (m_Player.Character.Gender == 0)
			{
				AvatarPreview.SetDemoActive(Metadata.Gender.Female, false);
			}
			else
			{
				AvatarPreview.SetDemoActive(Metadata.Gender.Male, false);
			}
			while (!m_Player.Character.AreItemsReady)
			{
				yield return null;
			}
			// Showing, hand-off to the waiting hall and the animations all wait until the items
			// are ready.
			m_Player.Show(Metadata.WorldType.RoleCreateRoom);
			ShowRoleModel();
			PlayAnim(_RoleCreate.GetAnimations());
		}

		void PlayAnim(string[] name)
		{
			// A new list replaces any clips still queued, and isPlayingAnim keeps a second
			// coroutine from starting.
			pendingAnims.Clear();
			pendingAnims.AddRange(name);
			if (!isPlayingAnim)
			{
				isPlayingAnim = true;
				Game.StartCoroutine(PlayAnimQueue());
			}
		}

		IEnumerator PlayAnimQueue()
		{
			// Clips play once and are not looped.
			m_Player.Character.CurrentAnimation.wrapMode = WrapMode.Once;
			while (pendingAnims.Count > 0)
			{
				string anim = pendingAnims[0];
				m_Player.Character.LoadClip(anim);
				// Waits up to 30 frames for the clip to load, and stops early if PlayAnim replaced
				// the queue in the meantime.
				int waitframe = 30;
				while (pendingAnims.Count > 0 && anim == pendingAnims[0]
				&& m_Player.Character.CurrentAnimation[anim] == null && waitframe-- > 0)
				{
					yield return null;
				}
				// If the queue was replaced, nothing is removed and the loop starts over with the
				// new head. A clip that never loaded is dropped without playing.
				if (pendingAnims.Count > 0 && anim == pendingAnims[0])
				{
					pendingAnims.RemoveAt(0);
					if (m_Player.Character.CurrentAnimation[anim] != null)
					{
						// From the stand pose, the clip is started and the coroutine waits up to
						// 120 frames while "stand" still plays; otherwise the clip is played right
						// away.
						if (CurrentPlayer().Character.CurrentAnimation.IsPlaying("stand"))
						{
							CurrentPlayer().Character.CurrentAnimation.Play(anim);
							waitframe = 120;
							while (CurrentPlayer().Character.CurrentAnimation.IsPlaying("stand") && waitframe-- > 0)
							{
								yield return null;
							}
						}
						else
						{
							m_Player.Character.CurrentAnimation.Play(anim);
						}
					}
				}
			}
			isPlayingAnim = false;
		}

		public void Refresh()
		{
		}

		public void ShowRoleModel()
		{
			Data.WaitHallController.SetCharacter(CurrentPlayer());
		}

		public void SetRoleCreateRoot(UIRoleCreateRoomRoot uiroleroot)
		{
			m_RoleCreateRoom = uiroleroot;
			if (null == m_RoleCreateRoom)
			hasView = false;
			else
			hasView = true;
		}

		public void ToggleSelect()
		{
			// While the selection is up, this toggle asks the main menu to quit; otherwise it
			// shows the selection.
			if (m_RoleCreateRoom.IsSelecting)
			{
				UIControllerProvider.GetMainMenuController().OnQuitRequested();
			}
			else
			{
				m_RoleCreateRoom.ShowSelect();
			}
		}

		public void RequestRandomName()
		{
			// Female is sent as 1, and any other gender as 0.
			CommandSender.Send(new LANRAREL.RandomRoleName { gender = (sbyte)(_RoleCreate.GetGender() == Metadata.Gender.Female ? 1 : 0) });
		}

		public void SelectRole(int Index)
		{
			UnityEngine.Debug.Log("___________________________________SelectRole Clicked!");

			if (m_RoleCreateRoom == null)
				return;

			// The UI index is 1-based: button 1 selects pattern 0.
			--Index;
			RoleSelect(Index);
			m_RoleCreateRoom.ShowConfirm();

			// A new random name is requested for each selection.
			RequestRandomName();
		}

		public void SetVisible(bool isShow)
		{
			if (isShow)
			{
				UIComponentLoader.GetInstance().Load(typeof(UIRoleCreateRoomRoot), OnFinishShow);
			}
			else
			{
				if (m_RoleCreateRoom != null)
					m_RoleCreateRoom.Hide();
			}
		}

		public void SetFirstName(string name)
		{
			_RoleCreate.SetFirstName(name);
		}

		public void SetLastName(string name)
		{
			_RoleCreate.SetLastName(name);
		}

		void RoleSelect(int Index)
		{
			_RoleCreate.SetPattern(Index);

			// The model is reloaded only once a display exists. OnModelLoaded ignores its
			// arguments and restarts LoadSelectedRole.
			if (CurrentPlayer() != null)
			{
				OnModelLoaded(Inventory.RoleCreateState.GetConfig().patterns[Index].gender, CurrentPlayer());
			}
		}

		public void OnModelLoaded(Metadata.Gender value, CharacterDisplay role)
		{
			Game.StartCoroutine(LoadSelectedRole());
		}

		[SpecialName]
		public CharacterDisplay GetModel()
		{
			return CurrentPlayer();
		}

		[SpecialName]
		CharacterDisplay CurrentPlayer()
		{
			return m_Player;
		}

		void OnFinishShow(UnityEngine.Component _component)
		{
			m_RoleCreateRoom.ShowSelect();
			// The waiting hall shows no character until a pattern is chosen.
			Data.WaitHallController.SetCharacter((CharacterDisplay)null);
		}
	}
}
