/*
 * Checks single UI behaviours on hand-built objects. The behaviours are a control group's name
 * lookup, tab focus, button effects, the right-click sound, the room list's rotation, the looping
 * note and lightning effects, the motion blur and the item-use dialog. Each test builds just the
 * children and components that the behaviour looks up by name. It then drives the behaviour with
 * SendMessage or by stepping frames, because most of these scripts act in Update or in NGUI event
 * methods.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UiScriptTests : SceneTest
    {
        [Fact]
        public void CtrlGroupFindsTheNamedControlsOfItsTree()
        {
            GameObject root = new GameObject("dlg");
            UICtrlGroup group = root.AddComponent<UICtrlGroup>();
            GameObject panel = Child(root, "Panel");
            GameObject ok = Child(panel, "OkButton");
            ok.AddComponent<UIButton>();
            ok.AddComponent<UILabel>();
            Child(ok, "Label").AddComponent<UILabel>();
            GameObject hidden = Child(panel, ".hidden");
            hidden.AddComponent<UILabel>();
            Child(hidden, "Inner").AddComponent<UISprite>();
            GameObject nested = Child(root, "Group");
            nested.AddComponent<UICtrlGroup>();
            Child(nested, "Title").AddComponent<UILabel>();

            // Init walks the tree, indexes controls by name and hands its dialog name to nested
            // groups.
            group.Init("LoginDlg");

            Assert.NotNull(group.Get<UIButton>("OkButton"));
            // A Label child under a control is not indexed, and a name starting with a dot is
            // skipped although its children are still searched. A nested group's controls are
            // reached as Group/Title.
            Assert.Null(group.Get("Label"));
            Assert.Null(group.Get(".hidden"));
            Assert.Equal("Inner", group.Get("Inner").name);
            Assert.Equal("Title", group.Get("Group/Title").name);
            Assert.Null(group.Get("Group/Missing"));
            Assert.Equal("LoginDlg", nested.GetComponent<UICtrlGroup>().ParentDialog);
            // The first entry found under the panel is OkButton's UIButton.
            Assert.Equal(typeof(UIButton), App.CtrlFinder.FindControls(panel)[0].Key);
        }

        [Fact]
        public void TabKeyTakesTheFirstFocusAndMovesItOnTab()
        {
            GameObject first = new GameObject("user");
            GameObject second = new GameObject("password");
            UITabKey tab = first.AddComponent<UITabKey>();
            second.AddComponent<UITabKey>();
            tab.startsSelected = true;
            tab.selectOnTab = second.GetComponent<UITabKey>();
            // Adding UITabKey gives the object a collider, which selection through UICamera relies
            // on.
            Assert.NotNull(first.GetComponent<Collider>());
            Frames(1);
            // startsSelected takes effect one frame after the component is added, not at once.
            Assert.Same(first, UICamera.selectedObject);
            UICamera.selectedObject.SendMessage("OnKey", KeyCode.Tab);
            Assert.Same(second, UICamera.selectedObject);
            UICamera.selectedObject.SendMessage("OnKey", KeyCode.Tab);
            // The second key has no selectOnTab, so Tab leaves the focus where it is.
            Assert.Same(second, UICamera.selectedObject);
        }

        [Fact]
        public void ButtonGfxShowsItsEffectsForClickAndHover()
        {
            GameObject button = new GameObject("button");
            GameObject click = Child(button, "click"), hover = Child(button, "hover");
            // The button stays inactive while the arrays are filled, so the component finds them
            // set when it activates and hides every effect.
            button.SetActive(false);
            ButtonGfx gfx = button.AddComponent<ButtonGfx>();
            gfx.onClick = new[] { click.transform };
            gfx.onHover = new[] { hover.transform };
            gfx.onPress = new Transform[0];
            button.SetActive(true);
            Assert.False(click.activeSelf);
            Assert.False(hover.activeSelf);
            button.SendMessage("OnClick");
            button.SendMessage("OnHover", true);
            Assert.True(click.activeSelf);
            Assert.True(hover.activeSelf);
            button.SendMessage("OnHover", false);
            // Hover effects follow the hover state and switch off when it ends.
            Assert.False(hover.activeSelf);
        }

        [Fact]
        public void RightClickSoundPlaysOnlyForTheRightButton()
        {
            GameObject button = new GameObject("button");
            UIRightClickSound sound = button.AddComponent<UIRightClickSound>();
            sound.Sound = new AudioClip();
            NGUITools.lastPlayedSound = null;
            // The sound checks which mouse button went down and up on the frame before, so each
            // press and release is followed by a frame before the click.
            Input.Press(KeyCode.Mouse0);
            Input.Release(KeyCode.Mouse0);
            Frames(1);
            button.SendMessage("OnClick");
            // A left-button click plays nothing.
            Assert.Null(NGUITools.lastPlayedSound);
            Input.Press(KeyCode.Mouse1);
            Input.Release(KeyCode.Mouse1);
            Frames(1);
            button.SendMessage("OnClick");
            Assert.Same(sound.Sound, NGUITools.lastPlayedSound);
        }

        [Fact]
        public void RoomListTurnsAQuarterPerClick()
        {
            GameObject list = new GameObject("list");
            roomListRot rot = list.AddComponent<roomListRot>();
            Frames(1);
            // The sender object's name picks the turn direction.
            rot.OnClick(new GameObject("button_next"));
            Frames(100);
            float halfway = list.transform.localEulerAngles.y;
            // After 100 frames the turn is between 10 and 80 degrees, so it moves gradually and
            // does not jump.
            Assert.True(halfway > 10f && halfway < 80f);
            rot.OnClick(new GameObject("button_previus"));
            Frames(230);
            // After the second click and 230 more frames the angle has settled at exactly 90
            // degrees, and the component has registered itself as Instance.
            Assert.Equal(90f, list.transform.localEulerAngles.y, 3);
            Assert.Same(rot, roomListRot.Instance);
        }

        [Fact]
        public void LoopNoteMovesItsNotesThroughBothPhases()
        {
            GameObject note = new GameObject("note");
            GameObject blue1 = Child(note, "LoopNote_blue1"), blue2 = Child(note, "LoopNote_blue2");
            GameObject blue3 = Child(note, "LoopNote_blue3"), white = Child(note, "LoopNote_white");
            GameObject end = Child(note, "endTrans");
            white.transform.localPosition = new Vector3(10f, 0f, 0f);
            end.transform.localPosition = new Vector3(20f, 0f, 0f);
            end.transform.localScale = new Vector3(3f, 3f, 3f);
            mstarUI_LoopNote_effect effect = note.AddComponent<mstarUI_LoopNote_effect>();
            // On start the white note is hidden and blue3 is shown.
            Assert.False(white.activeSelf);
            Assert.True(blue3.activeSelf);
            // FirstTime is the progress of the first phase: at 0.5, blue1 is halfway between its
            // start at 0 and white's x of 10, so its x is 5.
            effect.FirstTime = 0.5f;
            Frames(1);
            Assert.Equal(5f, blue1.transform.localPosition.x, 4);
            effect.FirstTime = 1f;
            // Reaching 1 ends the first phase: white and blue2 appear and blue3 is hidden.
            Frames(1);
            Assert.True(white.activeSelf && blue2.activeSelf);
            Assert.False(blue3.activeSelf);
            effect.SecondTime = 0.5f;
            // Halfway through the second phase white is halfway from 10 to endTrans at 20 (x 15)
            // and its scale is halfway from 1 to 3 (2), while blue2 sits at 10.
            Frames(1);
            Assert.Equal(15f, white.transform.localPosition.x, 4);
            Assert.Equal(10f, blue2.transform.localPosition.x, 4);
            Assert.Equal(2f, white.transform.localScale.x, 4);
        }

        [Fact]
        public void LightningDrawsThreeLinesAndFollowsItsScale()
        {
            GameObject bolt = new GameObject("bolt");
            LineRenderer[] lines = new LineRenderer[3];
            for (int i = 0; i < 3; i++) lines[i] = Child(bolt, "shandian0" + (i + 1)).AddComponent<LineRenderer>();
            noteLightNing lightning = bolt.AddComponent<noteLightNing>();
            // SetPosition writes the end points into the three lines; the second and third lines
            // are lifted by 0.5 in y.
            lightning.SetPosition(Vector3.zero, new Vector3(4f, 0f, 0f));
            Assert.Equal(new Vector3(0f, 0.5f, 0f), lines[1].GetPosition(0));
            Assert.Equal(new Vector3(4f, 0.5f, 0f), lines[2].GetPosition(1));
            bolt.transform.localScale = new Vector3(2f, 2f, 2f);
            Frames(1);
            // Widths follow the object's scale: at scale 2 the lines are 0.8, 0.6 at the second
            // line's end, and 1.4 wide.
            Assert.Equal(0.8f, lines[0].startWidth, 4);
            Assert.Equal(0.6f, lines[1].endWidth, 4);
            Assert.Equal(1.4f, lines[2].startWidth, 4);
        }

        [Fact]
        public void MotionBlurFollowsTheMouseAndFadesOutWhenItStops()
        {
            Camera cam = MainCamera(Vector3.zero);
            GameObject host = new GameObject("blur");
            motionBlurP blur = host.AddComponent<motionBlurP>();
            blur.sceneCamera = cam;
            blur.shader = Shader.Find("Hidden/MotionBlur");
            Input.mousePosition = new Vector3(5f, 5f, 0f);
            // Moving the mouse on the first frame adds a MotionBlur to the scene camera with an
            // amount of 0.8 and the given shader.
            Frames(1);
            MotionBlur effect = cam.GetComponent<MotionBlur>();
            Assert.Equal(0.8f, effect.blurAmount);
            Assert.Same(blur.shader, effect.shader);
            Frames(4);
            // With the mouse still, the amount falls frame by frame, and the component is removed
            // once it has faded out.
            Assert.True(effect.blurAmount < 0.8f && effect.blurAmount > 0f);
            Frames(8);
            Assert.True(cam.GetComponent<MotionBlur>() == null);
        }
            [Fact]
        public void ItemUseDialogHandsItsButtonsAndInputToItsOwner()
        {
            GameObject dialog = new GameObject("dialog_itemuse");
            Child(dialog, "Input").AddComponent<UIInput>();
            foreach (string button in new[] { "Button_add", "Button_minus", "Button_confirm" })
                Child(dialog, button).AddComponent<UIButton>();
            Child(dialog, "ModelPanel");
            UIDlgItemUse use = dialog.AddComponent<UIDlgItemUse>();
            // Init finds the input and the buttons through the child names built above.
            use.Init();
            string log = "";
            use.onClickAdd = () => log += "+";
            use.onClickDec = () => log += "-";
            use.onClickConfirm = () => log += "ok";
            use.onInput = input => log += "[" + input.text + "]";
            dialog.transform.Find("Button_add").SendMessage("OnClick");
            dialog.transform.Find("Button_minus").SendMessage("OnClick");
            // RefreshCount writes 3 into the input, and the confirm click reports the input before
            // calling the confirm callback, giving "[3]ok".
            use.RefreshCount(3);
            dialog.transform.Find("Button_confirm").SendMessage("OnClick");
            Assert.Equal("+-[3]ok", log);
            use.DoModal();
            dialog.transform.Find("ModelPanel").SendMessage("OnClick");
            // After DoModal a backdrop click hides the dialog.
            Assert.False(use.IsShow());
        }
    }
}
