/*
 * Drives player avatars on the client: a lazily built singleton links body animations to face
 * animations and per-gender effects, a remote-player class replays movement from state it is
 * given, and a local-player class turns mouse, key and joystick input into motion and network
 * messages. Both player classes share the base field moveMode, a byte whose low four bits hold a
 * movement state and whose high bits hold flags. Every write therefore masks with 240, 241 or 243,
 * so the state changes and the flags stay. In UpdateLocal the local player first sets the stop
 * state, then lets a click or the joystick replace it, and only after that sends a move or stop
 * message at a throttled rate. Money, level, VIP and selection data of the local player are plain
 * fields, filled through setters and two server command handlers registered in its constructor.
 */
using UnityEngine;

using System.Collections.Generic;

using System;

namespace App.Avatars {
    /// <summary>
    /// Indexes the AnimationGFXMappingTemplate metadata once so that a body animation name leads to
    /// its face animation, its effect names for each gender, its effect path and how long the
    /// effect lasts.
    /// </summary>
    internal class AnimationGfxMapper {
        /// <summary>
        /// Built on the first GetInstance call and kept for the rest of the process.
        /// </summary>
        private static AnimationGfxMapper instance;

        /// <summary>
        /// Keyed by body_anim_name. The indexer assignment in the constructor lets a later template
        /// with the same body name replace an earlier one, so no duplicate-key exception is thrown.
        /// </summary>
        private Dictionary<string, Metadata.AnimationGFXMappingTemplate> bodyTemplates = new Dictionary<string, Metadata.AnimationGFXMappingTemplate>();

        /// <summary>
        /// Holds only templates whose body_anim_name is empty, keyed by face_anim_name; a later
        /// template with the same face name replaces the earlier one.
        /// </summary>
        private Dictionary<string, Metadata.AnimationGFXMappingTemplate> faceTemplates = new Dictionary<string, Metadata.AnimationGFXMappingTemplate>();

        /// <summary>
        /// Reads every template from Metadata.Template when it runs, so the templates must already
        /// be loaded at the first GetInstance call, and templates added later are never seen by the
        /// singleton.
        /// </summary>
        private AnimationGfxMapper() {
            foreach (Metadata.AnimationGFXMappingTemplate item in Metadata.Template.Items<Metadata.AnimationGFXMappingTemplate>()) {
                if (ExtendedString.IsNullOrEmpty(item.body_anim_name)) {
                    faceTemplates[item.face_anim_name] = item;
                } else {
                    this.bodyTemplates[item.body_anim_name] = item;
                }
            }
        }

        /// <summary>
        /// A coroutine: nothing runs until it is started with StartCoroutine or stepped with
        /// MoveNext. It plays the face animation and the gender's effect only when the body
        /// animation has a template with a face name. It waits gfx_time seconds only if an effect
        /// name exists; otherwise it ends in the same step.
        /// </summary>
        public System.Collections.IEnumerator PlayGfxRoutine(Player player, string bodyAnim) {
            Metadata.AnimationGFXMappingTemplate template = null;
            if (this.bodyTemplates.TryGetValue(bodyAnim, out template) && !string.IsNullOrEmpty(template.face_anim_name)) {
                player.PlayFace(template.face_anim_name);
                // A gender value of 0 selects gfx_name_male and any other value selects
                // gfx_name_female, the same choice CanPlayGfx and ApplyGfx make.
                string gfxName = ((int)player.GetGender() == 0) ? template.gfx_name_male : template.gfx_name_female;
                if (!string.IsNullOrEmpty(gfxName)) {
                    player.ShowGfx(gfxName);
                    yield return new WaitForSeconds(template.gfx_time);
                }
            }
        }

        /// <summary>
        /// Answers whether the animation can start now. It is true when the code gets no template,
        /// when the gender's effect name is empty, or when Player.IsGfxReady reports that effect as
        /// ready. Unlike PlayGfxRoutine it does not look at face_anim_name.
        /// </summary>
        public bool CanPlayGfx(Player player, string bodyAnim) {
            // The code reads a null result as "no template for this animation".
            Metadata.AnimationGFXMappingTemplate template = ExtendedIDictionary.Get<string, Metadata.AnimationGFXMappingTemplate>(this.bodyTemplates, bodyAnim);
            if (template == null) {
                return true;
            } else {
                string gfxName = ((int)player.GetGender() == 0) ? template.gfx_name_male : template.gfx_name_female;
                return ExtendedString.IsNullOrEmpty(gfxName) || Player.IsGfxReady(gfxName);
            }
        }

        /// <summary>
        /// Asks Player.DownloadGfx for the same gender-chosen name that CanPlayGfx checks with
        /// Player.IsGfxReady, using the template's gfx_path. An animation without a template does
        /// nothing.
        /// </summary>
        public void ApplyGfx(Player player, string bodyAnim) {
            Metadata.AnimationGFXMappingTemplate template = ExtendedIDictionary.Get<string, Metadata.AnimationGFXMappingTemplate>(this.bodyTemplates, bodyAnim);
            if (template == null) {
                return;
            } else {
                string gfxName = ((int)player.GetGender() == 0) ? template.gfx_name_male : template.gfx_name_female;
                Player.DownloadGfx(gfxName, template.gfx_path);
            }
        }

        public void Noop(string pBody, string pFace) {
        }

        /// <summary>
        /// Returns true for every pair; neither argument is read.
        /// </summary>
        public bool Accept(string pBody, string pFace) {
            return true;
        }

