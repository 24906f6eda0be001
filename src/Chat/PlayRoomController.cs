/*
 * Connects ChatEventHub events and a UIPlayRoomRoot view for the dance room HUD, and keeps two
 * maps from stand to transform. Incoming chat messages, refresh events and voice status events are
 * forwarded only while SetRoot has bound a view. The Show, Refresh and Update methods forward to
 * the view behind different gates: some check target, some the chart session, one the stage
 * session, and others none. RegisterSlot and RegisterSeat fill the maps, and GetSlotTransforms and
 * GetSeatTransforms hand them out. Unload destroys the HUD object and removes the controller from
 * the manager.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Metadata;
using App;
using App.Avatars;
using App.Transforms;
using Data;

namespace Chat
{
    /// <summary>
    /// Controller for the HUD inside a dance room. Most Show methods do nothing while ChartSession.GetInstance().IsLocal() is
    /// true, and many calls assume SetRoot has already supplied a view.
    /// </summary>
    public class PlayRoomController : UIControllerBase
    {
        private UIPlayRoomRoot target;

        /// <summary>
        /// Filled by RegisterSlot and returned by GetSlotTransforms. otherPosition is the seat map,
        /// filled by RegisterSeat.
        /// </summary>
        private Dictionary<Inventory.DanceRoomPlaces.Stand, Transform> selfPosition = new Dictionary<Inventory.DanceRoomPlaces.Stand, Transform>();
        private Dictionary<Inventory.DanceRoomPlaces.Stand, Transform> otherPosition = new Dictionary<Inventory.DanceRoomPlaces.Stand, Transform>();

        public PlayRoomController(string s) : base(s)
        {
            ChatEventHub.AddListener(OnDownloadLog);
            ChatEventHub.AddListener(OnUpdateDialog);
            ChatEventHub.AddVoiceStatusListener(OnUploadLog);
        }

        private void OnUploadLog()
        {
            if (target != null)
            {
                // The voice status event carries no value, so every event sets the view's voice
                // status to false.
                target.UploadVoiceStatus(false);
            }
        }

        private void OnUpdateDialog()
        {
            if (target != null)
            {
                target.RefreshMessage();
            }
        }

        private void OnDownloadLog(ChatMessage message)
        {
            if (target != null)
            {
                target.AppendMessage(message);
            }
        }

        public override void UnregisterEvents()
        {
            ChatEventHub.RemoveListener(OnDownloadLog);
            ChatEventHub.RemoveListener(OnUpdateDialog);
            ChatEventHub.RemoveVoiceStatusListener(OnUploadLog);
        }

        public override IEnumerator LoadView()
        {
            // The second load starts only after the first coroutine finishes, because each one is
            // yielded in turn. The first passes false and the second uses the default argument.
            yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIdanceRoom", false));
            yield return Game.StartCoroutine(InterfaceBundle.LoadLevel("UIdanceRoom"));
        }

        /// <summary>
        /// The HUD goes with the play room: the controller is released and dropped, so that the next round
        /// makes it again and loads the HUD anew.
        /// </summary>
        public void Unload()
        {
            if (target != null)
            {
                // Object here is UnityEngine.Object, since this file imports UnityEngine and not
                // System.
                Object.Destroy(target.gameObject);
            }
            // Release runs after the HUD object is destroyed, and the controller is then removed
            // from the manager.
            Release();
            UIControllerManager.RemoveUIController(this);
        }

        public void ForceEndRecord()
        {
            if (target != null)
            {
                target.ForceEndRecord();
            }
        }

        public void ShowAll(bool m)
        {
            if (target != null)
            {
                target.ShowAll(m);
            }
        }

        /// <summary>
        /// Touch mode takes priority. With both touch and team mode on, only the four-pieces note
        /// is shown; with neither on, nothing is shown.
        /// </summary>
        public void ShowFourPiecesOrDlgNote(bool m)
        {
            if (target != null)
            {
                if (GameOptions.GetInstance().GetIsTouchMode())
                {
                    target.ShowFourPiecesModeNote(m);
                }
                else if (GameOptions.GetInstance().GetIsTeamMode())
                {
                    target.ShowDlgNote(m);
                }
            }
        }

        public void ShowMusicInfo(bool m)
        {
            // In a local session the call returns without touching target. Otherwise target must
            // already be bound.
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowMusicInfo(m);
            }
        }

        public void ShowChapterInfo(bool m)
        {
            // Gated on the stage session rather than on the chart session.
            if (GameSession.Instance().IsStage())
            {
                target.ShowChapterInfo(m);
            }
        }

        public void ShowStarLogo(bool m)
        {
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowStarLogo(m);
            }
        }

        public void ShowRoundCountDown(bool m)
        {
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowRoundCountDown(m);
            }
        }

        public void ShowVoteWinner(bool m)
        {
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowVoteWinner(m);
            }
        }

        public void ShowScoreWinner(bool m)
        {
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowScoreWinner(m);
            }
        }

        public void ShowVoteCountDown(bool m)
        {
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowVoteCountDown(m);
            }
        }

        public void ShowPlayRoomRank(bool m)
        {
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowPlayRoomRank(m);
            }
        }

        public void ShowChat(bool m)
        {
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowChat(m);
            }
        }

        public void ShowPlayRoomLR(bool m)
        {
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowPlayRoomLR(m);
            }
        }

        public void ShowCombo(bool m)
        {
            if (!Inventory.ChartSession.GetInstance().IsLocal())
            {
                target.ShowCombo(m);
            }
        }

        public void ShowExplosion(bool m)
        {
            // No gate and no null check: the call always reaches target.
            target.ShowExplosion(m);
        }

        public void ShowExplosionResult(bool m)
        {
            target.ShowExplosionResult(m);
        }

        public void ShowLowHp(bool m)
        {
            target.ShowLowHp(m);
        }

        public void ShowPlayRoomJudge(bool m)
        {
            target.ShowPlayRoomJudge(m);
        }

        public bool IsComboShown()
        {
            // Reads the view directly, unlike IsChatDlgShown, which returns false when no view is
            // bound.
            return target.IsComboShow();
        }

        public bool IsPlayRoomRankShown()
        {
            return target.IsPlayRoomRankShow();
        }

        public void UpdateComboNum(int m)
        {
            target.UpdateComboNum(m);
        }

        public void RefreshPlayRoomRank()
        {
            target.UpdatePlayRoomRank();
        }

        public void InitMaxRound()
        {
            target.InitMaxRound();
        }

        public void RefreshCurRound()
        {
            target.UpdateCurRound();
        }

        public void RefreshSelfScore()
        {
            target.UpdateSelfScore();
        }

        public void RefreshExplosion()
        {
            target.UpdateExplosion();
        }

        public void ShowJudgeResult(JudgeType type)
        {
            target.ShowJudgeResult(type);
        }

        public void SetRoot(UIPlayRoomRoot m)
        {
            target = m;

            if (target == null)
            {
                // hasView mirrors whether a view is bound.
                hasView = false;
            }
            else
            {
                hasView = true;
            }
        }

        public void RegisterSlot(Inventory.DanceRoomPlaces.Stand key, Transform m)
        {
            // Remove on a missing key does nothing, so Add never meets a duplicate and a second
            // call for the same stand replaces the first transform.
            selfPosition.Remove(key);
            selfPosition.Add(key, m);
        }

        public void RegisterSeat(Inventory.DanceRoomPlaces.Stand key, Transform m)
        {
            otherPosition.Remove(key);
            otherPosition.Add(key, m);
        }

        public void SetInputText(string m)
        {
            if (target != null)
            {
                target.SetInputText(m);
            }
        }

        public bool IsChatDlgShown()
        {
            if (target != null)
            {
                return target.IsChatDlgShow();
            }
            else
            {
                return false;
            }
        }

        public Dictionary<Inventory.DanceRoomPlaces.Stand, Transform> GetSlotTransforms()
        {
            // Returns the controller's own dictionary, not a copy, so changes made by a caller
            // show up here too.
            return selfPosition;
        }

        public Dictionary<Inventory.DanceRoomPlaces.Stand, Transform> GetSeatTransforms()
        {
            return otherPosition;
        }
    }
}
