/*
 * Exercises the framework's controllers against interface levels loaded by a game started in the
 * login world. The tests cover the waiting hint, the message box queue and its backdrop, building
 * an interface level only when a component asks for it, and action menus that are polled each
 * frame. Popups shown together take turns in the same dialog: each one appears once the previous
 * one is answered. For that reason the message box test checks them in the order they were queued.
 */
using System;
using System.IO;
using App;
using App.Avatars;
using App.Transforms;
using Chat;
using Data;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The screens, dialogs and controllers of the UI framework, loaded from the shipped interface
    /// levels by a started game, inside a world.</summary>
    public class UiFrameworkTests : SceneTest
    {
        public UiFrameworkTests()
        {
            StartLoadedGame(Metadata.WorldType.LoginWorld);
        }

        [Fact]
        public void TheConnectingHintShowsItsTextWhileTheGameWaits()
        {
            UIControllerManager.AddUIController(new WaitingHintController("UIWaitingHintController"));
            WaitingTip.GetInstance().Show("Connecting");
            Until(() => Find("UIWaitingHintRoot/dialog_connecting") != null && Find("UIWaitingHintRoot/dialog_connecting").activeSelf);
            Assert.Equal("Connecting", Find("UIWaitingHintRoot/dialog_connecting/ctrlgroup_content/Label").GetComponent<UILabel>().text);
            // The connecting dialog claims the back button, since the handler returns true, but
            // stays open; only Hide closes it.
            Assert.True(Find("UIWaitingHintRoot/dialog_connecting").GetComponent<MBDlgBase>().BackButtonHandler());
            Assert.True(Find("UIWaitingHintRoot/dialog_connecting").activeSelf);
            WaitingTip.GetInstance().Hide();
            Assert.False(Find("UIWaitingHintRoot/dialog_connecting").activeSelf);
        }

        [Fact]
        public void AMessageBoxShowsItsTextAndTheChosenButtonCallsWhatTheCallerMeant()
        {
            string answered = null;
            Popup info = MessageBoxService.Show("Use the card?", Popup.PopupStyle.Info, true);
            // An Info box shown with true as its third argument routes its confirm button to
            // onCancel, which is why the confirm click below sets "cancel-as-yes".
            info.onCancel = data => answered = "cancel-as-yes";
            Popup normal = MessageBoxService.Show("Saved");
            normal.onConfirm = data => answered = "ok";
            Popup ask = MessageBoxService.AskForConfirm("Join the club?", Popup.PopupStyle.Normal);
            ask.onConfirm = data => answered = "joined";
            ask.onDecline = data => answered = "declined";
            Until(() => Find("UIMessageBoxRoot/dialog_messagebox") != null && Find("UIMessageBoxRoot/dialog_messagebox").activeSelf);

            Assert.Equal("Use the card?", Find("UIMessageBoxRoot/dialog_messagebox/Label_content").GetComponent<UILabel>().text);
            Assert.True(Find("UIMessageBoxRoot/dialog_messagebox/Button_decline").activeSelf);
            Find("UIMessageBoxRoot/dialog_messagebox/Button_confirm").SendMessage("OnClick");
            Assert.Equal("cancel-as-yes", answered);

            Assert.Equal("Saved", Find("UIMessageBoxRoot/dialog_messagebox/Label_content").GetComponent<UILabel>().text);
            // A box from the plain Show overload has no decline button.
            Assert.False(Find("UIMessageBoxRoot/dialog_messagebox/Button_decline").activeSelf);
            // A backdrop click on a box that did not ask for it leaves the box open, as the
            // unchanged text shows.
            Find("UIMessageBoxRoot/dialog_messagebox/ModelPanel").SendMessage("OnClick");
            Assert.Equal("Saved", Find("UIMessageBoxRoot/dialog_messagebox/Label_content").GetComponent<UILabel>().text);
            Find("UIMessageBoxRoot/dialog_messagebox/Button_confirm").SendMessage("OnClick");
            Assert.Equal("ok", answered);

            // The confirm question is the third box in the queue and has both buttons.
            Assert.True(Find("UIMessageBoxRoot/dialog_messagebox/Button_decline").activeSelf);
            Find("UIMessageBoxRoot/dialog_messagebox/Button_decline").SendMessage("OnClick");
            Assert.Equal("declined", answered);
            // With the queue empty the dialog closes.
            Assert.False(Find("UIMessageBoxRoot/dialog_messagebox").activeSelf);
        }

        [Fact]
        public void ABackdropClickClosesOnlyABoxThatAsksForIt()
        {
            bool declined = false;
            MessageBoxService.Show("Weak network", Popup.PopupStyle.Normal, true).onDecline = data => declined = true;
            Until(() => Find("UIMessageBoxRoot/dialog_messagebox") != null && Find("UIMessageBoxRoot/dialog_messagebox").activeSelf);
            // With true as the third argument the backdrop closes the box and counts as a decline.
            Find("UIMessageBoxRoot/dialog_messagebox/ModelPanel").SendMessage("OnClick");
            Assert.False(Find("UIMessageBoxRoot/dialog_messagebox").activeSelf);
            Assert.True(declined);
        }

        [Fact]
        public void ADeferredInterfaceLevelIsFetchedAndBuiltOnDemand()
        {
            // A temporary data folder holds only the message box level and a ui.xml listing it, so
            // the loader sees that one bundle.
            string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "interfaces"));
            File.Copy(Path.Combine(Assets.Folder, "interfaces", "uimessageboxroot.unity3d"), Path.Combine(data, "interfaces", "uimessageboxroot.unity3d"));
            File.WriteAllText(Path.Combine(data, "interfaces", "ui.xml"),
                "<uis><ui path=\"interfaces/uimessageboxroot.unity3d\" priority=\"1\"/></uis>");
            // Pointing the data path there makes LoadInterfaces read this folder.
            Application.dataPath = data;
            global::Game.StartCoroutine(InterfaceBundle.LoadInterfaces());
            Engine.Step(0.1f);
            Engine.Step(0.1f);
            // After two steps of 0.1 s the list has been read, but GetBundle still returns null
            // because a listed level is only built on request.
            Assert.Null(InterfaceBundle.GetBundle("UIMessageBoxRoot"));
            UIControllerManager.AddUIController(new MessageBoxService("UISysMessageController"));
            Component loaded = null;
            // Asking for the UIMessageBoxRoot component starts the download and build; the
            // callback receives the loaded component.
            UIComponentLoader.GetInstance().Load(typeof(UIMessageBoxRoot), c => loaded = c);
            Until(() => loaded != null);
            Assert.True(InterfaceBundle.GetBundle("UIMessageBoxRoot").IsDownloaded());
            // The root is registered under the lower-case file name and is the loaded component's
            // own object.
            Assert.Same(UIRootObjectMananger.GetRoot("uimessageboxroot"), loaded.gameObject);
        }

        [Fact]
        public void AnActionMenuHearsWhenOneOfItsPanelsOpensAndWhenAllClose()
        {
            bool shopOpen = false, bagOpen = false;
            System.Collections.Generic.List<bool> heard = new System.Collections.Generic.List<bool>();
            // Each item's predicate says whether its panel is open; the callback hears true when
            // the first panel opens and false when none is open.
            UIComponentLoader.GetInstance().AddActionMenu("main", new System.Collections.Generic.List<UIComponentLoader.ActionItem> {
                new UIComponentLoader.ActionItem(() => shopOpen), new UIComponentLoader.ActionItem(() => bagOpen) }, opened => heard.Add(opened));
            Frames(2);
            shopOpen = true;
            Frames(2);
            bagOpen = true;
            shopOpen = false;
            Frames(2);
            bagOpen = false;
            Frames(2);
            // Switching from shop to bag within one frame keeps a panel open, so only the two
            // edges are heard.
            Assert.Equal(new[] { true, false }, heard);

            UIComponentLoader.GetInstance().RemoveActionMenu("main");
            shopOpen = true;
            Frames(2);
            // After RemoveActionMenu the predicates are no longer polled, so opening the shop adds
            // nothing.
            Assert.Equal(2, heard.Count);
        }
    }
}
