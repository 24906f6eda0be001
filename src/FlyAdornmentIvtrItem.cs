/*
 * Handles a flying adornment worn at the slot given by its template's equip_location. On expiry it
 * refits the character: the IDs of OtherUsedItems are put back through PutItemById. When the item
 * is no longer Active, the display in slot Pos is removed too. Every display gathered this way is
 * then destroyed and disposed. In the wait room and the role-creation room this runs in a
 * coroutine that waits for the character's items and then rebuilds or re-shows the model;
 * elsewhere it happens at once on the local character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Avatars;
using Data;
using LANRAREL;
using LANRAREL.Common;
using Metadata;
using UnityEngine;

class FlyAdornmentIvtrItem : IvtrItem
{

    public bool IsOnlyMesh { get; private set; }

    public FlyAdornmentIvtrItem(FlyAdornmentTemplate tmp, int createDate, int expireDate, Octets data)
        : base(tmp, createDate, expireDate, data)
    {
        Capacity = 1;
        Pos = tmp.equip_location;

        // Only bit 0 of is_only_mesh counts: a value of 3 gives true, and 2 gives false.
        IsOnlyMesh = 1 == (tmp.is_only_mesh & 1);

        Type = ItemType.IT_ADORMENT;
    }

    public override void Expire()
    {
        List<int> elements = new List<int>();
        foreach (var element in OtherUsedItems)
        {
            elements.Add(element.ID);
        }

        List<ItemDisplay> removeItems = new List<ItemDisplay>();
        if (GameWorld.GetWorldHost().GetWorldType() == WorldType.WaitRoom)
        {
            Game.StartCoroutine(this._CoEquipChangeInWaitRoom(elements));
        }
        else if (GameWorld.GetWorldHost().GetWorldType() == WorldType.RoleCreateRoom)
        {
            // The coroutine refits the hall's display; the local character is refitted here as
            // well, while its slot at Pos is emptied by the coroutine.
            Game.StartCoroutine(this._CoEquipChangeInRoleCreateRoom(elements));

            Character character = LocalPlayer.GetInstance().GetCharacter();
            foreach (var element in elements)
            {
                removeItems.AddRange(character.PutItemById(element));
            }
        }
        else
        {
            Character character = LocalPlayer.GetInstance().GetCharacter();
            foreach (var element in elements)
            {
                removeItems.AddRange(character.PutItemById(element));
            }
            // An inactive item's display is removed from Pos, but only when that slot holds one.
            if (!Active && character.GetSlot(Pos) != null)
            {
                removeItems.Add(character.RemoveSlot(Pos));
            }
        }

        foreach (var element in removeItems)
        {
            element.DestroyObject();
            element.Dispose();
        }
    }

    private IEnumerator _CoEquipChangeInWaitRoom(List<int> elements)
    {
        var character = LocalPlayer.GetInstance().GetCharacter();
        List<ItemDisplay> removeItems = new List<ItemDisplay>();
        foreach (var loopIndex in elements)
        {
            removeItems.AddRange(character.PutItemById(loopIndex));
        }
        // The display at Pos, when one is worn, is taken off the local character.
        if (!Active && character.GetSlot(Pos) != null)
        {
            removeItems.Add(character.RemoveSlot(Pos));
        }

        // The removals above run before this check, so they still take effect on the character
        // when the world has already changed.
        if (GameWorld.GetWorldHost().GetWorldType() != WorldType.WaitRoom)
        {
            yield break;
        }

        Player scene = LocalPlayer.GetInstance();
        // The current clip and its elapsed time are kept so that clip can be resumed at the same
        // point after the model is rebuilt.
        string uiName = scene.GetPlayingClip();
        float waitTime = scene.GetClipClock().Elapsed();
        List<string> animationNames = scene.GetClipNames();
        IEnumerator<AnimationState> animationEnumerator = scene.GetClipStates().GetEnumerator();
        // Every clip state is disabled before the model is destroyed and forgotten.
        while (animationEnumerator.MoveNext())
        {
            animationEnumerator.Current.enabled = false;
        }

        character.DestroyModel();
        scene.ForgetModel();

        scene.SetLoopClip("");
        // Yields a frame at a time until the character's items are ready, before the wait-room
        // model is rebuilt.
        while (!character.AreItemsReady)
        {
            yield return null;
        }

        var savedPosition = scene.GetOriginalPosition();
        var savedRotation = scene.GetOriginalRotation();

        LocalPlayer.GetInstance().RebuildInWaitRoom();
        // Acts only on the first clip name that CanPlayGfx accepts. It frees the gathered
        // displays, plays that clip, loads the saved clip if it differs, and ends when the clip
        // clock reaches the saved time. With no accepted name, the displays are not freed.
        foreach (var currentAnimationName in animationNames)
        {
            if (!AnimationGfxMapper.GetInstance().CanPlayGfx(scene, currentAnimationName))
            {
                continue;
            }

            foreach (var currentItem in removeItems)
            {
                currentItem.DestroyObject();
                currentItem.Dispose();
            }

            if (uiName == currentAnimationName)
            {
                scene.PlayClip(uiName, false);
            }
            else
            {
                scene.PlayClip(currentAnimationName, false);
                scene.LoadClip(uiName);
            }

            while (!(scene.GetClipClock().Elapsed() >= waitTime))
            {
                yield return null;
            }
            yield break;
        }
    }

    private IEnumerator _CoEquipChangeInRoleCreateRoom(List<int> elements)
    {
        var controller = UIControllerManager.GetUIController<WaitHallController>("UIWaitHallController");
        if (controller == null || controller.GetCharacter() == null)
        {
            yield break;
        }

        CharacterDisplay player = controller.GetCharacter();
        Character character = player.Character;

        List<ItemDisplay> removeItems = new List<ItemDisplay>();
        foreach (var element in elements)
        {
            removeItems.AddRange(character.PutItemById(element));
        }

        while (!character.AreItemsReady)
        {
            yield return null;
        }

        // After the items are ready, an inactive item's slot at Pos is emptied on both the hall
        // display's character and the local player's character.
        if (!Active)
        {
            if (character.GetSlot(Pos) != null)
                removeItems.Add(character.RemoveSlot(Pos));
            if (LocalPlayer.GetInstance().GetCharacter().GetSlot(Pos) != null)
                removeItems.Add(LocalPlayer.GetInstance().GetCharacter().RemoveSlot(Pos));
        }

        if (GameWorld.GetWorldHost().GetWorldType() != WorldType.RoleCreateRoom)
        {
            yield break;
        }

        // The root pose is read before Show and written back after it, so the display keeps its
        // place.
        Vector3 pos = player.RootPosition;
        Quaternion rot = player.RootRotation;

        player.Show(WorldType.RoleCreateRoom);
        player.RootPosition = pos;
        player.RootRotation = rot;

        foreach (var element in removeItems)
        {
            element.DestroyObject();
            element.Dispose();
        }
    }
}
