/*
 * Keeps one male and one female preview character as static fields and stages them in front of the
 * scene object named FixedCamera. CreateDemos must run before the other methods, which use the
 * demos without null checks, and ReleaseDemos destroys their models and clears both fields. The
 * LoadDemo overloads pick a pose and a camera pose from the world type and fill the demo's
 * equipment. Each then moves the camera and pairs a readiness check with a Sequencer step that
 * shows and places the demo and frees the temporary item displays. In the wait room, LoadDemo
 * saves the camera pose that EnterWaitRoom later restores before the local player's avatar is
 * rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using LANRAREL.Rpcdata;
using Metadata;
using GCommon;
using LANRAREL.Common;
using Data;

namespace App.Avatars
{
    public class AvatarPreview
    {
        /// <summary>
        /// Supplied by callers of LoadDemo; a false result when the deferred step runs keeps the
        /// demo from being shown.
        /// </summary>
        public delegate bool ValidityCheck();

        /// <summary>
        /// Set by CreateDemos and nulled by ReleaseDemos; GetDemo and SetDemoActive send Male here
        /// and every other gender value to femaleDemo.
        /// </summary>
        static CharacterDisplay maleDemo;

        static CharacterDisplay femaleDemo;

        /// <summary>
        /// Camera pose captured by LoadDemo only in the wait room and restored by EnterWaitRoom
        /// there; if no such LoadDemo ran first, EnterWaitRoom applies these fields' default
        /// values.
        /// </summary>
        static UnityEngine.Vector3 savedCameraPosition;

        static UnityEngine.Quaternion savedCameraRotation;

        /// <summary>
        /// Built from IsCharacterReady on the first wait-room EnterWaitRoom and reused afterwards;
        /// it reports whether the local player's character has its items ready.
        /// </summary>
        static Sequencer.SequenceStep readyCheck = null;
        static bool IsCharacterReady(object i)
        {
            return LocalPlayer.GetInstance().GetCharacter().AreItemsReady;
        }

        /// <summary>
        /// Gender of the latest LoadDemo(gender, ...) call. A pending step whose gender no longer
        /// matches skips showing, so switching from Male to Female before the male items load
        /// leaves only the female demo shown.
        /// </summary>
        static Metadata.Gender currentGender = Metadata.Gender.Both;

        /// <summary>
        /// Only in the wait room does this hide the local player, and only for RoomStep.c, the same
        /// step that EnterWaitRoom sets back to shown.
        /// </summary>
        public static void LeaveWaitRoom()
        {
            if (GameWorld.GetWorldHost().GetWorldType() == Metadata.WorldType.WaitRoom)
            {
                LocalPlayer.GetInstance().SetShownFor(false, PlayerVisibility.RoomStep.c);
            }
        }

        public static void EnterWaitRoom(Vector3 i, Quaternion j)
        {
            // Copied to locals so the deferred step below builds the avatar at the pose passed to
            // this call.
            Vector3 pos = i;
            Quaternion rot = j;

            if (GameWorld.GetWorldHost().GetWorldType() == Metadata.WorldType.WaitRoom)
            {
                // Both demos are hidden on either branch; outside the wait room the hall
                // controller's ShowCharacter takes over.
                maleDemo.SetRenderersEnabled(false);
                femaleDemo.SetRenderersEnabled(false);

                // GameObject.Find returns null when no object has this name and reading transform
                // then throws, so the scene needs a FixedCamera.
                Transform fixedCamera = GameObject.Find("FixedCamera").transform;
                fixedCamera.position = savedCameraPosition;
                fixedCamera.rotation = savedCameraRotation;

                LocalPlayer.GetInstance().SetShownFor(true, PlayerVisibility.RoomStep.c);

                if (readyCheck == null)
                {
                    readyCheck = IsCharacterReady;
                }

                // The step rebuilds the avatar only if the player is shown for step a and the
                // world is still the wait room when it runs, and it returns true either way.
                Sequencer.Start(null, null, readyCheck, (_data) =>
                {
                    // 初始化主角位置和方向，并传送
                    if (LocalPlayer.GetInstance().IsShownFor(PlayerVisibility.RoomStep.a) && GameWorld.GetWorldHost().GetWorldType() == WorldType.WaitRoom)
                    {
                        LocalPlayer.GetInstance().BuildAvatar(pos, rot, GameWorld.GetWorldHost().GetWorldType());
                    }
                    return true;
                });
            }
            else
            {
                maleDemo.SetRenderersEnabled(false);
                femaleDemo.SetRenderersEnabled(false);

                WaitHallController controller = UIControllerManager.GetUIController<WaitHallController>("UIWaitHallController");
                controller.ShowCharacter();
            }
        }

        /// <summary>
        /// Shorthand for the three-argument overload with no validity check.
        /// </summary>
        public static CharacterDisplay LoadDemo(Metadata.Gender i, RpcDataVector<GInventory> j)
        {
            return LoadDemo(i, j, null);
        }

        /// <summary>
        /// Returns the gender's demo at once. Showing and placing it happen in the Sequencer step
        /// paired with the demo's AreItemsReady check, so the returned demo may not be visible yet.
        /// </summary>
        public static CharacterDisplay LoadDemo(Metadata.Gender i, RpcDataVector<GInventory> j, ValidityCheck o)
        {
            ValidityCheck IsValid = o;
            Metadata.Gender gender = i;

            UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
            UnityEngine.Quaternion rot = UnityEngine.Quaternion.identity;

            UnityEngine.Vector3 camPos = UnityEngine.Vector3.zero;
            UnityEngine.Quaternion camRot = UnityEngine.Quaternion.identity;

            UnityEngine.Transform fixedCamera = GameObject.Find("FixedCamera").transform;

            // In the role-create room the demo takes the pose of the hall controller's character,
            // and the camera keeps its current pose.
            if (GameWorld.GetWorldHost().GetWorldType() == Metadata.WorldType.RoleCreateRoom)
            {
                pos = UIControllerManager.GetUIController<WaitHallController>("UIWaitHallController").GetCharacter().RootPosition;
                rot = UIControllerManager.GetUIController<WaitHallController>("UIWaitHallController").GetCharacter().RootRotation;
                camPos = fixedCamera.position;
                camRot = fixedCamera.rotation;
            }
            else if (GameWorld.GetWorldHost().GetWorldType() == Metadata.WorldType.WaitRoom)
            {
                // In the wait room the current camera pose is saved for EnterWaitRoom before it is
                // replaced.
                savedCameraPosition = fixedCamera.position;
                savedCameraRotation = fixedCamera.rotation;
                pos = LocalPlayer.GetInstance().GetOriginalPosition();
                // Horizontal direction from the player's original position toward the world
                // origin; for a player at (10, 0, 0) it is (-10, 0, 0), which normalizes to (-1,
                // 0, 0).
                UnityEngine.Vector3 offset = UnityEngine.Vector3.zero - pos;
                offset.y = 0;

                // A player within 0.0001 of the origin on the horizontal plane gives no usable
                // direction, so forward is used instead of normalizing a near-zero vector.
                if (offset.magnitude <= 0.0001f)
                {
                    offset = UnityEngine.Vector3.forward;
                }
                else
                {
                    offset = offset.normalized;
                }

                // Turns the demo from forward to face the origin; for (-1, 0, 0) that is a yaw of
                // 270 degrees.
                rot = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.forward, offset);
                // The camera sits 28.24 units further along the same direction and 12.05795 up, so
                // a player at (10, 0, 0) puts it at (-18.24, 12.05795, 0).
                camPos = pos + offset * 28.24f + UnityEngine.Vector3.up * 12.05795f;
                float radio = 0.3f;
                // delta is atan(1 - 0.6) = atan(0.4), about 21.8 degrees. The added 180 turns the
                // camera back toward the demo, so the example gives a yaw of 270 + 180 + 21.8 =
                // 471.8, which is the same as 111.8 degrees.
                float delta = Mathf.Atan(1f - radio * 2) * Mathf.Rad2Deg;
                camRot = UnityEngine.Quaternion.Euler(5.202879f, rot.eulerAngles.y + 180 + delta, 0);
            }

            CharacterDisplay demo = AvatarPreview.GetDemo(gender);
            List<ItemDisplay> elements = null;
            // Equipment comes from the given inventory, else from a copy of the local player's
            // equipment when the genders match, else the demo is cleared; only the first two cases
            // produce displays to release later.
            if (j != null)
            {
                Character character = demo.Character;
                elements = character.LoadInventory(j);
            }
            else if (LocalPlayer.GetInstance().GetGender() == gender)
            {
                elements = demo.CloneEquipment(LocalPlayer.GetInstance().GetCharacter());
            }
            else
            {
                demo.Character.ClearItems();
            }

            // The camera moves now and again after Show in the step; in world types other than the
            // two above it goes to the origin with identity rotation.
            fixedCamera.rotation = camRot;
            fixedCamera.position = camPos;

            currentGender = gender;
            // The check polls only this demo's items; the step uses pos, rot and the camera pose
            // computed above as they stood at call time.
            Sequencer.Start(null, null, (context) => {
                return demo.Character.AreItemsReady;
            }, (context) => {
                // When the caller reports the request no longer valid the step ends without
                // showing; the cloned elements are released all the same.
                if (currentGender == gender && (IsValid == null || IsValid()))
                {
                    demo.Show(GameWorld.GetWorldHost().GetWorldType());

                    // 初始化主角位置和方向
                    demo.RootPosition = pos;
                    demo.RootRotation = rot;
                    // 初始化摄像机角度
                    fixedCamera.rotation = camRot;
                    fixedCamera.position = camPos;
                }

                // These are the displays returned by LoadInventory or CloneEquipment; the list is
                // null when the items were cleared instead.
                if (elements != null)
                {
                    foreach (ItemDisplay e in elements)
                    {
                        e.DestroyObject();
                        e.Dispose();
                    }
                }

                return true;
            });

            return demo;
        }

        /// <summary>
        /// No validity check is passed, so the deferred step always shows the demo.
        /// </summary>
        public static CharacterDisplay LoadDefaultDemo()
        {
            return LoadDemo(null);
        }
        /// <summary>
        /// Unlike the gender overload, this always uses the local player's gender and equipment and
        /// neither reads nor sets currentGender, so a later gender switch does not stop its step
        /// from showing.
        /// </summary>
        public static CharacterDisplay LoadDemo(ValidityCheck i)
        {
            ValidityCheck isValid = i;

            UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
            UnityEngine.Quaternion rot = UnityEngine.Quaternion.identity;

            UnityEngine.Vector3 camPos = UnityEngine.Vector3.zero;
            UnityEngine.Quaternion camRot = UnityEngine.Quaternion.identity;

            UnityEngine.Transform fixedCamera = GameObject.Find("FixedCamera").transform;

            if (GameWorld.GetWorldHost().GetWorldType() == Metadata.WorldType.RoleCreateRoom)
            {
                pos = UIControllerManager.GetUIController<WaitHallController>("UIWaitHallController").GetCharacter().RootPosition;
                rot = UIControllerManager.GetUIController<WaitHallController>("UIWaitHallController").GetCharacter().RootRotation;
                camPos = fixedCamera.position;
                camRot = fixedCamera.rotation;
            }
            else if (GameWorld.GetWorldHost().GetWorldType() == Metadata.WorldType.WaitRoom)
            {
                savedCameraPosition = fixedCamera.position;
                savedCameraRotation = fixedCamera.rotation;
                pos = LocalPlayer.GetInstance().GetOriginalPosition();
                UnityEngine.Vector3 offset = UnityEngine.Vector3.zero - pos;
                offset.y = 0;

                if (offset.magnitude <= 0.0001f)
                {
                    offset = UnityEngine.Vector3.forward;
                }
                else
                {
                    offset = offset.normalized;
                }

                rot = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.forward, offset);
                camPos = pos + offset * 28.24f + UnityEngine.Vector3.up * 12.05795f;
                float radio = 0.3f;
                float delta = Mathf.Atan(1f - radio * 2) * Mathf.Rad2Deg;
                camRot = UnityEngine.Quaternion.Euler(5.202879f, rot.eulerAngles.y + 180 + delta, 0);
            }

            CharacterDisplay demo = AvatarPreview.GetDemo(LocalPlayer.GetInstance().GetGender());
            // The cloned displays are released in the step whether or not the request is still
            // valid.
            List<ItemDisplay> elements = demo.CloneEquipment(LocalPlayer.GetInstance().GetCharacter());
            Sequencer.Start(null, null, (context) =>
                {
                    // Both the demo's items and the local player's items must report ready.
                    return demo.Character.AreItemsReady && LocalPlayer.GetInstance().GetCharacter().AreItemsReady;
                }, (context) =>
                {
                    // The release comes before the validity check here, so an invalid request
                    // still frees the cloned displays.
                    foreach (ItemDisplay e in elements)
                    {
                        e.DestroyObject();
                        e.Dispose();
                    }

                    if (isValid != null && !isValid())
                    {
                        return true;
                    }

                    demo.Show(GameWorld.GetWorldHost().GetWorldType());

                    // 初始化主角位置和方向
                    demo.RootPosition = pos;
                    demo.RootRotation = rot;
                    // 初始化摄像机角度
                    fixedCamera.rotation = camRot;
                    fixedCamera.position = camPos;

                    return true;
                });

            return demo;
        }

        /// <summary>
        /// Male toggles the male demo; any other value, including Both, toggles the female one.
        /// </summary>
        public static void SetDemoActive(Metadata.Gender i, bool j)
        {
            if (i == Metadata.Gender.Male)
            {
                maleDemo.SetRenderersEnabled(j);
            }
            else
            {
                femaleDemo.SetRenderersEnabled(j);
            }
        }

        /// <summary>Returns the demo player.</summary>
        /// <returns>The demo player.</returns>
        /// <param name="i">The gender of the character, Male or Female.</param>
        public static CharacterDisplay GetDemo(Metadata.Gender i)
        {
            // Routes like SetDemoActive: any non-Male value yields the female demo, which is null
            // before CreateDemos or after ReleaseDemos.
            return i == Metadata.Gender.Male ? maleDemo : femaleDemo;
        }

        public static void ReleaseDemos()
        {
            // Models are destroyed only for demos that exist and have a character; both fields are
            // nulled afterwards, so CreateDemos builds fresh ones.
            if (maleDemo != null && maleDemo.Character != null)
            {
                maleDemo.Character.DestroyModel();
            }
            if (femaleDemo != null && femaleDemo.Character != null)
            {
                femaleDemo.Character.DestroyModel();
            }

            maleDemo = null;
            femaleDemo = null;
        }

        public static void CreateDemos()
        {
            // Only missing demos are built, so repeated calls keep the existing demos and their
            // loaded equipment.
            if (maleDemo == null)
            {
                Character m = new Character(Metadata.Gender.Male);
                maleDemo = new CharacterDisplay(m);
            }
            if (femaleDemo == null)
            {
                Character m = new Character(Metadata.Gender.Female);
                femaleDemo = new CharacterDisplay(m);
            }
        }
    }
}
