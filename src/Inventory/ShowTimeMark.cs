/*
 * A show-time segment on the chart. Besides the base position and length it carries a lane, lines
 * of text and a long flag, and the lane picks a handler that stages the scene, camera and HUD.
 * Repeated calls to the hidden GetLength move the mark through Waiting, Running, Ending and
 * Finished. Along the way it calls the handler's Begin at the start, Finish (coroutine handlers
 * only) and End 384 ticks before the end, then advances the owning group. Lane, lines and flag are
 * serialized after the base fields, and because several base getters are hidden, callers that need
 * the chart position cast to ChartMark.
 */
using System;
using System.Collections;
using System.IO;
using App;
using App.Avatars;
using Chat;
using Data;

namespace Inventory
{
    public class ShowTimeMark : ChartMark
    {
        public enum ShowTimeState
        {
            Waiting,
            Running,
            Finished,
            Ending
        }

        private Lane lane;

        /// <summary>
        /// SetLane creates this handler; it is null for lanes that have no handler, which GetLength
        /// tolerates. It is disposed along with the mark.
        /// </summary>
        private ShowTimeHandler handler;

        private ShowTimeState state;

        private bool isLong;

        /// <summary>
        /// When set, GetLength doesn't force the camera off near the end.
        /// </summary>
        private bool cameraOverridden;

        private bool skipAllowed;

        private bool autoStart;

        private string[] lines;

        public ShowTimeMark()
        {
            // Lines start empty, so SaveExtra can write a zero count. SetLane builds a handler
            // only when the lane changes, so if Center is the enum's default value the handler
            // stays null until another lane is set.
            this.lines = new string[0];
            this.SetLane(Lane.Center);
        }

        protected override void LoadExtra(BinaryReader reader, int version)
        {
            // Reads in SaveExtra's order: lane, line count, each line, then the long flag. Setting
            // the lane may build a new handler.
            this.SetLane((Lane)reader.ReadInt32());
            int num = reader.ReadInt32();
            this.lines = ExtendedArray.Resize<string>(this.lines, num);
            for (int i = 0; i < num; i++)
            {
                this.lines[i] = reader.ReadString();
            }
            this.SetLong(reader.ReadBoolean());
        }

        protected override void SaveExtra(BinaryWriter writer)
        {
            // GetGroup here is the hiding member and yields the lane. The IsLong below returns the
            // stored flag, not a length test.
            writer.Write((int)this.GetGroup());
            writer.Write(this.lines.Length);
            for (int i = 0; i < this.lines.Length; i++)
            {
                writer.Write(this.lines[i]);
            }
            writer.Write(this.IsLong());
        }

        public override void Dispose()
        {
            bool flag = this.handler != null;
            if (flag)
            {
                this.handler.Dispose();
            }
        }

