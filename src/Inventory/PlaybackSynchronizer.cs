/*
 * Keeps each player's scenario-step animation clips in step with the game clock. The constructor
 * subscribes to the target-player choice, and Initialize loads the clock, the steps and the
 * players, then starts a coroutine. That coroutine waits for the world and the avatars, preloads
 * every step clip, and then creates the finale selector. Tick does nothing until a target is
 * chosen. It either plays a due finale or starts the next due step, then rescales clip speed for
 * each beat segment. Once the last step has started, StartMusic sets an end position on the hit
 * curve.
 */
using App;
using App.Avatars;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Inventory {
	// 气泡动画相关逻辑封装
	internal class PlaybackSynchronizer
	{
		// 逻辑层时间
		private GameClock mTimeLogic;
		/// <summary>
		/// Set by onLoversChosen; while it is null, Tick returns at once.
		/// </summary>
		private Player mTargetPlayer;
		private Player[] mPlayers = null;
		// 已播放的动作个数
		private int mPlayedActionCount;
		// 上一次调整动画速度时的动作索引
		private int mLastTime;
		/// <summary>
		/// Stays null until CoInitPlayers finishes, so until then Action only advances steps.
		/// </summary>
		private PlayerSelector mFisherman;
		// 时间轴上的动作集合
		private ChartConfig.ScenarioStep[] mTimeActions;
		// 当前正在播放的动作
		private ChartConfig.ScenarioStep mPlayingAction;

		// 动画缓存
		private AnimationState[] mPlayerAnimStates = new AnimationState[1];

		public PlaybackSynchronizer() {
			AutoPlayRules.GetCurrent().AddTargetListener(onLoversChosen);
		}

		public void Initialize() {
			mTimeLogic = GameClock.GetInstance();

			mTimeActions = ChartConfig.GetCurrent().GetSteps();

			AutoPlayRules k = AutoPlayRules.GetCurrent();
			mPlayers = k.GetPlayers();
			mPlayerAnimStates = new AnimationState[mPlayers.Length];

			Game.StartCoroutine(CoInitPlayers());
		}

		public void RefreshPlayers() {
			this.mPlayers = AutoPlayRules.GetCurrent().GetPlayers();
			// The resize keeps the states aligned with the refreshed player list.
			this.mPlayerAnimStates = ExtendedArray.Resize(this.mPlayerAnimStates, mPlayers.Length);
		}

		public void Tick() {
			if (mTargetPlayer == null) {
				return;
			}

			Action();

			Adjust();
		}

		private void Action() {
			if (mFisherman != null) {
				IPageInfo fish = mFisherman.GetFinaleFor(mTargetPlayer);
				// A due finale comes before the normal steps. Clearing mPlayingAction stops
				// Adjust, and the current step is skipped if its index is at or before the
				// finale's index.
				if (fish != null && IsFishAlived(fish)) {
					PlayFinale();
					mPlayingAction = null;
					ChartConfig.ScenarioStep mtCurrentAction = GetCurrentMinuteAction();

					if (mtCurrentAction != null &&
					   mtCurrentAction.GetIndex() <= fish.GetIndex()) {
						++mPlayedActionCount;
					}
					return;
				} else {
					UpdatePlayTime();
					return;
				}
			} else {
				UpdatePlayTime();
				return;
			}
		}

		// 调整动画的播放速度
		private void Adjust() {
			if (mPlayingAction == null || mPlayingAction.beatCount == 0 || mTimeLogic == null) {
				return;
			}

			// 调整速度
			int mtActionIndex = (mTimeLogic.DeltaTime - mPlayingAction.GetIndex()) / GameClock.TicksPerBeat;
			// Each segment's speed is applied only once. Indices past segmentBeats keep the last
			// speed.
			if (mtActionIndex > mLastTime &&
			    mtActionIndex < mPlayingAction.segmentBeats.Length) {
				// Speed is scaled by clip length so the whole clip spans the segment; for example,
				// GetBpm()=120, segmentBeats=2, beatCount=4 give 1.0 times length.
				float speed = mTimeLogic.GetBpm() * mPlayingAction.segmentBeats[mtActionIndex] /
					mPlayingAction.beatCount / 60.0f;
				foreach (AnimationState state in mPlayerAnimStates) {
					if (null != state) {
						state.speed = state.length * speed;
					}
				}
				mLastTime = mtActionIndex;
			}
		}

		// 显示结束场景
		private void BombBubble(HitCurve curve) {
			PlayRoomWorld mtFishman = PlayRoomWorld.Current();
			if (mtFishman != null) {
				mtFishman.ShowEndingScene();
			}
		}

		private void onLoversChosen(Player target) {
			mTargetPlayer = target;
		}

		#region 初始化

		// 仅初始化一次
		private System.Collections.IEnumerator CoInitPlayers() {
			while (PlayRoomWorld.Current() == null) {
				yield return null;
			}
			// 等待所有玩家的模型就绪
			while (ExtendedEnumerable.Any<Player>(PlayerManager.GetInstance(), player =>
						   (player.GetRoleId() == LocalPlayer.GetInstance().GetRoleId() ? GameSession.Instance().GetResult() :
							 player.GetKind()) != Response.Ok &&
						   player.GetAvatar() == null)) {

				yield return null;
			}

			// Loads one step's clip per frame, only for players whose status is not Ok.
			foreach (ChartConfig.ScenarioStep action in ChartConfig.GetCurrent().GetSteps()) {

				string clipName = action.GetTitle();

				foreach (Player player in ExtendedEnumerable.Filter<Player>(PlayerManager.GetInstance(), p =>
						   (p.GetRoleId() == LocalPlayer.GetInstance().GetRoleId() ? GameSession.Instance().GetResult() :
							 p.GetKind()) != Response.Ok)) {
					player.LoadClip(clipName);
				}

				yield return null;
			}

			// Creating the selector last turns on the finale branch in Action.
			mFisherman = PlayerSelector.Create();
		}

		#endregion

		#region 动作

		/// <summary>
		/// 获取当前要播放的动作
		/// </summary>
		private ChartConfig.ScenarioStep GetCurrentMinuteAction() {
			// Returns null once every step has been played.
			if (mPlayedActionCount < 0 ||
				mPlayedActionCount >= mTimeActions.Length) {
				return null;
			}
			return mTimeActions[mPlayedActionCount];
		}

		// 更新播放时间
		private void UpdatePlayTime() {
			ChartConfig.ScenarioStep mtAction = GetCurrentMinuteAction();
			if (mtAction == null || !IsFishAlived(mtAction)) {
				return;
			}

			for (int i=0, len = mPlayers.Length; i<len; ++i) {
				Player player = mPlayers[i];
				// Every player plays the same clip once, with the step's capacity.
				mPlayerAnimStates[i] = player.PlayClipOnce(mtAction.GetTitle(), mtAction.GetCapacity());
			}

			mPlayingAction = mtAction;
			// Adjust runs right after the reset, so segment 0's speed applies at once when it is
			// in range.
			++mPlayedActionCount;
			mLastTime = -1;
			this.Adjust();

			// When no step is left, the curve is set up to end.
			if (GetCurrentMinuteAction() == null) {
				StartMusic();
			}
		}

		private void PlayFinale() {
			App.Avatars.Logger.Assert(null != mFisherman);
			for (int i = 0, len = mPlayers.Length; i < len; ++i) {
				Player player = mPlayers[i];
				IPageInfo fish = mFisherman.GetFinaleFor(player);
				if (fish != null) {
					// Players without a finale keep their current animation state.
					mPlayerAnimStates[i] = player.PlayClipOnce(fish.GetTitle(),
													fish.GetCapacity());
				}
			}
			mFisherman.MarkDanced();
		}

		private bool IsFishAlived(IPageInfo action) {
			// For example, step index 100 at DeltaTime 97 gives diff 3, which is due when the
			// target is local.
			int diff = action.GetIndex() - mTimeLogic.DeltaTime;

			// A step is due once its index is reached, or up to 4 units early when the target's
			// IsRemote() is false.
			var res = diff <= 0 || (!mTargetPlayer.IsRemote() &&
				diff < 5);

			return res;
		}

		#endregion

		private void StartMusic() {
			HitCurve f = HitCurve.GetInstance();

			// The end position and the stop are set only in the Ultra state. The ending-scene
			// listener is added only when the chart has an ending.
			if (f.GetState() == Quality.Ultra) {
				ChartConfig config = ChartConfig.GetCurrent();
				f.SetEndPosition(config.GetEndPosition());
				f.SetStopAtEnd(true);
				if (config.HasEnding()) {
					f.AddEndListener(BombBubble);
				}
			}
		}
	}
}
