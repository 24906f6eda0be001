/*
 * Handles an equipment item's expiry by refitting the character the player sees. The IDs of
 * OtherUsedItems are put back through PutItemById, and the displays this returns are destroyed and
 * disposed. How that happens depends on the world type. In the wait room and the role-creation
 * room, a coroutine waits for the character's items and then rebuilds or re-shows the model.
 * Elsewhere the local character is refitted at once. ComputeMoney maps a time slot to one of the
 * item's shop prices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Metadata;
using LANRAREL;
using LANRAREL.Common;
using System;

using App.Avatars;
using Data;

class EquipIvtrItem : IvtrItem {
	public EquipIvtrItem(EquipmentTemplate tmp, int createDate, int expireDate, Octets data):
	base(tmp,createDate,expireDate,data){
		Capacity = 1;
		Type = ItemType.IT_EQUIP;
	}
	
	public override void Expire(){
		List<int> elements = new List<int>();
		foreach(var element in OtherUsedItems){
			elements.Add(element.ID);
		}
		
		// This list stays empty in the wait-room branch, because that coroutine gathers and frees
		// its own displays.
		List<ItemDisplay> removeItems = new List<ItemDisplay>();
		if(GameWorld.GetWorldHost().GetWorldType() == WorldType.WaitRoom){
			Game.StartCoroutine(this._CoEquipChangeInWaitRoom(elements));
		}
		else if(GameWorld.GetWorldHost().GetWorldType() == WorldType.RoleCreateRoom){
			// Besides the coroutine, which refits the hall's character display, the local player's
			// character is also refitted here, and its returned displays are freed below.
			Game.StartCoroutine(this._CoEquipChangeInRoleCreateRoom(elements));
			
			Character character = LocalPlayer.GetInstance().GetCharacter();
			foreach(var element in elements){
				removeItems.AddRange(character.PutItemById(element));
			}
		}
		else{
			Character character = LocalPlayer.GetInstance().GetCharacter();
			foreach(var element in elements){
				removeItems.AddRange(character.PutItemById(element));
			}
		}
		
		foreach(var element in removeItems){
			element.DestroyObject();
			element.Dispose();
		}
	}
	
	private IEnumerator _CoEquipChangeInRoleCreateRoom(List<int> elements){
		var controller = UIControllerManager.GetUIController<WaitHallController>("UIWaitHallController");
		if(controller == null || controller.GetCharacter() == null){
			yield break;
		}
		
		CharacterDisplay player = controller.GetCharacter();
		Character character = player.Character;
		
		List<ItemDisplay> removeItems = new List<ItemDisplay>();
		foreach(var element in elements){
			removeItems.AddRange(character.PutItemById(element));
		}
		
		// Yields one frame at a time until the character's items are ready, before the display is
		// shown again.
		while(!character.AreItemsReady){
			yield return null;
		}
		
		// The world may have changed while waiting; in that case the coroutine stops here, before
		// the display is re-shown or the old displays are freed.
		if(GameWorld.GetWorldHost().GetWorldType() != WorldType.RoleCreateRoom){
			yield break;
		}
		
		// Root position and rotation are read before Show and written back after it, so the
		// display keeps the pose it had.
		Vector3 pos = player.RootPosition;
		Quaternion rot = player.RootRotation;
		
		player.Show(WorldType.RoleCreateRoom);
		player.RootPosition = pos;
		player.RootRotation = rot;
		
		foreach(var element in removeItems){
			element.DestroyObject();
			element.Dispose();
		}
	}
	
	private IEnumerator _CoEquipChangeInWaitRoom(List<int> elements){
		var character = LocalPlayer.GetInstance().GetCharacter();
		List<ItemDisplay> removeItems = new List<ItemDisplay>();
		foreach(var loopIndex in elements){
			removeItems.AddRange(character.PutItemById(loopIndex));
		}
		
		if(GameWorld.GetWorldHost().GetWorldType() != WorldType.WaitRoom){
			yield break;
		}
		
		Player scene = LocalPlayer.GetInstance();
		// The playing clip and its elapsed time are saved so the same clip can be resumed at the
		// same point after the model is rebuilt.
		string uiName = scene.GetPlayingClip();
		float waitTime = scene.GetClipClock().Elapsed();
		List<string> animationNames = scene.GetClipNames();
		IEnumerator<AnimationState> animationEnumerator = scene.GetClipStates().GetEnumerator();
		Vector3 savedPosition;
		Quaternion savedRotation;
		while(animationEnumerator.MoveNext()){
			animationEnumerator.Current.enabled = false;
		}
		
		character.DestroyModel();
		scene.ForgetModel();
		scene.SetLoopClip("");
		while(!character.AreItemsReady){
			yield return null;
		}
		
		savedPosition = scene.GetOriginalPosition();
		savedRotation = scene.GetOriginalRotation();
		
		LocalPlayer.GetInstance().RebuildInWaitRoom();
		// Only the first clip name that CanPlayGfx accepts is acted on: the old displays are
		// freed, the clip is played, and the coroutine ends once the clip clock reaches the saved
		// time. If no name passes, the loop ends without freeing them.
		foreach(var currentAnimationName in animationNames){
			if(!AnimationGfxMapper.GetInstance().CanPlayGfx(scene, currentAnimationName)){
				continue;
			}
			
			foreach(var currentItem in removeItems){
				currentItem.DestroyObject();
				currentItem.Dispose();
			}
			
			if(uiName == currentAnimationName){
				scene.PlayClip(uiName,false);
			}
			else{
				scene.PlayClip(currentAnimationName,false);
				scene.LoadClip(uiName);
			}
			
			while(!(scene.GetClipClock().Elapsed() >= waitTime)){
				yield return null;
			}
			
			yield break;
		}
	}
	
	public override int ComputeMoney(int timeslot){
		ShopItem item = Shop.FindItemInShop(ID);
		int money = 0;
		// Time slot 0 picks Price3, 1 picks Price2 and 2 picks Price1; any other value adds
		// nothing, so timeslot 5 returns 0.
		if(timeslot == 0){
			money += item.Price3;
		}
		else if(timeslot == 1){
			money += item.Price2;
		}
		else if(timeslot ==2){
			money += item.Price1;
		}
		
		if(Data == null || Data.size() == 0){
			return money;
		}
		
		return money;
	}
}