        /// <summary>
        /// Lazy creation with a plain null check: the first caller pays for the constructor's pass
        /// over all templates.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public static AnimationGfxMapper GetInstance() {
            if (AnimationGfxMapper.instance == null) {
                AnimationGfxMapper.instance = new AnimationGfxMapper();
            }
            return instance;
        }
    }

    /// <summary>
    /// A player driven from outside. Its moveMode, destination, target rotation and last click time
    /// are set on it, and UpdateMotion turns them into movement and animation each frame.
    /// </summary>
    internal class ElsePlayer : Player {
        /// <summary>
        /// MoveTowardsDestination compares against the same 0.35 seconds, written there as a
        /// literal.
        /// </summary>
        public const float StopDelay = 0.35f;

        /// <summary>
        /// Length of the vector from the current position to the destination. UpdateDirection
        /// recomputes it except in state 3 or when the destination is GameConstants.NoPosition, and
        /// then the previous value stays.
        /// </summary>
        private float moveDistance;

        private Quaternion facingRotation = Quaternion.identity;

        /// <summary>
        /// Unit vector toward the destination, kept together with moveDistance by UpdateDirection.
        /// </summary>
        private Vector3 moveDirection = Vector3.forward;

        /// <summary>
        /// Maps a room name from Game.Instance to a row of roomComponents: the wait room to row 0
        /// and the play room to row 1.
        /// </summary>
        private static Dictionary<string, int> roomIndices;

        /// <summary>
        /// Rows of component type names that SpawnComponents adds to the avatar. The wait room gets
        /// one listener component and the play room gets none.
        /// </summary>
        private static string[][] roomComponents;

        /// <summary>
        /// Read by MoveToStopPosition, which copies it into facingRotation each stop frame, so a
        /// new target turns the avatar on the next stop update.
        /// </summary>
        private Quaternion targetRotation = Quaternion.identity;

        private Quaternion currentRotation = Quaternion.identity;

        private bool isJumping;

        private bool isStopped;

        /// <summary>
        /// Set through SetLastClickTime and compared with Time.time. Once the last click is more
        /// than 0.35 seconds old, a walk toward the destination ends by snapping to it.
        /// </summary>
        private float lastClickTime;

        public ElsePlayer(string pKey, Metadata.Gender pGender) : base(pKey, pGender, Response.Cancel) {
            this.isJumping = false;
            this.isStopped = false;
        }

        /// <summary>
        /// Runs on the first use of ElsePlayer and reads Game.Instance, which must exist by then.
        /// Dictionary.Add throws if waitRoom and playRoom are the same string.
        /// </summary>
        static ElsePlayer() {
            roomIndices = new Dictionary<string, int>();
            roomComponents = new string[][]{new string[]{"MBWaitRoomPlayerListener"}, new string[0]};
            roomIndices.Add(Game.Instance.waitRoom, 0);
            roomIndices.Add(Game.Instance.playRoom, 1);
        }

        /// <summary>
        /// When no action is playing, the avatar faces facingRotation, moves according to the state
        /// in moveMode, and its position is then stored as the reported position. While an action
        /// plays, any movement is wound down and the player is pinned. The action is ticked in both
        /// cases.
        /// </summary>
        protected override void UpdateMotion(float pDeltaTime) {
            if (!this.IsActing()) {
                this.SetRotation(this.GetFacingRotation());
                // The low nibble of moveMode is the movement state (1 destination, 2 direction, 3 stop,
                // 4 snap); the high nibble holds flags such as the jump bit 16. Mask with 15
                // before comparing, or a set jump flag turns state 1 into 17 and it falls through
                // to the default idle branch.
                byte state = (byte)(this.moveMode & 15);
                // The jump flag is refreshed from moveMode before the state switch, so UpdateJump in
                // the moving branches sees this frame's value.
                this.UpdateJumpFlag();
                this.UpdateDirection(state);
                switch (state) {
                    // States 0 and 5 to 15 fall here and only play the idle animation.
                    default:
                        this.PlayIdle();
                        break;
                    case 1:
                        this.MoveTowardsDestination();
                        this.UpdateJump();
                        break;
                    case 2:
                        this.MoveAlongDirection();
                        this.UpdateJump();
                        break;
                    case 3:
                        this.MoveToStopPosition();
                        this.UpdateJump();
                        break;
                    // Snapping skips UpdateJump, unlike the three moving states.
                    case 4:
                        this.SnapToDestination();
                        break;
                }
                // Stored every frame, so the reported position always matches where the avatar was
                // after this frame's movement.
                this.SetReportedPosition(this.GetOriginalPosition());
            } else {
                if (this.action != null && this.action.IsMoving()) {
                    this.MoveToStopPosition();
                }
                // Pinning the destination to the current position makes MoveToStopPosition find a
                // distance under 0.5 on later frames and stay idle.
                base.SetDestination(this.GetOriginalPosition());
                this.SetFacingRotation(this.GetOriginalRotation());
                this.SetTargetRotation(this.GetFacingRotation());
                // 240 clears the state bits and keeps the flags, and 3 then selects the stop
                // state. For example, a moveMode of 17 (jump flag plus state 1) becomes 16 and
                // then 19.
                this.moveMode = (byte)(this.moveMode & 240);
                this.moveMode = (byte)(this.moveMode | 3);
            }
            if (this.action != null) {
                this.action.Tick();
            }
        }

        /// <summary>
        /// Replaces every MonoBehaviour on the avatar with the components listed for the given
        /// room, then tells them which player they belong to.
        /// </summary>
        public void SpawnComponents(string gameType) {
            // Nothing is attached when PlayerMovement.GetTransform() is null.
            if (null == this.GetTransform()) {
                return;
            }
            this.RemoveComponents();
            // roomIndices throws for a game type other than the wait or play room. The play room
            // adds no components.
            string[] components = ElsePlayer.roomComponents[roomIndices[gameType]];
            // Components are added by type name, in the order the roomComponents row lists them.
            for (int i = 0; i < components.Length; i = i + 1) {
                string name = components[i];
                this.GetAvatar().AddComponent(name);
            }
            // DontRequireReceiver keeps Unity from logging an error when no script on the avatar
            // has a SetPlayer method, as happens in the play room, where nothing is added.
            this.GetAvatar().SendMessage("SetPlayer", this, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Destroys every MonoBehaviour on the avatar GameObject, not only the ones SpawnComponents
        /// added.
        /// </summary>
        public void RemoveComponents() {
            // A player without an avatar has nothing attached, as in SpawnComponents.
            if (null == this.GetTransform()) {
                return;
            }
            MonoBehaviour[] cmps = this.GetAvatar().GetComponents<MonoBehaviour>();
            foreach (MonoBehaviour cmp in cmps) {
                // Object.Destroy completes after the current Update loop. When SpawnComponents
                // calls this method, the old components therefore still exist for the rest of the
                // frame, alongside the new ones.
                UnityEngine.Object.Destroy(cmp);
            }
        }

        /// <summary>
        /// Walks toward the destination, using the moveDistance and moveDirection that
        /// UpdateDirection set earlier in the same frame.
        /// </summary>
        private void MoveTowardsDestination() {
            // The walk clip is set to loop so that it keeps playing for as long as the avatar
            // walks.
            if (this.GetMovement().GetWrapMode() != UnityEngine.WrapMode.Loop) {
                this.GetMovement().SetWrapMode(UnityEngine.WrapMode.Loop);
            }
            // A distance rejected by BoundsChecker.IsZero goes straight to idle, so no movement step is
            // built from it.
            if (BoundsChecker.IsZero(this.moveDistance)) {
                this.PlayIdle();
                return;
            }
            // Within 0.5 units the avatar counts as arrived and stays idle without moving the last
            // bit.
            if (this.moveDistance < 0.5f) {
                this.PlayIdle();
                return;
            }
            this.PlayWalk();
            // One frame's step is speed times Time.smoothDeltaTime. For example, a speed of 4 with
            // a smoothed frame time of 0.02 gives 0.08 units per frame.
            float deltaDist = Time.smoothDeltaTime * this.GetWalkingSpeed();
            // A gap over 10000 units, or a last click more than 0.35 seconds old, ends the walk by
            // placing the avatar on the destination at once.
            if (this.moveDistance > 10000f) {
                this.SetPosition(this.GetDestination());
            } else if ((Time.time - this.GetLastClickTime()) > 0.35f) {
                this.SetPosition(this.GetDestination());
            } else {
                this.MoveBy((this.moveDirection * deltaDist), true);
            }
        }

        /// <summary>
        /// Steps along moveDirection by one frame's distance. Unlike MoveToStopPosition, the step
        /// is not clipped to the remaining distance.
        /// </summary>
        private void MoveAlongDirection() {
            if (BoundsChecker.IsZero(this.moveDistance)) {
                return;
            }
            float deltaDist = Time.smoothDeltaTime * this.GetWalkingSpeed();
            this.MoveBy((this.moveDirection * deltaDist), true);
        }

        private void UpdateJump() {
            if (!this.jumpInProgress) {
                return;
            }
        }

        /// <summary>
        /// Recomputes the heading toward the destination. For example, a destination of (3,0,4)
        /// from the origin gives a distance of 5 and a direction of (0.6,0,0.8).
        /// </summary>
        private void UpdateDirection(byte state) {
            // In the stop state the previous heading is kept; MoveToStopPosition measures its own
            // distance each frame.
            if (state == 3) {
                return;
            }
            // GameConstants.NoPosition marks "no destination"; using it would aim the avatar at that
            // value.
            if (this.GetDestination() == GameConstants.NoPosition) {
                return;
            }
            this.moveDirection = this.GetDestination() - this.GetOriginalPosition();
            this.moveDistance = this.moveDirection.magnitude;
            this.moveDirection.Normalize();
        }

        /// <summary>
        /// Turns the avatar to targetRotation and walks it the rest of the way to the destination.
        /// Each step is clipped so it never passes the destination. For example, 2 units left with
        /// a 0.08 step moves 0.08, and 0.05 left moves 0.05.
        /// </summary>
        private void MoveToStopPosition() {
            if (this.GetMovement().GetWrapMode() != UnityEngine.WrapMode.Loop) {
                this.GetMovement().SetWrapMode(UnityEngine.WrapMode.Loop);
            }
            // Idle is the default for this frame; PlayWalk below replaces it only when there is
            // still distance to cover.
            this.PlayIdle();
            this.SetFacingRotation(this.GetTargetRotation());
            if (this.GetDestination() == GameConstants.NoPosition) {
                return;
            }
            Vector3 distV = this.GetDestination() - this.GetOriginalPosition();
            float dist = distV.magnitude;
            // Closer than 0.5, the destination is moved onto the current position, so later stop
            // frames return here and stay idle.
            if (dist < 0.5f) {
                base.SetDestination(this.GetOriginalPosition());
                return;
            }
            this.PlayWalk();
            float deltaDist = Time.smoothDeltaTime * this.GetWalkingSpeed();
            if (dist > deltaDist) {
                dist = deltaDist;
            }
            this.MoveBy(distV.normalized * dist, true);
        }

        /// <summary>
        /// Places the avatar on the destination without any walk animation.
        /// </summary>
        private void SnapToDestination() {
            this.PlayIdle();
            this.SetPosition(this.GetDestination());
        }

        private void UpdateJumpFlag() {
            // Bit 16 of moveMode is the jump flag; the local player sets it in TryJump.
            this.jumpInProgress = !((0 == (this.moveMode & 16)));
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Quaternion GetTargetRotation() {
            return this.targetRotation;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetTargetRotation(Quaternion pNetOrignRotation) {
            this.targetRotation = pNetOrignRotation;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Quaternion GetFacingRotation() {
            return this.facingRotation;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetFacingRotation(Quaternion value1) {
            this.facingRotation = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Quaternion GetCurrentRotation() {
            return this.currentRotation;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetCurrentRotation(Quaternion value1) {
            this.currentRotation = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool GetIsJumping() {
            return this.isJumping;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetIsJumping(bool pIsShow) {
            this.isJumping = pIsShow;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool GetIsStopped() {
            return this.isStopped;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetIsStopped(bool value1) {
            this.isStopped = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public float GetLastClickTime() {
            return this.lastClickTime;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLastClickTime(float value1) {
            this.lastClickTime = value1;
        }
    }

    /// <summary>
    /// The player controlled on this device. It reads mouse, key and joystick input, moves through
    /// a FreeMovementMotor added to the avatar, reports its movement to the server, and holds the
    /// role's money, level, VIP and selection data.
    /// </summary>
    internal class LocalPlayer : Player {
        private bool isUiNavigating;

        /// <summary>
        /// While true, UpdateInputMove does not steer toward the touch destination. It changes only
        /// through SetIsClickMoving.
        /// </summary>
        protected bool isClickMoving;

        /// <summary>
        /// Set when a click picks a ground point and cleared when keys are pressed, when the point
        /// is reached, or while an action plays. Every write also shows or hides the click marker.
        /// </summary>
        private bool isTouchMoving;

        /// <summary>
        /// Size of the upward impulse that TryJump gives the rigidbody.
        /// </summary>
        private float jumpForce;

        /// <summary>
        /// Holds the pDeltaTime value at the last sync. UpdateLocal syncs again only once that
        /// argument has grown by at least 0.3 from it.
        /// </summary>
        private float lastSyncCheckTime = 0f;

        /// <summary>
        /// Time.time of the last left-button press; DetectClick counts a release within 0.3 seconds
        /// of it as a click.
        /// </summary>
        private float mouseDownTime = 0f;

        /// <summary>
        /// Counter behind NextMoveStamp. As a ushort it wraps from 65535 to 0 in an unchecked
        /// context.
        /// </summary>
        protected ushort moveStamp = 0;

        private int moneyR;

        private int moneyBinding;

        private int moneyGameCoin;

        private long lastSyncTime;

        private long serverTime;

        private long lastPingTime;

        private bool isLoaded;

        /// <summary>
        /// Bit mask for the layer named "Player". DetectClick raycasts only against it to tell
        /// whether a click landed on another player.
        /// </summary>
        private int playerLayerMask;

        /// <summary>
        /// Filled by DetectClick on the frame of a click and read right after by TryClickMove, so
        /// it is only meaningful after DetectClick has returned true.
        /// </summary>
        private Ray clickRay;

        /// <summary>
        /// Time of the last loading report. Calls that come within 0.8 seconds of it return without
        /// doing anything.
        /// </summary>
        private float lastLoadingReportTime = 0f;

        /// <summary>
        /// Decides, once the stored loading state is 100, whether a report is sent. At 0 one is
        /// sent; otherwise the counter only advances modulo 5.
        /// </summary>
        private int loadingReportCounter = 0;

        /// <summary>
        /// The player that currently carries the PlayerSelected effect; SetSelectedPlayer keeps the
        /// effect and this field together.
        /// </summary>
        private Player selectedPlayer;

        private sbyte faction;

        private string playerName;

        private int level;

        /// <summary>
        /// Set by each constructor call, so it refers to the most recently created LocalPlayer.
        /// </summary>
        private static LocalPlayer instance;

        /// <summary>
        /// Added to the avatar on the first UpdateLocal frame without an action, and null until
        /// then.
        /// </summary>
        private FreeMovementMotor motor;

        /// <summary>
        /// Starts as an empty list in the constructor; GetEquipmentIds returns this same list, not
        /// a copy.
        /// </summary>
        private List<int> equipmentIds;

        private int rank;

        /// <summary>
        /// Publishes itself as the instance, builds the layer mask and registers the two command
        /// handlers under the key "LocalPlayer" before any other member of the object is used.
        /// </summary>
        public LocalPlayer(string pKey, Metadata.Gender pGender) : base(pKey, pGender, Response.Retry) {
            LocalPlayer.SetInstance(this);
            this.playerLayerMask = 1 << UnityEngine.LayerMask.NameToLayer("Player");
            this.SetEquipmentIds(new List<int>());
            // The server's notices of the role itself: its VIP state and its new levels.
            MessageDispatcher.AddCommandHandler("LocalPlayer", LANRAREL.PlayerVIPInfoUpdate.COMMAND_TYPE, MessageDispatcher.BaseLimit, this.OnVipInfo);
            MessageDispatcher.AddCommandHandler("LocalPlayer", LANRAREL.PlayerLevelUp.COMMAND_TYPE, MessageDispatcher.BaseLimit, this.OnLevelUp);
        }

        /// <summary>
        /// The VIP level, and which awards of the levels up to it were taken (bit n: level n).
        /// </summary>
        private bool OnVipInfo(LANRAREL.Command command) {
            LANRAREL.PlayerVIPInfoUpdate info = (LANRAREL.PlayerVIPInfoUpdate)command;
            this.vipLevel = info.viplevel;
            // The array has one entry per level from 0 to viplevel. For example, viplevel 3 with
            // awards 5 (binary 101) gives [true, false, true, false].
            this.VipAwardReceived = new bool[info.viplevel + 1];
            for (int level = 0; level <= info.viplevel; level++) {
                this.VipAwardReceived[level] = (info.awards & (1 << level)) != 0;
            }
            global::Data.UIControllerProvider.GetVipController().RefreshVipInfo();
            return false;
        }

        /// <summary>
        /// A new level, told with what it opens.
        /// </summary>
        private bool OnLevelUp(LANRAREL.Command command) {
            // Stores the level before the hint is shown, so the hint and GetLevel agree.
            int newLevel = ((LANRAREL.PlayerLevelUp)command).level;
            this.SetLevel(newLevel);
            global::Data.UIControllerProvider.GetLevelupHintController().ShowLevelHint(newLevel);
            return false;
        }

        static LocalPlayer() {
            LocalPlayer.InitializeStatics();
        }

        /// <summary>
        /// Reads the VIP config item on every call, so a config change takes effect on the next
        /// check.
        /// </summary>
        public static bool IsVipOpen() {
            return Metadata.Config.Item<Metadata.VIPConfig>().open_vip_system;
        }

        /// <summary>
        /// Going through SetSelectedPlayer(null) also removes the selection effect from the
        /// previously selected player.
        /// </summary>
        public override void ResetState() {
            base.ResetState();
            this.SetSelectedPlayer(null);
        }

        private static void InitializeStatics() {
        }

        /// <summary>
        /// Does nothing until a model exists and the loading UI is closed. Without an action it
        /// clears motion, sets the stop state and then lets a click or the joystick replace it.
        /// With an action it pins the player. The sync and the action tick follow only when the
        /// throttle allows.
        /// </summary>
        protected override void UpdateLocal(float pDeltaTime) {
            if (null == this.character.Model || MBLoadingUIRoot.Instance.Opened) {
                return;
            }
            if (!this.IsActing()) {
                // The motor is created once, here, and starts with the current walking speed;
                // later speed changes reach it through SetWalkingSpeed.
                if (null == this.GetMotor()) {
                    this.SetMotor(this.GetAvatar().AddComponent<FreeMovementMotor>());
                    this.GetMotor().WalkingSpeed = this.GetWalkingSpeed();
                }
                this.GetMotor().MovementDirection = Vector3.zero;
                // Stop is the default state each frame. TryClickMove and UpdateInputMove change it
                // to state 1 by masking with 241 when there is input.
                this.StopMoving();
                this.TryClickMove();
                this.UpdateInputMove();
            } else {
                // Called for its side effects: a press time is recorded and the click ray is
                // updated even while an action plays.
                this.DetectClick();
                if (this.action != null && this.action.IsMoving()) {
                    // Movement during an action ends in one of two ways. Without movement input
                    // the player only returns to the stop state; with movement input the action
                    // itself is stopped.
                    if (!this.IsMovingByInput()) {
                        this.StopMoving();
                    } else {
                        this.StopAction(false, true);
                    }
                }
                this.SetTouchMove(false);
                // Pinning the destination to the current position means no click destination
                // survives the action.
                base.SetDestination(this.GetOriginalPosition());
                if (null != this.GetMotor()) {
                    this.GetMotor().FaceDirection = this.GetTransform().forward;
                    this.GetMotor().MovementDirection = Vector3.zero;
                }
            }
            if ((pDeltaTime - this.lastSyncCheckTime) < 0.3f) {
                return;
            }
            this.lastSyncCheckTime = pDeltaTime;
            this.SyncMovement();
            // The action is ticked only on frames that pass the sync throttle, unlike ElsePlayer,
            // which ticks it on every motion update.
            if (this.action != null) {
                this.action.Tick();
            }
        }

        /// <summary>
        /// Builds a fresh Character from the role's equipment and swaps it in before destroying and
        /// disposing the item displays that LoadInventory returned.
        /// </summary>
        public void ApplyRoleInfo(LANRAREL.Rpcdata.GRoleInfo roleInfo) {
            this.SetPlayerName(roleInfo.name.ToString());
            this.SetRoleId(global::Data.Session.GetInstance().GetRoleId());
            Character equipment = new Character(this.gender);
            List<ItemDisplay> needDetach = equipment.LoadInventory(roleInfo.equipment);
            this.character = equipment;
            foreach (ItemDisplay disp in needDetach) {
                disp.DestroyObject();
                disp.Dispose();
            }
        }

        /// <summary>
        /// Same as ApplyRoleInfo, but first stores the brief info and equipment in PlayerStorage.
        /// </summary>
        public void ApplyBriefInfo(LANRAREL.Rpcdata.PlayerBriefInfo roleInfo) {
            global::Inventory.PlayerStorage.GetInstance().SetBriefInfo(roleInfo);
            global::Inventory.PlayerStorage.GetInstance().SetEquipment(roleInfo.equipment);
            this.SetPlayerName(roleInfo.name.ToString());
            this.SetRoleId(global::Data.Session.GetInstance().GetRoleId());
            Character equipment = new Character(this.gender);
            List<ItemDisplay> needDetach = equipment.LoadInventory(roleInfo.equipment);
            this.character = equipment;
            foreach (ItemDisplay disp in needDetach) {
                disp.DestroyObject();
                disp.Dispose();
            }
        }

        /// <summary>
        /// Averages the progress of the UI bundles and of the play-room scene join over their count
        /// plus one. An entry not loaded yet starts loading and adds 0 for now. For example, a
        /// bundle at 1.0 and a room at 0.5 give 1.5 / 2 * 100 = 75.
        /// </summary>
        private void ReportLoadingPercent(float curTime) {
            if ((curTime - this.lastLoadingReportTime) <= 0.8f) {
                return;
            }
            this.lastLoadingReportTime = curTime;
            LANRAREL.PlayerLoadingPercent find = new LANRAREL.PlayerLoadingPercent();
            List<string> needLoadUiNames = new List<string>();
            needLoadUiNames.Add("UIdanceRoom");
            float percent = 0f;
            foreach (string item in needLoadUiNames) {
                global::App.Transforms.InterfaceBundle prefab = global::App.Transforms.InterfaceBundle.GetBundle(item);
                if (prefab == null) {
                    Game.StartCoroutine(global::App.Transforms.InterfaceBundle.LoadLevel(item, false));
                } else {
                    percent += prefab.Progress();
                }
            }
            RoomJoiner modelPrefab = RoomJoiner.Find(Game.Instance.playRoom, GameSession.Instance().GetSceneId());
            if (modelPrefab != null) {
                percent += modelPrefab.GetProgress();
            } else {
                RoomJoiner.StartJoin(Game.Instance.playRoom, GameSession.Instance().GetSceneId());
            }
            find.percent = ((byte)(((percent / (needLoadUiNames.Count + 1)) * 100f)));
            int state = global::Data.RoomLoadingPercents.GetPercent(this.GetRoleId());
            // A percent equal to the stored one is not sent again, unless the stored value is 0 or
            // 100.
            if ((state != 0) && (state != 100) && (find.percent == state)) {
                return;
            }
            // At a stored 100 the stored percent is not overwritten. A report is sent only while
            // loadingReportCounter is 0, and the counter only changes in the other branch.
            if (state == 100) {
                if (this.loadingReportCounter == 0) {
                    CommandSender.Send(find);
                } else {
                    this.loadingReportCounter = ((this.loadingReportCounter + 1) % 5);
                }
            } else {
                global::Data.RoomLoadingPercents.SetPercent(this.GetRoleId(), find.percent);
                CommandSender.Send(find);
            }
        }

        private void SyncMovement() {
            // While moving toward a destination, the position is sent every sync tick. The facing
            // angle is carried in use_time, using the same PlayerMovement.EncodeAngle encoding that stop
            // messages put in dir.
            if (1 == (this.moveMode & 15)) {
                LANRAREL.PlayerMove moveMsg = new LANRAREL.PlayerMove();
                moveMsg.dest = 1;
                // Move and stop messages draw from the same counter, so their stamps run in the
                // order the messages are sent.
                moveMsg.stamp = this.NextMoveStamp();
                moveMsg.info.move_mode = this.moveMode;
                moveMsg.info.roleid = this.GetRoleId();
                moveMsg.info.speed = 0;
                moveMsg.info.use_time = PlayerMovement.EncodeAngle(this.GetAvatar().transform.eulerAngles.y);
                moveMsg.info.x = this.GetOriginalPosition().x;
                moveMsg.info.y = this.GetOriginalPosition().y;
                moveMsg.info.z = this.GetOriginalPosition().z;
                CommandSender.Send(moveMsg);
            } else if (3 == (this.moveMode & 15)) {
                // The reported position is written both here and every frame by the base class, so
                // this measures the movement since the last write.
                Vector3 dist = this.GetOriginalPosition() - this.GetReportedPosition();
                // A stop is sent only when the player has moved more than about 0.03 units
                // (squared distance 0.001) since the last stop report; base.SetReportedPosition then records the new
                // reference point.
                if (dist.sqrMagnitude < 0.001f) {
                    return;
                }
                LANRAREL.PlayerStopMove stopMoveMsg = new LANRAREL.PlayerStopMove();
                stopMoveMsg.dest = 1;
                stopMoveMsg.stamp = this.NextMoveStamp();
                stopMoveMsg.info.x = this.GetOriginalPosition().x;
                stopMoveMsg.info.y = this.GetOriginalPosition().y;
                stopMoveMsg.info.z = this.GetOriginalPosition().z;
                stopMoveMsg.info.move_mode = this.moveMode;
                stopMoveMsg.info.roleid = this.GetRoleId();
                stopMoveMsg.info.speed = 0;
                stopMoveMsg.info.dir = PlayerMovement.EncodeAngle(this.GetAvatar().transform.eulerAngles.y);
                CommandSender.Send(stopMoveMsg);
                base.SetReportedPosition(this.GetOriginalPosition());
            }
        }

        public void TryJump() {
            // A jump is allowed only when none is in progress and a rigidbody exists. Setting both
            // jumpInProgress and bit 16 of moveMode makes the jump show up in sent move_mode values.
            if (this.jumpInProgress != true && null != this.GetRigidbody() && Input.GetKeyDown(KeyCode.Space)) {
                this.GetRigidbody().AddForce((Vector3.up * this.jumpForce), UnityEngine.ForceMode.Impulse);
                this.jumpInProgress = true;
                this.moveMode = (byte)(this.moveMode | 16);
            }
        }

        /// <summary>
        /// Sets the stop state while keeping the flags; for example, 17 becomes 19.
        /// </summary>
        private void StopMoving() {
            this.PlayIdle();
            this.moveMode = (byte)(this.moveMode & 240);
            this.moveMode = (byte)(this.moveMode | 3);
        }

        /// <summary>
        /// An NPC focus leaves the stop state that UpdateLocal already set. Without the joystick
        /// the state is set to stop and the touch destination is followed. With the joystick the
        /// player walks relative to the camera and returns before the touch branch.
        /// </summary>
        private void UpdateInputMove() {
            if (FocusHelper.FocusType == FocusHelper.FocusKind.FocusNpc) {
                return;
            }
            if (UIWaitingRoomJoyStick.Instance.IsJoystickDown() != true) {
                this.moveMode = (byte)(this.moveMode & 240);
                this.moveMode = (byte)(this.moveMode | 3);
            } else {
                float angle = 0f;
                if (InputState.IsForwardHeld()) {
                    if (InputState.IsLeftHeld()) {
                        angle = -45f;
                    } else if (InputState.IsRightHeld()) {
                        angle = 45f;
                    } else {
                        angle = 0f;
                    }
                } else if (InputState.IsBackHeld()) {
                    if (InputState.IsLeftHeld()) {
                        angle = -135f;
                    } else if (InputState.IsRightHeld()) {
                        angle = 135f;
                    } else {
                        angle = 180f;
                    }
                } else if (InputState.IsLeftHeld()) {
                    angle = -90f;
                } else if (InputState.IsRightHeld()) {
                    angle = 90f;
                }
                if (UIWaitingRoomJoyStick.Instance.IsJoystickDown()) {
                    // Atan2(x, y) measures from the joystick's up axis, so (0,1) gives 0 degrees
                    // and (1,0) gives 90 degrees, a turn toward the camera's right.
                    Vector2 pos = UIWaitingRoomJoyStick.Instance.Position;
                    angle = Mathf.Atan2(pos.x, pos.y) * Mathf.Rad2Deg;
                }
                Vector3 camDir = MBCameraWaiting.Instance.transform.forward;
                // Dropping the vertical part of the camera's forward vector keeps the movement on
                // the ground plane.
                camDir = new Vector3(camDir.x, 0, camDir.z);
                camDir = camDir.normalized;
                Vector3 move = (Quaternion.AngleAxis(angle, Vector3.up) * camDir);
                this.GetMotor().FaceDirection = move;
                this.GetMotor().MovementDirection = move;
                if (this.action != null) {
                    this.ApplyBipRotation();
                }
                this.PlayWalk();
                // 241 keeps the flags and bit 0, turning the stop state 3 set earlier this frame
                // into 1. For example, 19 with the jump flag becomes 17.
                this.moveMode = (byte)(this.moveMode & 241);
                this.SetTouchMove(false);
                return;
            }
            // Only reached without the joystick. The destination is flattened to the player's
            // height so that the 0.5 arrival check measures ground distance.
            if (this.HasTouchMove() == true && this.isClickMoving == false) {
                Vector3 dest = new Vector3(this.GetDestination().x, this.GetOriginalPosition().y, this.GetDestination().z);
                float dist = Vector3.Distance(dest, this.GetOriginalPosition());
                if (dist < 0.5f) {
                    this.SetTouchMove(false);
                    // 243 keeps bits 0 and 1, so the stop state 3 set earlier this frame stays 3.
                    this.moveMode = (byte)(this.moveMode & 243);
                } else {
                    this.PlayWalk();
                    Vector3 dir = (dest - this.GetOriginalPosition()).normalized;
                    this.GetMotor().FaceDirection = dir;
                    this.GetMotor().MovementDirection = dir;
                    this.moveMode = (byte)(this.moveMode & 241);
                    if (null != this.action) {
                        this.ApplyBipRotation();
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Builds the avatar again in the wait room where the player stands, after its model was
        /// taken down, and puts it in the scene as the wait room first did.
        /// </summary>
        public void RebuildInWaitRoom() {
            // The position and rotation are read from the player before its avatar is built again.
            this.BuildAvatar(this.GetOriginalPosition(), this.GetOriginalRotation(), Metadata.WorldType.WaitRoom);
            this.GetAvatar().AddComponent<MBPlayer>();
            this.Activate();
        }

        /// <summary>
        /// TryClickMove is evaluated first and, on a click, also sets a new destination and starts
        /// touch moving as a side effect.
        /// </summary>
        public bool IsMovingByInput() {
            return this.TryClickMove() || InputState.IsLeftOrRightHeld() || InputState.IsForwardOrBackHeld();
        }

        /// <summary>
        /// RAll adds R and binding money. A type not listed falls back to R money.
        /// </summary>
        public int GetMoney(Metadata.MoneyType pMoneyType) {
            switch (pMoneyType) {
                case Metadata.MoneyType.GameCoin:
                    return this.GetMoneyGameCoin();
                case Metadata.MoneyType.R:
                    return this.GetMoneyR();
                case Metadata.MoneyType.RAll:
                    return this.GetMoneyR() + this.GetMoneyBinding();
                case Metadata.MoneyType.RBinding:
                    return this.GetMoneyBinding();
                default:
                    return this.GetMoneyR();
            }
        }

        /// <summary>
        /// Fails when game coin or R money is short, or when the binding request exceeds the
        /// binding balance and the R plus binding request exceeds both balances together. With
        /// binding 10 and R 50, a request of 20 R and 30 binding passes (50 ≤ 60), while 40 R and
        /// 30 binding fails (70 &gt; 60).
        /// </summary>
        public bool CanAfford(int pRMoney, int pGameMoney, int pRBindingMoney) {
            if (pGameMoney > this.GetMoneyGameCoin() || pRMoney > this.GetMoneyR() || (pRBindingMoney > this.GetMoneyBinding() && (pRMoney + pRBindingMoney) > (this.GetMoneyBinding() + this.GetMoneyR()))) {
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Changes the motor's facing to match the action's rotation type. Reverse flips it, and
        /// Left maps (x,y,z) to (-z,y,x), so forward (0,0,1) becomes (-1,0,0).
        /// </summary>
        private void ApplyBipRotation() {
            switch (this.action.GetBipRotation()) {
                case Metadata.BipRoationType.None:
                    break;
                case Metadata.BipRoationType.Reverse:
                    this.GetMotor().FaceDirection = -this.GetMotor().FaceDirection;
                    break;
                case Metadata.BipRoationType.Left:
                    this.GetMotor().FaceDirection = new Vector3(-this.GetMotor().FaceDirection.z, this.GetMotor().FaceDirection.y, this.GetMotor().FaceDirection.x);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns a click into a ground destination at the player's height. Held movement keys, a UI
        /// element under the pointer, or a missing click all return false, and keys also cancel
        /// touch moving.
        /// </summary>
        private bool TryClickMove() {
            if (InputState.IsForwardOrBackHeld() || InputState.IsLeftOrRightHeld()) {
                this.SetTouchMove(false);
                return false;
            }
            if (null != UICamera.hoveredObject) {
                return false;
            }
            if (!this.DetectClick()) {
                return false;
            }
            // This is the distance along the ray to the horizontal plane at the player's height. A
            // flat ray (direction.y of 0) gives infinity or NaN, which BoundsChecker.IsNotFinite is expected
            // to reject.
            float distPlane = (this.GetOriginalPosition().y - this.clickRay.origin.y) / this.clickRay.direction.y;
            // With origin y 10, direction y -0.5 and the player at y 0, the distance is 20, so the
            // point is 20 units along the ray.
            if (BoundsChecker.IsNotFinite(distPlane)) {
                return false;
            }
            Vector3 clickPos = this.clickRay.origin + this.clickRay.direction * distPlane;
            Vector3 playerMoveDir = clickPos - this.GetOriginalPosition();
            playerMoveDir.y = 0f;
            // The destination lies on the plane at the player's height.
            this.destination = clickPos;
            this.SetTouchMove(true);
            return true;
        }

        /// <summary>
        /// Turning the marker off and on again makes its components' OnEnable run again on each new
        /// click, even when it was already showing.
        /// </summary>
        private void ShowClickMarker(bool pIsShow) {
            if (global::Chat.HallEffects.ClickMarker.Get() != null) {
                if (pIsShow) {
                    global::Chat.HallEffects.ClickMarker.Get().transform.position = this.destination;
                    global::Chat.HallEffects.ClickMarker.Get().SetActive(false);
                    global::Chat.HallEffects.ClickMarker.Get().SetActive(true);
                } else {
                    global::Chat.HallEffects.ClickMarker.Get().SetActive(false);
                }
            }
        }

        /// <summary>
        /// Counts a left-button release within 0.3 seconds of the last press as a click, but only
        /// on the release frame. It also needs the waiting camera to exist, and a ray on the Player
        /// layer that hits an avatar other than this one cancels the click.
        /// </summary>
        private bool DetectClick() {
            if (Input.GetMouseButtonDown(0)) {
                this.mouseDownTime = Time.time;
            }
            float upTime = 0;
            bool isClick = false;
            if (Input.GetMouseButtonUp(0)) {
                upTime = Time.time;
                if (Mathf.Abs(upTime - this.mouseDownTime) < 0.3f) {
                    isClick = true;
                }
            } else {
                return false;
            }
            if (isClick == false) {
                return false;
            }
            if (null == MBCameraWaiting.Instance) {
                return false;
            }
            this.clickRay = MBCameraWaiting.Instance.camera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            UnityEngine.RaycastHit hit;
            // A ray that hits nothing on the Player layer, or hits this player's own avatar, still
            // counts as a click.
            if (Physics.Raycast(this.clickRay, out hit, float.PositiveInfinity, playerLayerMask)) {
                if (hit.transform.gameObject != this.GetAvatar()) {
                    return false;
                }
            }
            return isClick;
        }

        /// <summary>
        /// The next message stamp starts again at 0.
        /// </summary>
        public void ResetMoveStamp() {
            this.moveStamp = 0;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool GetIsTouchMoving() {
            return this.HasTouchMove();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetTouchMoving(bool value1) {
            this.SetTouchMove(value1);
        }

        /// <summary>
        /// Returns the current value and then increments it, so successive calls yield 0, 1, 2 and
        /// so on.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public ushort NextMoveStamp() {
            ushort result = moveStamp;
            this.moveStamp++;
            return result;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool GetIsClickMoving() {
            return this.isClickMoving;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetIsClickMoving(bool value1) {
            this.isClickMoving = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override float GetWalkingSpeed() {
            return base.GetWalkingSpeed();
        }

        /// <summary>
        /// The new speed is pushed to the motor only when it exists; a motor created later takes
        /// the speed at creation in UpdateLocal.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public override void SetWalkingSpeed(float value1) {
            base.SetWalkingSpeed(value1);
            if (null != this.GetMotor()) {
                this.GetMotor().WalkingSpeed = value1;
            }
        }

        public void SetIsPending(bool value1) {
            this.isPending = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetMoneyR() {
            return this.moneyR;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetMoneyR(int value1) {
            this.moneyR = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetMoneyBinding() {
            return this.moneyBinding;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetMoneyBinding(int value1) {
            this.moneyBinding = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetMoneyGameCoin() {
            return this.moneyGameCoin;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetMoneyGameCoin(int value1) {
            this.moneyGameCoin = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public long GetLastSyncTime() {
            return this.lastSyncTime;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLastSyncTime(long value1) {
            this.lastSyncTime = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public long GetServerTime() {
            return this.serverTime;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetServerTime(long value1) {
            this.serverTime = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public long GetLastPingTime() {
            return this.lastPingTime;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLastPingTime(long value1) {
            this.lastPingTime = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool GetIsLoaded() {
            return this.isLoaded;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetIsLoaded(bool value1) {
            this.isLoaded = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public sbyte GetFaction() {
            return this.faction;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetFaction(sbyte value1) {
            this.faction = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public string GetPlayerName() {
            return this.playerName;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetPlayerName(string value1) {
            this.playerName = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetLevel() {
            return this.level;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetLevel(int value1) {
            this.level = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public bool GetIsUiNavigating() {
            return this.isUiNavigating;
        }

        /// <summary>
        /// The recharge button is shown exactly when the player is not navigating. The controller
        /// is updated on every call, including calls that do not change the value.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void SetIsUiNavigating(bool value1) {
            if (this.isUiNavigating != value1) {
                this.isUiNavigating = value1;
            }
            global::Chat.NavigationPageController controller = UIControllerManager.GetUIController<global::Chat.NavigationPageController>("UINavigationPageController");
            if (controller != null) {
                controller.UpdateRechargeButton(!this.isUiNavigating);
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static LocalPlayer GetInstance() {
            return LocalPlayer.instance;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static void SetInstance(LocalPlayer value1) {
            LocalPlayer.instance = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public FreeMovementMotor GetMotor() {
            return this.motor;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetMotor(FreeMovementMotor value1) {
            this.motor = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private bool HasTouchMove() {
            return this.isTouchMoving;
        }

        /// <summary>
        /// The marker is shown or hidden on every call, even when the flag already has that value.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        private void SetTouchMove(bool pIsShow) {
            if (this.isTouchMoving != pIsShow) {
                this.isTouchMoving = pIsShow;
            }
            this.ShowClickMarker(pIsShow);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public Player GetSelectedPlayer() {
            return this.selectedPlayer;
        }

        /// <summary>
        /// Selecting the same player again does nothing. The old selection always loses its effect,
        /// and a new player without an avatar leaves nothing selected.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void SetSelectedPlayer(Player value1) {
            if (this.selectedPlayer == value1) {
                return;
            }
            if (this.selectedPlayer != null) {
                this.selectedPlayer.RemoveGfx(PlayerGfxType.PlayerSelected);
            }
            if (value1 != null && value1.GetAvatar() != null) {
                this.selectedPlayer = value1;
                this.selectedPlayer.AddGfx(PlayerGfxType.PlayerSelected);
            } else {
                this.selectedPlayer = null;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public List<int> GetEquipmentIds() {
            return this.equipmentIds;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private void SetEquipmentIds(List<int> value1) {
            this.equipmentIds = value1;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int GetRank() {
            return this.rank;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetRank(int value1) {
            this.rank = value1;
        }

        /// <summary>
        /// The VIP awards taken, by VIP level; null before the award data arrives.
        /// </summary>
        public bool[] VipAwardReceived;

        /// <summary>
        /// Set by OnVipInfo from the server's VIP update.
        /// </summary>
        private int vipLevel;

        private int marriageState;

        /// <summary>
        /// The highest VIP level the player has reached.
        /// </summary>
        public int GetMaxVipLevel() {
            return this.vipLevel;
        }

        /// <summary>
        /// The marriage state: 0 while the player is not married.
        /// </summary>
        public int GetMarriageState() {
            return this.marriageState;
        }

        /// <summary>
        /// The player's level.
        /// </summary>
        public int GetPlayerLevel() {
            // Returns the same value as GetLevel, which OnLevelUp updates.
            return this.GetLevel();
        }
    }
}
