using System;
using System.IO;
using App.Avatars;
using App.Transforms;
using Data;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayerTests : SceneTest
    {
        readonly string _data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "data");

        public override void Dispose()
        {
            Input.touches = null;
            UIWaitingRoomJoyStick.Instance = null;
            UIControllerManager.RemoveUIController("UIWaitingRoomController");
            LocalPlayer.SetInstance(null);
            base.Dispose();
        }

        static Touch Finger(int id, float x, float y, TouchPhase phase = TouchPhase.Began)
        {
            return new Touch(id, new Vector2(x, y), phase);
        }

        /// <summary>The waiting room's joystick dialog, its button at the centre of the UI camera's view.</summary>
        static UIWaitingRoomJoyStick JoyStick()
        {
            UIControllerManager.RemoveUIController("UIWaitingRoomController");
            UIControllerProvider.GetWaitingRoomController();
            Camera camera = new GameObject("UICamera").AddComponent<Camera>();
            camera.transform.position = new Vector3(0f, 0f, -10f);
            GameObject dlg = new GameObject("dialog_joystick");
            Child(Child(dlg, "subdialog_joyStick"), "Button_joyStick").AddComponent<BoxCollider>();
            UIWaitingRoomJoyStick joyStick = dlg.AddComponent<UIWaitingRoomJoyStick>();
            joyStick.Init();
            return joyStick;
        }

        [Fact]
        public void OneFingerPansTwoPinchAndTheJoystickFingerNeverDrivesTheCamera()
        {
            UIWaitingRoomJoyStick joyStick = JoyStick();
            Vector2 centre = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

            // A finger on the joystick steers it, clamped to the unit circle, and is its own.
            Input.touches = new[] { Finger(7, centre.x + 60f, centre.y + 60f, TouchPhase.Began) };
            Frames(1);
            Assert.True(joyStick.IsJoystickDown());
            Assert.Equal(7, joyStick.CurrentFingerID);
            Assert.Equal(0.7071f, joyStick.Position.x, 3);
            Assert.Equal(0.7071f, joyStick.Position.y, 3);

            // The camera's touch input: the joystick finger makes a pan that ends at once.
            TouchInput input = new TouchInput();
            input.Begin(0, Input.GetTouch(0));
            input.Update();
            Assert.Null(input.CurrentState());

            // A finger away from the joystick pans: x drives y, y drives x negated, under a pixel is kept.
            Input.touches = new[] { Finger(7, centre.x, centre.y), Finger(1, 100f, 100f, TouchPhase.Began) };
            input.Begin(1, Input.GetTouch(1));
            Assert.IsType<PanTouchState>(input.CurrentState());
            input.Move(1, Finger(1, 110f, 95f));
            Assert.Equal(3f, input.panVelocity.y, 3);
            Assert.Equal(1.5f, input.panVelocity.x, 3);
            input.Move(1, Finger(1, 110.5f, 95f));
            Assert.Equal(3f, input.panVelocity.y, 3);
            input.Update();
            Assert.IsType<PanTouchState>(input.CurrentState());

            // A second finger pinches: 400 px apart to 450 gives 0.05.
            Input.touches = new[] { Finger(7, centre.x, centre.y), Finger(1, 110f, 95f), Finger(2, 510f, 95f, TouchPhase.Began) };
            input.Begin(2, Input.GetTouch(2));
            Assert.IsType<PinchTouchState>(input.CurrentState());
            input.Move(2, Finger(2, 560f, 95f));
            Assert.Equal(0.05f, input.pinchZoom, 4);

            // Lifting the first pinch finger pans on with the other; it lifts too and the input is idle.
            input.End(1, Finger(1, 110f, 95f, TouchPhase.Ended));
            Assert.IsType<PanTouchState>(input.CurrentState());
            Input.touches = new[] { Finger(7, centre.x, centre.y), Finger(1, 110f, 95f, TouchPhase.Ended), Finger(2, 560f, 95f, TouchPhase.Ended) };
            input.Update();
            Assert.Null(input.CurrentState());

            // The joystick finger lifting resets the joystick.
            Input.touches = new[] { Finger(7, centre.x, centre.y, TouchPhase.Ended) };
            Frames(1);
            Assert.Equal(-1, joyStick.CurrentFingerID);
            Assert.Equal(Vector2.zero, joyStick.Position);
        }

        static void Action(BinaryWriter w, string type, int id, string command, Gender initiator, int restrict)
        {
            w.Write(type);
            w.Write(id);
            w.Write(command);
            w.Write((int)initiator);
            w.Write((int)ActionType.Instant);
            w.Write(restrict);
        }

        static void Single(BinaryWriter w, int id, string command, Gender initiator, int restrict = 0)
        {
            Action(w, "NonDanceActionSingleTemplate", id, command, initiator, restrict);
            for (int i = 0; i < 20; i++) w.Write("");
            w.Write(1f);
        }

        static void Interactive(BinaryWriter w, int id, string command, Gender initiator, Gender acceptor, int restrict = 0)
        {
            Action(w, "NonDanceActionInteractiveTemplate", id, command, initiator, restrict);
            w.Write((int)acceptor);
            w.Write(3);
            w.Write((int)InteractiveNonDanceHornType.HornGreen);
            for (int i = 0; i < 8; i++) w.Write("");
        }

        /// <summary>Starts the game on a data folder holding these action templates, one equipment piece
        /// (3001) and a restriction (900) that asks for it to be worn.</summary>
        void LoadActions()
        {
            Assets.WriteMetadata(_data, "configs", w =>
            {
                w.Write("NonDanceActionMsgConfig");
                w.Write(false);
                foreach (string text in new[] { "downloading", "in mall", "no selection", "other action", "wrong gender" })
                    w.Write(text);
            });
            Assets.WriteMetadata(_data, "templates", w =>
            {
                w.Write("EquipmentTemplate");
                w.Write(3001);
                w.Write("piece");
                w.Write((int)ItemType.IT_EQUIP);
                w.Write(0); w.Write(0); w.Write(false); w.Write(false);
                w.Write(3);
                w.Write("NonDanceActionRestrictTemplate");
                w.Write(900);
                w.Write((int)RestrictType.Equip);
                w.Write(1);
                w.Write(3001);
                w.Write("wear the piece");
                Single(w, 101, "wave", Gender.Both);
                Single(w, 102, "bow", Gender.Male);
                Single(w, 103, "twirl", Gender.Female, 900);
                Interactive(w, 201, "hug", Gender.Both, Gender.Both);
                Interactive(w, 202, "kiss", Gender.Female, Gender.Male);
                Interactive(w, 203, "kiss", Gender.Male, Gender.Female);
                Interactive(w, 204, "lift", Gender.Female, Gender.Female);
                Interactive(w, 205, "lift", Gender.Female, Gender.Male, 900);
            });
            string piece = Path.Combine(_data, "equipments", "3001.unity3d");
            Directory.CreateDirectory(Path.GetDirectoryName(piece));
            File.WriteAllText(piece, "#prefab\npiece MeshRenderer\n");
            Directory.CreateDirectory(Path.Combine(_data, "interfaces"));
            File.WriteAllText(Path.Combine(_data, "interfaces", "ui.xml"), "<uis/>");
            Application.dataPath = _data;
            DownloadPaths.UpdateUrl = null;
            global::Game.CurProgress = 0f;
            new GameObject("Game").AddComponent<global::Game>();
            Until(() => global::Game.CurProgress == 1f, 600);
        }

        static NonDanceActionManager Actions()
        {
            NonDanceActionManager actions = (NonDanceActionManager)Activator.CreateInstance(typeof(NonDanceActionManager), true);
            actions.LoadTemplates();
            return actions;
        }

        /// <summary>The ids of the actions the menu offers, once the cache is rebuilt.</summary>
        static int[] Offered(NonDanceActionManager actions)
        {
            actions.MarkCacheDirty();
            int[] ids = new System.Collections.Generic.List<Template>(actions.RestrictCache().Keys).ConvertAll(t => t.id).ToArray();
            Array.Sort(ids);
            return ids;
        }

        [Fact]
        public void ActionsOfferedToAFemalePlayerFollowHerGenderTheTargetsAndWhatSheWears()
        {
            LoadActions();
            LocalPlayer me = new LocalPlayer("me", Gender.Female);
            NonDanceActionManager actions = Actions();

            // With nobody selected an interactive command is found only when the target's gender does not matter.
            Assert.True(actions.TryGetInteractiveTemplate("hug", out NonDanceActionInteractiveTemplate hug));
            Assert.Equal(201, hug.id);
            Assert.False(actions.TryGetInteractiveTemplate("kiss", out _));
            Assert.True(actions.TryGetSingleTemplate("bow", out NonDanceActionSingleTemplate bow));

            // A single action of the other gender is refused with the config's text, before anything is sent.
            Assert.False(actions.TryStartAction(bow, out string message));
            Assert.Equal("wrong gender", message);

            // Her list: her gender's and both genders' actions, less those whose restriction fails;
            // a command group offers its first slot she may start.
            Assert.Equal(new[] { 101, 201, 202, 204 }, Offered(actions));

            // Wearing the piece lifts the restriction.
            me.GetCharacter().PutItemById(3001);
            Assert.Equal(new[] { 101, 103, 201, 202, 205 }, Offered(actions));
            Frames(10);
        }

        [Fact]
        public void ARoomActionHoldsItsPlayerUntilItsPhasesHaveRunThenLeavesHimFree()
        {
            LoadActions();
            LocalPlayer me = new LocalPlayer("me", Gender.Female);
            me.SetRoleId(5L);
            NonDanceActionManager actions = Actions();
            NonDanceActionSingleTemplate wave = (NonDanceActionSingleTemplate)Template.GetValue(101);

            // A player nobody knows is not handled; an action of room type 1 is not created in the mall.
            Assert.False(actions.TryApplyAction(101, 0, 6L, 0L, false));
            me.SetMarketState(GameConstants.NotInMarket + 1);
            Assert.True(actions.TryApplyAction(201, 1, 5L, 5L, false));
            Assert.False(me.IsActing());
            me.SetMarketState(GameConstants.NotInMarket);

            // An instant action holds the player and refuses another until its phases have run.
            Assert.True(actions.TryApplyAction(101, 0, 5L, 0L, false));
            Assert.Equal(101, me.GetAction().GetActionId());
            Assert.False(actions.TryStartAction(wave, out string message));
            Assert.Equal("other action", message);

            // Another player's action runs its phases on his ticks, then leaves him free.
            ElsePlayer other = new ElsePlayer("other", Gender.Male);
            other.StartAction(101, 0, null, false);
            Assert.True(other.IsActingOrPending());
            for (int i = 1; i <= 4 && other.IsActing(); i++) other.Tick(i);
            Assert.False(other.IsActingOrPending());
            Frames(10);
        }
    }
}