        public new void GetLength()
        {
            GameClock clock = GameClock.GetInstance();
            int num = clock.DeltaTime;
            // Calls after Finished match no case and do nothing.
            switch (this.state)
            {
                case ShowTimeMark.ShowTimeState.Waiting:
                    // Example: a mark at position 1000 with length 2000 (end 3000) begins at clock
                    // 1000.
                    if (num >= base.GetPosition())
                    {
                        if (this.handler != null)
                        {
                            this.handler.Begin();
                        }
                        this.SetState(ShowTimeMark.ShowTimeState.Running);
                    }
                    break;
                case ShowTimeMark.ShowTimeState.Running:
                    {
                        CoroutineShowTimeHandler coroutineHandler = this.handler as CoroutineShowTimeHandler;
                        bool flag = coroutineHandler != null;
                        if (flag)
                        {
                            // The test is strictly after end − 384, which is 2616 in the example.
                            // End follows on the next call, since the Ending test already holds by
                            // then.
                            bool flag2 = num > base.GetEndPosition() - 384;
                            if (flag2)
                            {
                                coroutineHandler.Finish();
                                this.SetState(ShowTimeMark.ShowTimeState.Ending);
                                // Forces the show-time camera off when the coroutine never started
                                // it, the camera wasn't overridden and IsObserving() is false.
                                bool flag3 = !coroutineHandler.IsCameraStarted() && !this.IsCameraOverridden() && !AutoPlayRules.GetCurrent().IsObserving();
                                if (flag3)
                                {
                                    Logger.Info("IsShowTimePlayerMoved = false, showtime camera force stop", new object[0]);
                                    UnityEngine.Camera.main.SendMessage("_OnCameraShowTimeStop");
                                }
                            }
                        }
                        else
                        {
                            // Other handlers, or none, move to Ending on the first call after
                            // Begin and then wait there until end − 384.
                            this.SetState(ShowTimeMark.ShowTimeState.Ending);
                        }
                        break;
                    }
                case ShowTimeMark.ShowTimeState.Ending:
                    // The base calls use ChartMark's position plus length, not the hidden state
                    // getter.
                    if (num >= base.GetEndPosition() - 384)
                    {
                        if (this.handler != null)
                        {
                            this.handler.End();
                        }
                        this.SetState(ShowTimeMark.ShowTimeState.Finished);
                        // The owning group must be a TrackGroup, or the as cast gives null and
                        // Advance throws.
                        TrackGroup group = base.GetGroup() as TrackGroup;
                        group.Advance();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the lines and the long flag change; lane and handler are untouched.
        /// </summary>
        public void ApplyChartData(ChartConfig.ChartPayload payload)
        {
            this.lines = payload.GetLines();
            this.SetLong(payload.isLong);
        }

        public new Lane GetGroup()
        {
            return this.lane;
        }

        private void SetLane(Lane value)
        {
            // The handler is replaced only on a real change. Create returns null for lanes other
            // than Center, Right and Extra.
            if (this.lane != value)
            {
                this.lane = value;
                this.handler = ShowTimeHandler.Create(this.lane, this);
            }
        }

        public new string[] GetPosition()
        {
            return this.lines;
        }

        public new ShowTimeState GetEndPosition()
        {
            return this.state;
        }

        private void SetState(ShowTimeMark.ShowTimeState value)
        {
            this.state = value;
        }

        public new bool IsLong()
        {
            return this.isLong;
        }

        private void SetLong(bool value)
        {
            this.isLong = value;
        }

        public bool IsCameraOverridden()
        {
            return this.cameraOverridden;
        }

        public void SetCameraOverridden(bool value)
        {
            this.cameraOverridden = value;
        }

        public bool IsSkipAllowed()
        {
            return this.skipAllowed;
        }

        public void SetSkipAllowed(bool value)
        {
            this.skipAllowed = value;
        }

        public bool IsAutoStart()
        {
            return this.autoStart;
        }

        public void SetAutoStart(bool value)
        {
            this.autoStart = value;
        }

        private abstract class ShowTimeHandler : IDisposable
        {
            /// <summary>
            /// Opened when the camera starts. Dispose closes it and sets it to null, so a second
            /// Dispose does nothing.
            /// </summary>
            protected GfxFeatureScope scopeHandle;

            private ShowTimeMark owner;

            public abstract void Begin();

            public abstract void End();

            protected ShowTimeHandler()
            {
            }

            public static ShowTimeHandler Create(Lane type, ShowTimeMark tag)
            {
                ShowTimeHandler handler = null;
                // Center maps to an idle stage swap, Right to camera show time, and Extra to
                // coroutine-timed camera show time.
                switch (type)
                {
                    case Lane.Center:
                        {
                            handler = new IdleShowTimeHandler();
                            break;
                        }
                    case Lane.Right:
                        {
                            handler = new CameraShowTimeHandler();
                            break;
                        }
                    case Lane.Extra:
                        {
                            handler = new CoroutineShowTimeHandler();
                            break;
                        }
                }
                bool flag = handler != null;
                if (flag)
                {
                    handler.SetOwner(tag);
                }
                return handler;
            }

            public virtual void Dispose()
            {
                bool flag = this.scopeHandle != null;
                if (flag)
                {
                    this.scopeHandle.Dispose();
                    this.scopeHandle = null;
                }
            }

            protected void SetStage(PlayRoomWorld.SceneSlot type)
            {
                // Without a current world, the stage change is skipped.
                PlayRoomWorld world = PlayRoomWorld.Current();
                bool flag = world != null;
                if (flag)
                {
                    world.SetActiveScene(type);
                }
            }

            public ShowTimeMark GetOwner()
            {
                return this.owner;
            }

            private void SetOwner(ShowTimeMark value)
            {
                this.owner = value;
            }
        }

        private class IdleShowTimeHandler : ShowTimeHandler
        {
            public IdleShowTimeHandler()
            {
            }

            public override void Begin()
            {
                // Switches to the Aeration stage for the span; End switches back to Dance.
                this.SetStage(PlayRoomWorld.SceneSlot.Aeration);
            }

            public override void End()
            {
                this.SetStage(PlayRoomWorld.SceneSlot.Dance);
            }
        }

        private class CameraShowTimeHandler : ShowTimeHandler
        {
            public CameraShowTimeHandler()
            {
            }

            public override void Begin()
            {
                AutoPlayRules rules = AutoPlayRules.GetCurrent();
                // BeginShowTime is recorded even when observing. Only when not observing are the
                // scope and camera taken, and End closes the scope through base.Dispose.
                rules.BeginShowTime();
                bool flag = !rules.IsObserving();
                if (flag)
                {
                    // Asserts that no scope is still open from an earlier Begin.
                    Logger.Assert(null == base.scopeHandle);
                    this.scopeHandle = GfxFeatureScope.Open(Sync.Free);
                    UnityEngine.Camera.main.SendMessage("_OnCameraShowTimeStart", this.GetOwner());
                }
                GameOptions options = GameOptions.GetInstance();
                bool flag2 = options.GetIsBubbleMode();
                if (flag2)
                {
                    bool flag4 = !rules.IsObserving();
                    if (flag4)
                    {
                        foreach (ShowTimeMark tag in StarDanceProcessor.GetInstance().NoteMarks())
                        {
                            bool different = (tag as ChartMark).GetPosition() != (this.GetOwner() as ChartMark).GetPosition();
                            if (!different)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // In team mode outside bubble mode, the left/right display and combo give way
                    // to the rank panel. End swaps them back only when the session result isn't
                    // Ok.
                    bool flag5 = options.GetIsTeamMode();
                    if (flag5)
                    {
                        PlayRoomController controller = UIControllerProvider.GetPlayRoomController();
                        controller.ShowPlayRoomLR(false);
                        controller.ShowCombo(false);
                        controller.RefreshPlayRoomRank();
                        controller.ShowPlayRoomRank(true);
                    }
                }
                bool flag6 = options.GetIsQuestionMode();
                if (flag6)
                {
                    bool flag7 = !rules.IsObserving();
                    if (flag7)
                    {
                        StarDanceProcessor processor = StarDanceProcessor.GetInstance();
                        // The answer dialog opens only for a note index that is neither 0 nor the
                        // section count and is past the last index answered. Storing that index as
                        // the player index keeps a repeated Begin at the same index from opening
                        // the dialog again. Example: current 3 with player 2 opens it and sets
                        // player to 3.
                        bool flag8 = processor != null && processor.CurrentNoteIndex() != 0 && processor.CurrentNoteIndex() != processor.GetNoteSections().Length && processor.CurrentNoteIndex() > processor.PlayerIndex();
                        if (flag8)
                        {
                            UIPlayRoomAnswer instance = UIPlayRoomAnswer.Instance;
                            bool flag9 = instance != null;
                            if (flag9)
                            {
                                processor.SetPlayerIndex(processor.CurrentNoteIndex());
                                instance.DoModal();
                            }
                        }
                    }
                }
                // The Rest stage is set last, after the camera and HUD changes.
                this.SetStage(PlayRoomWorld.SceneSlot.Rest);
            }

            public override void End()
            {
                AutoPlayRules rules = AutoPlayRules.GetCurrent();
                rules.EndShowTime();
                // Closes the graphics scope opened in Begin, if any.
                base.Dispose();
                this.SetStage(PlayRoomWorld.SceneSlot.Dance);
                GameOptions options = GameOptions.GetInstance();
                bool flag = options.GetIsTeamMode();
                if (flag)
                {
                    bool flag2 = GameSession.Instance().GetResult() != Response.Ok;
                    if (flag2)
                    {
                        PlayRoomController controller = UIControllerProvider.GetPlayRoomController();
                        controller.ShowPlayRoomRank(false);
                        controller.ShowPlayRoomLR(true);
                    }
                    return;
                }
            }
        }

        private class CoroutineShowTimeHandler : ShowTimeHandler
        {
            /// <summary>
            /// Set only when StartCamera opens the scope; ShowTimeMark reads it to decide whether
            /// to force the camera off.
            /// </summary>
            private bool cameraStarted;

            public CoroutineShowTimeHandler()
            {
            }

            public override void Begin()
            {
                // Reset on each Begin; only StartCamera sets it.
                cameraStarted = false;
                AutoPlayRules rules = AutoPlayRules.GetCurrent();
                bool flag = ChartSession.GetInstance().IsLocal();
                if (flag)
                {
                    rules.AllowShowTimeCamera(true);
                    this.StartCamera();
                }
                else
                {
                    // In a non-local session, a coroutine with a timeout of 5f waits for the
                    // processor's section index to catch up, then starts the camera only if
                    // allowed.
                    Game.StartCoroutineTimeout(this.WaitForNoteIndex(), 5f);
                }
                this.SetStage(PlayRoomWorld.SceneSlot.ShowTime);
                bool flag5 = null != MBPlayRoomAudioClips.Instance;
                if (flag5)
                {
                    NGUITools.PlaySound(MBPlayRoomAudioClips.Instance.ShowTime);
                }

                GameOptions options = GameOptions.GetInstance();
                bool flag2 = options.GetIsBubbleMode();
                if (flag2)
                {
                    bool flag3 = !rules.IsObserving();
                    if (flag3)
                    {
                        foreach (ShowTimeMark tag in StarDanceProcessor.GetInstance().NoteMarks())
                        {
                            bool different = (tag as ChartMark).GetPosition() != (base.GetOwner() as ChartMark).GetPosition();
                            if (!different)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    bool flag4 = options.GetIsTeamMode();
                    if (flag4)
                    {
                        PlayRoomController controller = UIControllerProvider.GetPlayRoomController();
                        // Unlike the camera handler, team mode here also calls
                        // ShowFourPiecesOrDlgNote(false).
                        controller.ShowFourPiecesOrDlgNote(false);
                        controller.ShowPlayRoomLR(false);
                        controller.ShowCombo(false);
                        controller.RefreshPlayRoomRank();
                        controller.ShowPlayRoomRank(true);
                    }
                }
            }

            private void StartCamera()
            {
                AutoPlayRules rules = AutoPlayRules.GetCurrent();
                // Show time begins in the rules and the dance data even when observing; only the
                // scope and the camera message depend on not observing.
                rules.BeginShowTime();
                DanceDataManager.Instance().BeginShowTime();
                bool flag = !rules.IsObserving();
                if (flag)
                {
                    Logger.Assert(null == this.scopeHandle);
                    this.scopeHandle = GfxFeatureScope.Open(Sync.Free);
                    this.cameraStarted = true;
                    UnityEngine.Camera.main.SendMessage("_OnCameraShowTimeStart", base.GetOwner());
                }
            }

            private IEnumerator WaitForNoteIndex()
            {
                StarDanceProcessor processor = StarDanceProcessor.GetInstance();
                // Polls once per frame until GetSectionIndex() matches the current note index.
                while (((AutoPlayRules)processor).GetSectionIndex() != processor.CurrentNoteIndex())
                {
                    yield return null;
                }
                // If the index never matches, this is never reached: the camera doesn't start and
                // cameraStarted stays false.
                bool flag = ((AutoPlayRules)processor).IsShowTimeCameraAllowed();
                if (flag)
                {
                    this.StartCamera();
                }
                yield break;
            }

            public override void End()
            {
                AutoPlayRules rules = AutoPlayRules.GetCurrent();
                rules.EndShowTime();
                // Closes the scope opened by StartCamera, if it ran.
                base.Dispose();
                this.SetStage(PlayRoomWorld.SceneSlot.Dance);
                GameOptions options = GameOptions.GetInstance();
                bool flag = options.GetIsTeamMode();
                if (flag)
                {
                    bool flag2 = GameSession.Instance().GetResult() != Response.Ok;
                    if (flag2)
                    {
                        PlayRoomController controller = UIControllerProvider.GetPlayRoomController();
                        controller.ShowPlayRoomRank(false);
                        controller.ShowPlayRoomLR(true);
                    }
                    return;
                }
            }

            public void Finish()
            {
                AutoPlayRules rules = AutoPlayRules.GetCurrent();
                // Stops dance data only when IsShowTimeCameraAllowed() is true.
                bool flag = rules.IsShowTimeCameraAllowed();
                if (flag)
                {
                    DanceDataManager.Instance().EndShowTime();
                }
                // Restores the Dance stage ahead of End, which sets it again.
                this.SetStage(PlayRoomWorld.SceneSlot.Dance);
            }

            public override void Dispose()
            {
                base.Dispose();
            }

            public bool IsCameraStarted()
            {
                return this.cameraStarted;
            }
        }
    }
}
