/*
 * Routes game host events, photo messages and friend detail replies to a UIPersonalInfoRoot view
 * held in target. Each forward happens only while BindInfoRoot has bound a view. The photo path
 * runs in stages. A take-photo text message supplies a file path, and LoadPhotoToSelf reads it
 * into the front field and asks the host to start an upload. The PhotoUploadStarted event then
 * posts the kept bytes with the given game info and requests the photo again. Another player's
 * info goes through SetPendingPlayer, which stores the id and requests details; a detail reply is
 * shown only if it matches that id. UnregisterEvents removes each subscription the constructor
 * adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LANRAREL;
using Metadata;
using App;
using App.Avatars;
using Data;

namespace Chat
{
    internal class PersonalInfoController : UIControllerBase
    {
        /// <summary>
        /// Holds the loaded photo request from LoadPhotoToSelf until OnModifyNameResult reads its
        /// bytes, disposes it and sets it back to null.
        /// </summary>
        private WWW front;

        private UIPersonalInfoRoot target;

        /// <summary>
        /// Id of the player whose details are awaited. 0 means none; it is reset to 0 once a
        /// matching reply has been handled.
        /// </summary>
        private long FriendId;

        public PersonalInfoController(string l) : base(l)
        {
            ii.MessageBus.Register(OnGetPhoto);
            FriendManager.AddDetailListener(OnWorldChanged);
            GameHost.GetInstance().LoverNameReceived += OnGetLoverName;
            GameHost.GetInstance().TeamLoverChanged += OnLoverChanged;
            GameHost.GetInstance().LoverChanged += OnLoverChanged;
            GameHost.GetInstance().FormerNamesReceived += OnUpdateFormerNameList;
            GameHost.GetInstance().RenameRequested += OnPayKind;
            GameHost.GetInstance().Renamed += OnNameLoverSuccess;
            GameHost.GetInstance().FormerNameUpdated += OnUpdateFormerName;
            GameHost.GetInstance().FormerNamesAvailable += OnUpdateHumanInfo;
            GameHost.GetInstance().PhotoUploadStarted += OnModifyNameResult;
            // Registered under the "PersonalInfo" key, which is the same key UnregisterEvents
            // passes to RemoveTextHandler.
            MessageDispatcher.AddTextHandler("PersonalInfo", SystemMessageReciever.MSG_TAKEPHOTO, MessageDispatcher.LargeLimit, TakePhoto);
        }

        /// <summary>
        /// 拍照回调，加载获取到的照片
        /// </summary>
        private bool TakePhoto(string[] m)
        {
            // Accepts only an array with exactly one element, taken as the file path. It returns
            // true once loading has started and false for null or any other length.
            if (m != null && m.Length == 1)
            {
                String file = m[0];

                Debug.Log("TakePhoto---->" + file);

                Game.StartCoroutine(LoadPhotoToSelf(file));

                return true;
            }

            return false;
        }

        /// <summary>
        /// 加载本地照片
        /// </summary>
        private IEnumerator LoadPhotoToSelf(string file)
        {
            // The request is kept in the field rather than a local, because its bytes are needed
            // later when the upload event arrives.
            front = new WWW(file);

            yield return front;

            // On a load error, a message box shows the error and no upload is started.
            if (front.error != null)
            {
                Debug.Log("LoadPhotoError:" + front.error);

                MessageBoxService.Show("error:" + front.error);
            }
            else
            {
                if (target != null)
                {
                    // The head image is set before the upload is requested, so the view shows the
                    // new picture at once.
                    target.SetSelfHeadImage(front.texture);
                }

                // This only starts the upload. The form is posted later, when PhotoUploadStarted
                // calls OnModifyNameResult with the game info string.
                GameHost.GetInstance().StartPhotoUpload(LocalPlayer.GetInstance().GetRoleId());
            }
        }

        /// <summary>
        /// Does nothing when no photo is held. Otherwise the bytes are passed into the coroutine
        /// before Dispose and the field is cleared, so one loaded photo is posted at most once.
        /// </summary>
        private void OnModifyNameResult(string m)
        {
            if (front != null)
            {
                Game.StartCoroutine(ModifyNameResult(m, front.bytes));

                front.Dispose();
                front = null;
            }
        }

        private IEnumerator ModifyNameResult(string gameinfo, byte[] data)
        {
            WWWForm form = new WWWForm();
            form.AddField("gameinfo", gameinfo);
            // The image field gets a fresh GUID as its file name and the image/jpg type.
            form.AddBinaryData("image", data, Guid.NewGuid().ToString(), "image/jpg");

            WWW upload = new WWW(Config.Item<PhotoConfig>().uploadUrl, form);

            yield return upload;

            if (upload.error != null)
            {
                MessageBoxService.Show("UploadPhoto:" + upload.error);
            }
            else
            {
                // After a successful post, the photo is requested twice with different flag
                // arguments. The replies come back through OnGetPhoto.
                ii.MessageBus.RequestPhoto(Game.Instance.CurServerId, LocalPlayer.GetInstance().GetRoleId(), false);
                ii.MessageBus.RequestPhoto(Game.Instance.CurServerId, LocalPlayer.GetInstance().GetRoleId(), true, true);
            }
        }

        private void OnLoverChanged(long m, bool o)
        {
            if (target != null)
            {
                target.OnLoverChanged();
            }
        }

        private void OnGetPhoto(int m, long o, Texture2D s, bool t)
        {
            // Replies from any server other than the current one are dropped. The role id, flag
            // and texture are passed to the view in a different order than received.
            if (m == Game.Instance.CurServerId)
            {
                if (target != null)
                {
                    target.OnGetPhoto(o, t, s);
                }
            }
        }

        private void OnGetLoverName()
        {
            if (target != null)
            {
                target.OnGetLoverName();
            }
        }

        private void OnUpdateFormerNameList()
        {
            if (target != null)
            {
                target.OnUpdateFormerNameList();
            }
        }

        private void OnPayKind()
        {
            // The modify-name dialog opens only when CheckItemCountForPurchase returns false for
            // one of the configured item.
            if (!FastBuyController.CheckItemCountForPurchase(Config.Item<PersonalInfoString>().modifyNameCardItemId, 1))
            {
                if (target != null)
                {
                    target.OnOpenModifyNameDlg();
                }
            }
        }

        private void OnNameLoverSuccess(string result)
        {
            if (target != null)
            {
                target.OnModifyNameNotify(result);
            }
        }

        private void OnUpdateFormerName()
        {
            if (target != null)
            {
                target.OnOpenFormerNameDlg();
            }
        }

        private void OnUpdateHumanInfo(bool result)
        {
            if (target != null)
            {
                target.OnUpdateFormerNameButton(result);
            }
        }

        /// <summary>
        /// Detail replies are ignored while in a PlayRoom world. If the local player is acting, a
        /// popup is shown and the details are shown from its cancel callback after the action is
        /// stopped. Otherwise they are shown at once.
        /// </summary>
        private void OnWorldChanged(FriendDetail state)
        {
            if (GameWorld.GetWorldHost().GetWorldType() != WorldType.PlayRoom)
            {
                if (LocalPlayer.GetInstance().IsActing())
                {
                    Popup windowData =
                        MessageBoxService.Show(Config.Item<ItemBagConfig>().stop_action_first, Popup.PopupStyle.Info);
                    windowData.onCancel = delegate(CallbackUserdata userdata) { LocalPlayer.GetInstance().StopAction(true, true); WorldChanged(state); };
                }
                else
                {
                    WorldChanged(state);
                }
            }
        }

        /// <summary>
        /// Loads the view first and checks the id inside the load callback. Example: after
        /// SetPendingPlayer(42), a reply for 42 is shown and FriendId becomes 0. A second reply for
        /// 42 is then ignored, and a reply for another id leaves FriendId at 42.
        /// </summary>
        private void WorldChanged(FriendDetail state)
        {
            UIComponentLoader.GetInstance().Load(typeof(UIPersonalInfoRoot), delegate(Component obj)
            {
                if (FriendId != 0 && state.RoleId == FriendId)
                {
                    // The world type is checked again at callback time, as well as before the
                    // load.
                    if (target != null && GameWorld.GetWorldHost().GetWorldType() != WorldType.PlayRoom)
                    {
                        target.Show(state);
                    }

                    FriendId = 0;
                }
            });
        }

        private void ButtonLoverClick(Component obj)
        {
            if (target != null)
            {
                target.ClickButtonLover();
            }
        }

        /// <summary>
        /// Added to the waiting room's OverlayChecks by BindInfoRoot. It reports whether the
        /// other-player panel is visible.
        /// </summary>
        private bool CheckOtherInfo()
        {
            return (target != null && target.OtherInfoVisible);
        }

        public void RegisterPersonalInfoView()
        {
            // Each load runs ButtonLoverClick, so the bound view's lover button action fires after
            // the view is loaded.
            UIComponentLoader.GetInstance().Load(typeof(UIPersonalInfoRoot), ButtonLoverClick);
        }

        public override IEnumerator LoadView()
        {
            // Returns no coroutine. The view is loaded through UIComponentLoader with callbacks
            // elsewhere in this class.
            return null;
        }

        public void BindInfoRoot(UIPersonalInfoRoot l)
        {
            target = l;

            // 若为空，设置组件不可用
            if (target == null)
            {
                // hasView follows whether a view is bound, so null marks the component as
                // unusable.
                hasView = false;
            }
            else
            {
                hasView = true;
            }

            WaitingRoomController waitingRoom = UIControllerManager.GetUIController<WaitingRoomController>("UIWaitingRoomController");
            // Contains is checked first, so binding again adds no second entry as long as
            // ActionItem values for the same method compare equal.
            if (waitingRoom != null && !waitingRoom.OverlayChecks.Contains(new UIComponentLoader.ActionItem(CheckOtherInfo)))
            {
                waitingRoom.OverlayChecks.Add(new UIComponentLoader.ActionItem(CheckOtherInfo));
            }
        }

        public bool SelfInfoVisible()
        {
            return (target != null && target.SelfInfoVisible);
        }

        public bool OtherInfoVisible()
        {
            return (target != null && target.OtherInfoVisible);
        }

        public void HideInfo()
        {
            // target cannot be null here, because both visibility checks return false without a
            // view.
            if (SelfInfoVisible() || OtherInfoVisible())
            {
                target.Hide();
            }
        }

        public void SetPendingPlayer(long m)
        {
            // The id is stored before the request, so a reply handled by WorldChanged can be
            // matched against it.
            FriendId = m;
            FriendManager.RequestDetail(m);
        }

        public override void UnregisterEvents()
        {
            // Removes exactly the handlers the constructor registered, in the same order.
            ii.MessageBus.Unregister(OnGetPhoto);
            FriendManager.RemoveDetailListener(OnWorldChanged);
            GameHost.GetInstance().LoverNameReceived -= OnGetLoverName;
            GameHost.GetInstance().TeamLoverChanged -= OnLoverChanged;
            GameHost.GetInstance().LoverChanged -= OnLoverChanged;
            GameHost.GetInstance().FormerNamesReceived -= OnUpdateFormerNameList;
            GameHost.GetInstance().RenameRequested -= OnPayKind;
            GameHost.GetInstance().Renamed -= OnNameLoverSuccess;
            GameHost.GetInstance().FormerNameUpdated -= OnUpdateFormerName;
            GameHost.GetInstance().FormerNamesAvailable -= OnUpdateHumanInfo;
            GameHost.GetInstance().PhotoUploadStarted -= OnModifyNameResult;
            MessageDispatcher.RemoveTextHandler("PersonalInfo", SystemMessageReciever.MSG_TAKEPHOTO);
        }
    }
}
