/*
 * Keeps an avatar's equipment as display items keyed by slot position, builds a Unity model on a
 * shared bone bundle for the avatar's gender, and loads and plays animation clips for it. Items
 * come in through PutItem, PutItemById, PutItemAndRefresh, LoadInventory and ApplyRolePattern;
 * each evicts items in conflicting slots. The add methods and LoadInventory hand the evicted items
 * back for the caller to dispose, and ApplyRolePattern destroys them itself. BuildModel returns
 * early until AreItemsReady reports that the bone bundle and every item have downloaded, so it has
 * to be called again until it builds. Clips are cached statically by name plus gender, downloaded
 * on demand, and PlayClip waits in a coroutine until the clip is present.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LANRAREL.Common;
using LANRAREL.Gamedata;
using LANRAREL.Rpcdata;
using Inventory;
using Metadata;
using UnityEngine;

namespace App.Avatars
{
	/// <summary>
	/// Enumerating yields the values of the slot dictionary in dictionary order; calling any put or
	/// remove method on the same character inside that loop throws, because the dictionary changes
	/// under the enumerator.
	/// </summary>
	public class Character : IEnumerable<ItemDisplay>, IEnumerable
	{
		/// <summary>
		/// Starts with no items, no model and no bones; only the gender is set.
		/// </summary>
		public Character(Gender gender)
		{
			this.Gender = gender;
		}

		IEnumerator<ItemDisplay> IEnumerable<ItemDisplay>.GetEnumerator()
		{
			return this.items.Values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.items.Values.GetEnumerator();
		}

		/// <summary>
		/// Discards every non-priority item and destroys it, then applies the first configured
		/// pattern whose gender equals this character's, forcing all its parts. If no pattern
		/// matches, only the priority slots remain.
		/// </summary>
		public void ApplyDefaultPattern()
		{
			RoleCreateConfig.RoleCreatePattern[] array = Config.Item<RoleCreateConfig>().patterns;
			List<ItemDisplay> list = new List<ItemDisplay>();
			this.RemoveItemsInto(list);
			foreach (ItemDisplay itemDisplay in list)
			{
				itemDisplay.DestroyObject();
				itemDisplay.Dispose();
			}
			list.Clear();
			list = null;
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i].gender == this.Gender)
				{
					Character.ApplyRolePattern(this, i, true);
					break;
				}
			}
		}

		/// <summary>
		/// Slots are read before RemoveItemsInto clears the non-priority items, so each part check
		/// below tests the previous outfit. For example, with createDefaultEquip false and only
		/// slot 6 filled before, the upper, lower and head parts are skipped while foot is still
		/// applied if slots 5, 33 and 34 were empty.
		/// </summary>
		public static Character ApplyRolePattern(Character character, int pattern_id, bool createDefaultEquip)
		{
			// pattern_id indexes the array directly, so an out-of-range id throws before anything
			// is changed.
			RoleCreateConfig.RoleCreatePattern roleCreatePattern = Config.Item<RoleCreateConfig>().patterns[pattern_id];
			if (character == null)
			{
				// A null character is created with the pattern's own gender.
				character = new Character(roleCreatePattern.gender);
			}
			ItemDisplay slot6 = character.GetSlot(6);
			ItemDisplay slot7 = character.GetSlot(7);
			ItemDisplay slot8 = character.GetSlot(8);
			ItemDisplay slot33 = character.GetSlot(33);
			ItemDisplay slot34 = character.GetSlot(34);
			ItemDisplay upperSlot = character.GetSlot(3);
			ItemDisplay lowerSlot = character.GetSlot(4);
			ItemDisplay footSlot = character.GetSlot(5);
			ItemDisplay faceSlot = character.GetSlot(1);
			ItemDisplay headSlot = character.GetSlot(2);
			List<ItemDisplay> list = new List<ItemDisplay>();
			character.RemoveItemsInto(list);
			// Any of slots 3, 6, 7, 8, 33 or 34 being filled before the call blocks the default
			// upper part unless createDefaultEquip is set.
			if (createDefaultEquip || (upperSlot == null && slot6 == null && slot7 == null && slot8 == null && slot34 == null && slot33 == null))
			{
				ItemDisplay upper = null;
				// A part id of zero or less means the pattern has no such part, and the slot stays
				// empty.
				if (roleCreatePattern.upper > 0)
				{
					// A default display from EquipDefaults is preferred, and a Clone() of it is
					// stored rather than the returned object; when none exists the item is built
					// from the id alone.
					upper = EquipDefaults.CloneDefaultDisplay(roleCreatePattern.upper);
					if (upper != null)
					{
						list.AddRange(character.PutItem(upper.Clone()));
					}
					else
					{
						list.AddRange(character.PutItemById(roleCreatePattern.upper));
					}
				}
			}
			if (createDefaultEquip || (lowerSlot == null && slot6 == null && slot8 == null && slot34 == null && slot33 == null))
			{
				ItemDisplay lower = null;
				if (roleCreatePattern.lower > 0)
				{
					lower = EquipDefaults.CloneDefaultDisplay(roleCreatePattern.lower);
					if (lower != null)
					{
						list.AddRange(character.PutItem(lower.Clone()));
					}
					else
					{
						list.AddRange(character.PutItemById(roleCreatePattern.lower));
					}
				}
			}
			if (createDefaultEquip || faceSlot == null)
			{
				ItemDisplay face = null;
				if (roleCreatePattern.face > 0)
				{
					face = EquipDefaults.CloneDefaultDisplay(roleCreatePattern.face);
					if (face != null)
					{
						list.AddRange(character.PutItem(face.Clone()));
					}
					else
					{
						list.AddRange(character.PutItemById(roleCreatePattern.face));
					}
				}
			}
			if (createDefaultEquip || (footSlot == null && slot34 == null && slot33 == null))
			{
				ItemDisplay foot = null;
				if (roleCreatePattern.foot > 0)
				{
					foot = EquipDefaults.CloneDefaultDisplay(roleCreatePattern.foot);
					if (foot != null)
					{
						list.AddRange(character.PutItem(foot.Clone()));
					}
					else
					{
						list.AddRange(character.PutItemById(roleCreatePattern.foot));
					}
				}
			}
			if (createDefaultEquip || (headSlot == null && slot7 == null && slot6 == null && slot33 == null))
			{
				ItemDisplay head = null;
				if (roleCreatePattern.head > 0)
				{
					head = EquipDefaults.CloneDefaultDisplay(roleCreatePattern.head);
					if (head != null)
					{
						list.AddRange(character.PutItem(head.Clone()));
					}
					else
					{
						list.AddRange(character.PutItemById(roleCreatePattern.head));
					}
				}
			}
			// Both the items removed at the start and the ones displaced by newly placed parts end
			// up in this list and are destroyed together.
			foreach (ItemDisplay removed in list)
			{
				removed.DestroyObject();
				removed.Dispose();
			}
			return character;
		}

		/// <summary>
		/// Returns the items it displaced, which the caller now owns. If an item with the same ID
		/// is already equipped, nothing changes, the empty list is returned and the passed item is
		/// not stored.
		/// </summary>
		public List<ItemDisplay> PutItem(ItemDisplay itemDisplay)
		{
			List<ItemDisplay> list = new List<ItemDisplay>();
			foreach (ItemDisplay existing in this.items.Values)
			{
				if (existing.ID == itemDisplay.ID)
				{
					return list;
				}
			}
			// Items in slots that conflict with the new slot are collected first, then the item
			// already in the new slot is added if not already in the list.
			foreach (int key in SlotCompatibility.CompatibleSlots[itemDisplay.Pos])
			{
				ItemDisplay conflicting = this.items.Get<int, ItemDisplay>(key);
				if (conflicting != null)
				{
					list.Add(conflicting);
				}
			}
			if (this.items.ContainsKey(itemDisplay.Pos))
			{
				ItemDisplay current = this.items.Get<int, ItemDisplay>(itemDisplay.Pos);
				if (current != null && !list.Contains(current))
				{
					list.Add(current);
				}
			}
			foreach (ItemDisplay removed in list)
			{
				// Removal uses each item's Pos as the key; every insertion in this class keys
				// items by their Pos, so this removes exactly the collected entries.
				this.items.Remove(removed.Pos);
			}
			this.items[itemDisplay.Pos] = itemDisplay;
			return list;
		}

		/// <summary>
		/// Same eviction as PutItem, but the item is built by ItemDisplay.Create; an equipped
		/// duplicate ID or a null result leaves the character unchanged and returns an empty list.
		/// </summary>
		public List<ItemDisplay> PutItemById(int id)
		{
			List<ItemDisplay> list = new List<ItemDisplay>();
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				if (itemDisplay.ID == id)
				{
					return list;
				}
			}
			ItemDisplay created = ItemDisplay.Create(id);
			if (created == null)
			{
				return list;
			}
			foreach (int key in SlotCompatibility.CompatibleSlots[created.Pos])
			{
				ItemDisplay conflicting = this.items.Get<int, ItemDisplay>(key);
				if (conflicting != null)
				{
					list.Add(conflicting);
				}
			}
			if (this.items.ContainsKey(created.Pos))
			{
				ItemDisplay current = this.items.Get<int, ItemDisplay>(created.Pos);
				if (current != null && !list.Contains(current))
				{
					list.Add(current);
				}
			}
			foreach (ItemDisplay removed in list)
			{
				this.items.Remove(removed.Pos);
			}
			this.items[created.Pos] = created;
			return list;
		}

		/// <summary>
		/// Unlike PutItem there is no duplicate-ID check, so re-adding an equipped item replaces
		/// it. When a model exists, Generate is run once the item reports IsDone.
		/// </summary>
		public List<ItemDisplay> PutItemAndRefresh(ItemDisplay itemDisplay)
		{
			List<ItemDisplay> list = new List<ItemDisplay>();
			foreach (int key in SlotCompatibility.CompatibleSlots[itemDisplay.Pos])
			{
				ItemDisplay conflicting = this.items.Get<int, ItemDisplay>(key);
				if (conflicting != null)
				{
					list.Add(conflicting);
				}
			}
			if (this.items.ContainsKey(itemDisplay.Pos))
			{
				ItemDisplay current = this.items.Get<int, ItemDisplay>(itemDisplay.Pos);
				if (current != null && !list.Contains(current))
				{
					list.Add(current);
				}
			}
			foreach (ItemDisplay removed in list)
			{
				this.items.Remove(removed.Pos);
			}
			this.items[itemDisplay.Pos] = itemDisplay;
			if (this.Model != null)
			{
				Sequencer.Start(null, itemDisplay, (object context) => itemDisplay.IsDone, delegate(object context)
				{
					// Model is checked again because DestroyModel may have cleared it while the
					// item was still downloading.
					if (this.Model != null)
					{
						itemDisplay.Generate(this, GameWorld.GetWorldHost().GetWorldType());
					}
					return true;
				});
			}
			return list;
		}

		/// <summary>
		/// Linear scan; the first item with the ID in dictionary order wins, null if none.
		/// </summary>
		public ItemDisplay GetItemById(int id)
		{
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				if (itemDisplay.ID == id)
				{
					return itemDisplay;
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing if the slot is empty or its item has not produced a model yet.
		/// </summary>
		public void SetSlotActive(EquipType position, bool actived)
		{
			ItemDisplay itemDisplay = this.GetSlot((int)position);
			if (itemDisplay == null)
			{
				return;
			}
			if (null == itemDisplay.Model)
			{
				return;
			}
			itemDisplay.Model.SetActiveRecursively(actived);
		}

		public ItemDisplay TakeSlot(EquipType position)
		{
			return this.RemoveSlot((int)position);
		}

		/// <summary>
		/// The removed item is neither destroyed nor disposed; the caller takes it over.
		/// </summary>
		public ItemDisplay RemoveSlot(int pos)
		{
			ItemDisplay itemDisplay = this.GetSlot(pos);
			if (itemDisplay != null)
			{
				this.items.Remove(pos);
			}
			return itemDisplay;
		}

		public ItemDisplay GetSlot(int pos)
		{
			ItemDisplay result = null;
			this.items.TryGetValue(pos, out result);
			return result;
		}

		/// <summary>
		/// Slot 1 is the slot ApplyRolePattern fills with the face part; null when empty or when
		/// the item there is not a CharacterElement.
		/// </summary>
		public CharacterElement GetCharacterElement()
		{
			ItemDisplay itemDisplay = null;
			this.items.TryGetValue(1, out itemDisplay);
			return itemDisplay as CharacterElement;
		}

		public Renderer GetSlotRenderer(int pos)
		{
			CharacterElement characterElement = this.GetSlot(pos) as CharacterElement;
			if (characterElement == null)
			{
				return null;
			}
			return characterElement.CurrentRenderer;
		}

		/// <summary>
		/// Replaces the non-priority outfit with the inventory and returns every removed or
		/// displaced item undestroyed for the caller to dispose. Ids without an item template are
		/// logged and skipped.
		/// </summary>
		public List<ItemDisplay> LoadInventory(RpcDataVector<GInventory> ivtrs)
		{
			List<ItemDisplay> list = new List<ItemDisplay>();
			this.RemoveItemsInto(list);
			foreach (GInventory ginventory in ivtrs)
			{
				IvtrItemTemplate ivtrItemTemplate = Template.GetValue(ginventory.id) as IvtrItemTemplate;
				if (ivtrItemTemplate == null)
				{
					Debug.Log("item_tmp == null; id=" + ginventory.id);
				}
				else
				{
					switch (ivtrItemTemplate.element_type)
					{
					// Skin color, makeup and face entries are not equipped from the inventory.
					case ItemType.IT_SKINCOLOR:
					case ItemType.IT_MAKEUP:
					case ItemType.IT_FACE:
						break;
					default:
						list.AddRange(this.PutItemById(ginventory.id));
						break;
					}
				}
			}
			// An empty inventory gets a default item for slots 1, 5, 2, 4 and 3, picked by gender.
			if (ivtrs.Count == 0)
			{
				Debug.Log("no equip");
				int id = EquipSlotPicker.Pick(this.Gender, 1, 0);
				list.AddRange(this.PutItemById(id));
				id = EquipSlotPicker.Pick(this.Gender, 5, 0);
				list.AddRange(this.PutItemById(id));
				id = EquipSlotPicker.Pick(this.Gender, 2, 0);
				list.AddRange(this.PutItemById(id));
				id = EquipSlotPicker.Pick(this.Gender, 4, 0);
				list.AddRange(this.PutItemById(id));
				id = EquipSlotPicker.Pick(this.Gender, 3, 0);
				list.AddRange(this.PutItemById(id));
			}
			return list;
		}

		public int ItemCount()
		{
			return this.items.Count;
		}

		public void LoadClip(string clipName)
		{
			this.LoadClipWithCallback(clipName, null);
		}

		/// <summary>
		/// Returns at once when there is no Animation component or the clip is already on it. The
		/// cache is searched first under the gender key and then the Both key; for clip "idle" on a
		/// Female character that is "idleFemale" then "idleBoth". Otherwise the first template with
		/// this name and a fitting gender is downloaded. onAdd runs only after a download that
		/// succeeds, not on a cache hit or when the clip was already present.
		/// </summary>
		public void LoadClipWithCallback(string clipName, Character.LoadCallback onAdd)
		{
			Animation animation = this.CurrentAnimation;
			if (null == animation)
			{
				return;
			}
			if (null != animation[clipName])
			{
				return;
			}
			string key = clipName + this.Gender.ToString();
			AnimationClip animationClip = Character.clipCache.Get<string, AnimationClip>(key);
			if (null != animationClip)
			{
				animation.AddClip(animationClip, animationClip.name);
				return;
			}
			key = clipName + Gender.Both.ToString();
			animationClip = Character.clipCache.Get<string, AnimationClip>(key);
			if (null != animationClip)
			{
				animation.AddClip(animationClip, animationClip.name);
				return;
			}
			foreach (AnimationTemplate animationTemplate in Template.Items<AnimationTemplate>())
			{
				AnimationTemplate animTmp = animationTemplate;
				if (animTmp.name == clipName)
				{
					if (animTmp.gender == Gender.Both || animTmp.gender == this.Gender)
					{
						string uri = animTmp.dir + "/" + animTmp.fileName + ".unity3d";
						Game.TryDownloadAssetBundle(uri, delegate(WebItem web)
						{
							if (web.noerror)
							{
								// The cache is checked again because another request may have
								// stored the same clip while this download was running;
								// Unload(true) then also drops the bundle's unused copy.
								key = clipName + animTmp.gender.ToString();
								animationClip = Character.clipCache.Get<string, AnimationClip>(key);
								if (animationClip != null)
								{
									if (null != animation)
									{
										animation.AddClip(animationClip, clipName);
									}
									web.assetBundle.Unload(true);
									web.Dispose();
									if (onAdd != null)
									{
										onAdd();
									}
									return;
								}
								animationClip = web.assetBundle.mainAsset as AnimationClip;
								if (null != animationClip)
								{
									key = clipName + animTmp.gender.ToString();
									// The clip is renamed so that AddClip and later
									// animation[clipName] lookups use the requested name.
									animationClip.name = clipName;
									Character.clipCache[key] = animationClip;
									if (null != animation)
									{
										animation.AddClip(animationClip, clipName);
									}
								}
								else
								{
									Logger.Warning("Invalid clipName={0}, path={1}", new object[]
									{
										clipName,
										uri
									});
								}
								// Unload(false) keeps the extracted clip alive so the cached
								// reference stays usable.
								web.assetBundle.Unload(false);
								web.Dispose();
								if (onAdd != null)
								{
									onAdd();
								}
							}
						});
						break;
					}
				}
			}
		}

		public void PlayClipWrapped(string clipName, WrapMode wrapMode)
		{
			this.PlayClip(clipName, false, wrapMode);
		}

		/// <summary>
		/// Requests the clip, then lets the coroutine wait for it before playing.
		/// </summary>
		public void PlayClip(string clipName, bool isForever, WrapMode wrapMode)
		{
			this.LoadClip(clipName);
			Game.StartCoroutine(this.PlayWhenLoaded(clipName, wrapMode));
		}

		/// <summary>
		/// LoadClip returns early without an Animation component, so loading is requested again as
		/// soon as the model's Animation appears.
		/// </summary>
		private IEnumerator PlayWhenLoaded(string clipName, WrapMode wrapMode)
		{
			Animation animation = this.CurrentAnimation;
			while (null == animation)
			{
				yield return null;
				animation = this.CurrentAnimation;
				if (null != animation)
				{
					this.LoadClip(clipName);
				}
			}
			// Keeps yielding each frame until the clip has been added; a destroyed Animation
			// compares equal to null and ends the wait.
			while (null != animation && null == animation[clipName])
			{
				yield return null;
			}
			if (null != animation)
			{
				animation.wrapMode = wrapMode;
				// Cross-fades when something is already playing so the change blends; otherwise
				// plays the clip alone, stopping the others.
				if (animation.isPlaying)
				{
					animation.CrossFade(clipName);
				}
				else
				{
					animation.Play(clipName, PlayMode.StopAll);
				}
				animation.cullingType = AnimationCullingType.BasedOnRenderers;
			}
		}

		/// <summary>
		/// Looks only in the cache, never downloads, and sets the found clip, even null, as the
		/// default clip.
		/// </summary>
		public AnimationClip FindClip(string clipName)
		{
			Animation animation = this.CurrentAnimation;
			if (null == animation)
			{
				return null;
			}
			AnimationClip animationClip = Character.clipCache.Get<string, AnimationClip>(clipName + this.Gender.ToString());
			if (null == animationClip)
			{
				animationClip = Character.clipCache.Get<string, AnimationClip>(clipName + Gender.Both.ToString());
			}
			animation.clip = animationClip;
			return animationClip;
		}

		public void SetAdornmentPosition(Vector3 position)
		{
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				Adorment adorment = itemDisplay as Adorment;
				if (adorment != null)
				{
					adorment.SetAIObjectPosition(position);
				}
			}
		}

		/// <summary>
		/// Returns quietly until the bundle and items are ready, so callers must call it again. The
		/// model is instantiated once and its bones collected before any item generates; every
		/// later call regenerates all items. Female models are scaled to 0.95.
		/// </summary>
		public void BuildModel(WorldType worldtype)
		{
			if (!this.AreItemsReady)
			{
				return;
			}
			if (this.Model == null)
			{
				this.Model = UnityEngine.Object.Instantiate(this.CurrentBundle.assetBundle.mainAsset) as GameObject;
				this.CollectBones();
			}
			// Clip loading and playback work through this Animation component.
			if (null == this.Model.GetComponent<Animation>())
			{
				this.Model.AddComponent<Animation>();
			}
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				itemDisplay.Generate(this, worldtype);
			}
			if (this.Gender == Gender.Female)
			{
				this.Model.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
			}
		}

		/// <summary>
		/// Uses the first FlyAdornment in dictionary order; null when there is none or its ID has
		/// no fly adornment template.
		/// </summary>
		public FlyAdornmentTemplate GetFlyTemplate()
		{
			FlyAdornment flyAdornment = null;
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				flyAdornment = (itemDisplay as FlyAdornment);
				if (flyAdornment != null)
				{
					break;
				}
			}
			FlyAdornmentTemplate result = null;
			if (flyAdornment != null)
			{
				result = (Template.GetValue(flyAdornment.ID) as FlyAdornmentTemplate);
			}
			return result;
		}

		public FlyAdornmentTemplate GetRideTemplate()
		{
			RideAdorment rideAdorment = null;
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				if (itemDisplay is RideAdorment)
				{
					rideAdorment = (itemDisplay as RideAdorment);
					break;
				}
			}
			if (rideAdorment == null)
			{
				return null;
			}
			return rideAdorment.AdorTemplate as FlyAdornmentTemplate;
		}

		/// <summary>
		/// Finds the equipped ride item's ID, then the first binding-item restriction whose first
		/// equip id matches, and returns the first interactive template pointing at that
		/// restriction. -1 means no match.
		/// </summary>
		public int GetInteractiveActionId()
		{
			int ivtrID = this.GetRideItemId();
			// The foreach casts each array element to the named template type.
			foreach (NonDanceActionRestrictTemplate nonDanceActionRestrictTemplate in Character.restrictTemplates)
			{
				if (nonDanceActionRestrictTemplate.restrict_type == RestrictType.BINDING_ITEM)
				{
					// Only the first equip id of a restriction is compared; an empty array throws
					// here.
					int equipId = nonDanceActionRestrictTemplate.equip_id[0];
					if (ivtrID == equipId)
					{
						int restrictId = nonDanceActionRestrictTemplate.id;
						foreach (NonDanceActionInteractiveTemplate nonDanceActionInteractiveTemplate in Character.interactiveTemplates)
						{
							if (nonDanceActionInteractiveTemplate.action_restrict == restrictId)
							{
								return nonDanceActionInteractiveTemplate.id;
							}
						}
					}
				}
			}
			return -1;
		}

		public int GetRideItemId()
		{
			RideAdorment rideAdorment = null;
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				if (itemDisplay is RideAdorment)
				{
					rideAdorment = (itemDisplay as RideAdorment);
					break;
				}
			}
			if (rideAdorment == null)
			{
				return -1;
			}
			return rideAdorment.ID;
		}

		/// <summary>
		/// Null for Ground, or when the requested kind has no template.
		/// </summary>
		public FlyAdornmentTemplate.FlyActions GetFlyActions(Character.TransitionMode adorn)
		{
			if (adorn == Character.TransitionMode.Fly)
			{
				FlyAdornmentTemplate fat = this.GetFlyTemplate();
				if (fat != null)
				{
					return FlyActionResolver.GetActions(fat, this.Gender);
				}
			}
			if (adorn == Character.TransitionMode.Ride)
			{
				FlyAdornmentTemplate fat2 = this.GetRideTemplate();
				if (fat2 != null)
				{
					return FlyActionResolver.GetActions(fat2, this.Gender);
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike GetFlyActions, the template handed to the resolver here can be null, when the
		/// equipped adornment has no matching template.
		/// </summary>
		public FlyAdornmentTemplate.FlyActions GetCurrentFlyActions()
		{
			Character.TransitionMode mode = this.GetMoveMode();
			if (mode == Character.TransitionMode.Fly)
			{
				return FlyActionResolver.GetActions(this.GetFlyTemplate(), this.Gender);
			}
			if (mode == Character.TransitionMode.Ride)
			{
				return FlyActionResolver.GetActions(this.GetRideTemplate(), this.Gender);
			}
			return null;
		}

		/// <summary>
		/// Acts on the item in slot 56 only when its model has a tp_GFXStateController, passing
		/// whether the character is male.
		/// </summary>
		public void ChangeState(tp_GFXStateController.StateType stateType)
		{
			ItemDisplay itemDisplay = this.GetSlot(56);
			if (itemDisplay == null)
			{
				return;
			}
			if (null == itemDisplay.Model)
			{
				return;
			}
			tp_GFXStateController component = itemDisplay.Model.GetComponent<tp_GFXStateController>();
			if (null != component)
			{
				component.ChangeState(stateType, this.Gender == Gender.Male);
			}
		}

		/// <summary>
		/// Items stay in the dictionary, so BuildModel can rebuild the model later. CancelDownloads
		/// sets IsInitialized to true, which is why it is reset to false only after that call.
		/// </summary>
		public void DestroyModel()
		{
			if (null == this.Model)
			{
				return;
			}
			MonoBehaviour[] components = this.Model.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour o in components)
			{
				UnityEngine.Object.Destroy(o);
			}
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				itemDisplay.DestroyObject();
			}
			if (null != this.Model)
			{
				if (null != this.Model.rigidbody)
				{
					UnityEngine.Object.DestroyObject(this.Model.rigidbody);
				}
				UnityEngine.Object.DestroyObject(this.Model);
			}
			this.Model = null;
			this.CancelDownloads();
			this.IsInitialized = false;
		}

		/// <summary>
		/// Drops every item, priority slots included, without destroying or disposing them.
		/// </summary>
		public void ClearItems()
		{
			this.items.Clear();
		}

		/// <summary>
		/// Appends to ais without clearing it. Keys are gathered first because removing inside the
		/// loop over Values would throw.
		/// </summary>
		public void RemoveItemsInto(List<ItemDisplay> ais)
		{
			List<int> list = new List<int>();
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				if (!SlotCompatibility.PrioritySlots.Contains(itemDisplay.Pos))
				{
					ais.Add(itemDisplay);
					list.Add(itemDisplay.Pos);
				}
			}
			foreach (int key in list)
			{
				this.items.Remove(key);
			}
		}

		/// <summary>
		/// Besides cancelling item downloads, this marks the character as initialized.
		/// </summary>
		public void CancelDownloads()
		{
			this.IsInitialized = true;
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				itemDisplay.CancelDownload();
			}
		}

		public void RefreshOutfit()
		{
			EquipDefaults.ApplyRememberedItems(this);
		}

		/// <summary>
		/// Copies clones of the other character's items only into free slots with no filled
		/// conflicting slot. PutItem evicts exactly those slots, so nothing is displaced and its
		/// returned list is empty.
		/// </summary>
		public void MergeOutfit(Character equips)
		{
			if (equips == null)
			{
				return;
			}
			foreach (ItemDisplay itemDisplay in equips)
			{
				bool flag = false;
				if (this.GetSlot(itemDisplay.Pos) != null)
				{
					flag = true;
				}
				else
				{
					foreach (int key in SlotCompatibility.CompatibleSlots[itemDisplay.Pos])
					{
						if (this.GetSlot(key) != null)
						{
							flag = true;
							break;
						}
					}
				}
				if (!flag)
				{
					this.PutItem(itemDisplay.Clone());
				}
			}
		}

		/// <summary>
		/// Destroys the objects of previously collected bones, then maps every transform under the
		/// model by name. The first transform with a name is kept, and neckBone holds the last one
		/// named bip_Neck.
		/// </summary>
		private void CollectBones()
		{
			if (null == this.Model)
			{
				return;
			}
			foreach (UnityEngine.Transform transform in this.bones.Values)
			{
				if (null != transform)
				{
					if (null != transform.gameObject)
					{
						UnityEngine.Object.Destroy(transform.gameObject);
					}
				}
			}
			this.bones.Clear();
			UnityEngine.Transform[] componentsInChildren = this.Model.GetComponentsInChildren<UnityEngine.Transform>();
			foreach (UnityEngine.Transform value in componentsInChildren)
			{
				if (value.name == "bip_Neck")
				{
					this.neckBone = value;
				}
				if (!this.bones.ContainsKey(value.name))
				{
					this.bones.Add(value.name, value);
				}
			}
		}

		/// <summary>
		/// Both bone bundles are requested once per process. A failed download leaves its field
		/// null, and with the flag already set no new request is made.
		/// </summary>
		private static void LoadBaseBones()
		{
			if (Character.baseBonesRequested)
			{
				return;
			}
			string uri = "playermodel/bonesbase_boy.unity3d";
			Game.TryDownloadAssetBundle(uri, new Action<WebItem>(Character.OnMaleBonesLoaded));
			string uri2 = "playermodel/bonesbase_girl.unity3d";
			Game.TryDownloadAssetBundle(uri2, new Action<WebItem>(Character.OnFemaleBonesLoaded));
			Character.baseBonesRequested = true;
		}

		public void StartDownloads()
		{
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				itemDisplay.StartDownload();
			}
		}

		/// <summary>
		/// Reading this has side effects: it requests the bone bundles while the gender's bundle is
		/// missing and starts every item's download on each call.
		/// </summary>
		public bool AreItemsReady
		{
			get
			{
				if (this.CurrentBundle == null)
				{
					Character.LoadBaseBones();
					return false;
				}
				this.StartDownloads();
				foreach (ItemDisplay itemDisplay in this.items.Values)
				{
					if (!itemDisplay.IsDone)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Copies only CharacterElement items, using SimpleClone, into a new character without a
		/// model.
		/// </summary>
		public Character CloneCharacterElements()
		{
			Character character = new Character(this.Gender);
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				if (itemDisplay is CharacterElement)
				{
					ItemDisplay value = itemDisplay.SimpleClone();
					character.items.Add(itemDisplay.Pos, value);
				}
			}
			return character;
		}

		/// <summary>
		/// Copies every item with Clone into a new character of the same gender without a model.
		/// </summary>
		public Character CloneAll()
		{
			Character character = new Character(this.Gender);
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				ItemDisplay value = itemDisplay.Clone();
				character.items.Add(itemDisplay.Pos, value);
			}
			return character;
		}

		/// <summary>
		/// Removes cached clips whose key contains "dance" (case-sensitive); clips already added to
		/// Animation components are not removed.
		/// </summary>
		public static void RemoveDanceClips()
		{
			List<string> list = new List<string>();
			foreach (string text in Character.clipCache.Keys)
			{
				if (text.Contains("dance"))
				{
					list.Add(text);
				}
			}
			foreach (string key in list)
			{
				Character.clipCache.Remove(key);
			}
		}

		public UnityEngine.Transform NeckBone
		{
			get
			{
				return this.neckBone;
			}
		}

		/// <summary>
		/// The legacy Animation component of the model, null while there is no model.
		/// </summary>
		public Animation CurrentAnimation
		{
			get
			{
				GameObject gameObject = this.Model;
				if (null == gameObject)
				{
					return null;
				}
				return gameObject.animation;
			}
		}

		public Dictionary<string, UnityEngine.Transform> BonesByName
		{
			get
			{
				return this.bones;
			}
		}

		public bool HasFlyAdornment()
		{
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				if (itemDisplay is FlyAdornment)
				{
					return true;
				}
			}
			return false;
		}

		public bool HasRideAdornment()
		{
			foreach (ItemDisplay itemDisplay in this.items.Values)
			{
				if (itemDisplay is RideAdorment)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Ride takes precedence when both a ride and a fly adornment are equipped.
		/// </summary>
		public Character.TransitionMode GetMoveMode()
		{
			if (this.HasRideAdornment())
			{
				return Character.TransitionMode.Ride;
			}
			if (this.HasFlyAdornment())
			{
				return Character.TransitionMode.Fly;
			}
			return Character.TransitionMode.Ground;
		}

		/// <summary>
		/// The base implementation does nothing, returning early when the mode already matches.
		/// </summary>
		public virtual void UpdateMoveMode(IvtrItem item, Character.TransitionMode AdorType, int faceId)
		{
			if (AdorType == this.GetMoveMode())
			{
				return;
			}
		}

		public GameObject Model
		{
			get
			{
				return this.model;
			}
			private set
			{
				this.model = value;
			}
		}

		public Gender Gender
		{
			get
			{
				return this.gender;
			}
			set
			{
				this.gender = value;
			}
		}

		public bool IsInitialized
		{
			get
			{
				return this.initialized;
			}
			private set
			{
				this.initialized = value;
			}
		}

		/// <summary>
		/// Any gender other than Female, Both included, uses the male bone bundle.
		/// </summary>
		public WebItem CurrentBundle
		{
			get
			{
				return (this.Gender != Gender.Female) ? Character.maleBones : Character.femaleBones;
			}
		}

		/// <summary>
		/// A failed download stores null, so AreItemsReady keeps returning false for that gender.
		/// </summary>
		private static void OnMaleBonesLoaded(WebItem web)
		{
			Character.maleBones = ((!web.noerror) ? null : web);
		}

		private static void OnFemaleBonesLoaded(WebItem web)
		{
			Character.femaleBones = ((!web.noerror) ? null : web);
		}

		private UnityEngine.Transform neckBone;

		private static WebItem femaleBones;

		private static WebItem maleBones;

		private static bool baseBonesRequested;

		/// <summary>
		/// Keyed by each item's Pos; at most one item per slot.
		/// </summary>
		private Dictionary<int, ItemDisplay> items = new Dictionary<int, ItemDisplay>();

		private Dictionary<string, UnityEngine.Transform> bones = new Dictionary<string, UnityEngine.Transform>();

		private GameObject model;

		private Gender gender;

		private bool initialized;

		/// <summary>
		/// Static initializers run when the type is first used, so template data has to be loaded
		/// by then.
		/// </summary>
		private static Template[] restrictTemplates = Template.ItemsArray<NonDanceActionRestrictTemplate>();

		private static Template[] interactiveTemplates = Template.ItemsArray<NonDanceActionInteractiveTemplate>();

		/// <summary>
		/// Shared by all characters, keyed by clip name followed by the gender name.
		/// </summary>
		private static Dictionary<string, AnimationClip> clipCache = new Dictionary<string, AnimationClip>();

		public enum TransitionMode
		{
			Ground,
			Fly,
			Ride
		}

		public delegate void LoadCallback();
	}
}
