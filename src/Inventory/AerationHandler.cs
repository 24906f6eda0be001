/*
 * Picks an aeration handler for the current game mode and uses it to add aeration to chart marks.
 * CreateForCurrentMode builds the handler and calls Prepare on it before returning it, so subclass
 * setup runs first. The first call to Aerate builds a list of entries from the processor's marks,
 * sorted by position, and keeps it. Each Aerate call then sends a begin command and raises the
 * count on marks at or after a start position, up to a limit. The Bubble and Question handlers
 * remove center-lane items in Prepare and rank players by their aeration count.
 */
using App;
using App.Avatars;
using LANRAREL;
using System;
using System.Collections.Generic;

namespace Inventory {
	public abstract class AerationHandler {
		/// <summary>
		/// Built once by CollectAerationItems and sorted ascending by SortKey. It stays null while
		/// the processor is missing, so a later Aerate call tries to build it again.
		/// </summary>
		private AerationEntry[] mPositionAeratinItems;
		private int mPositionAeratinPosition;
		private bool mPositionAeratinEnabled;
		private int mStateInitializer;

		public abstract int GetSortValue(Mark player);

		public abstract void Prepare();

		public AerationHandler() {
			// Every handler starts with priority -1 until SetPriority is called.
			SetPriority(-1);
		}

		// 工厂方法，按当前游戏模式生成实例
		public static AerationHandler CreateForCurrentMode() {
			// DefaultAerationHandler is the default, and StarTeam and unlisted modes keep it; Prepare runs on
			// whichever handler is chosen.
			AerationHandler afconfig = new DefaultAerationHandler();
			GameSession session = GameSession.Instance();
			if (null != session) {
				switch (session.GetMode()) {
				case Metadata.GameMode.StarLovers:
				case Metadata.GameMode.StarTouchLovers:
				case Metadata.GameMode.StarQuestion:
				case Metadata.GameMode.StarTouchQuestion:
					afconfig = new QuestionAerationHandler();
					break;
				case Metadata.GameMode.StarBubble:
					afconfig = new BubbleAerationHandler();
					break;
				case Metadata.GameMode.StarTeam:
					break;
				}
			}
			afconfig.Prepare();
			return afconfig;
		}

		public int GetCursor() {
			return mPositionAeratinPosition;
		}

		protected void SetCursor(int value) {
			mPositionAeratinPosition = value;;
		}

		public bool GetIsActive() {
			return mPositionAeratinEnabled;
		}

		public void SetIsActive(bool value) {
			mPositionAeratinEnabled = value;
		}

		public int GetPriority() {
			return mStateInitializer;
		}

		public void SetPriority(int value) {
			mStateInitializer = value;
		}

		#region 充气

		/// <summary>
		/// Tap and Slide give one entry each, Hold gives two entries at the same position, and
		/// Flick gives one at its start and one at its end position. Other kinds are skipped. For
		/// example, a flick from 10 to 30 and a tap at 20 give keys 10, 20, 30.
		/// </summary>
		private void CollectAerationItems() {
			if (null != mPositionAeratinItems) {
				return;
			}

			StarDanceProcessor processor = StarDanceProcessor.GetInstance();
			if (null == processor) {
				return;
			}

			List<AerationEntry> mtEntries = new List<AerationEntry>();
			foreach (Mark adata in processor.MarkStore()) {
				switch (adata.GetKind()) {
				case NoteJudge.NoteKind.Tap:
				case NoteJudge.NoteKind.Slide:
					mtEntries.Add(new AerationEntry { Spot = adata,
							SortKey = ((ChartMark)adata).GetPosition() } );
					break;
				case NoteJudge.NoteKind.Hold:
					for (int i = 0; i < 2; ++i) {
						mtEntries.Add(new AerationEntry { Spot = adata,
								SortKey = ((ChartMark)adata).GetPosition() } );
					}
					break;
				case NoteJudge.NoteKind.Flick:
					mtEntries.Add(new AerationEntry { Spot = adata,
							SortKey = ((ChartMark)adata).GetPosition() } );
					mtEntries.Add(new AerationEntry { Spot = adata,
							SortKey = ((ChartMark)adata).GetEndPosition() } );
					break;
				}
			}

			// The ascending order lets Aerate binary-search for the start position.
			mtEntries.Sort((x, y) => x.SortKey.CompareTo(y.SortKey));
			mPositionAeratinItems = mtEntries.ToArray();
		}

		private void SendAerationBegin() {
			StarDanceProcessor processor = StarDanceProcessor.GetInstance();
			if (null == processor) {
				return;
			}
			HitTracker recorder = processor.GetRecorder();
			PlayerAeratinBegin playerAeratinBegin =
				new PlayerAeratinBegin();
			// The begin message carries the recorder's current hit count and the local player's
			// current lane.
			playerAeratinBegin.index = recorder.GetHitCount();
			playerAeratinBegin.level = GameData.GetLocal().GetCurrentLane();

			CommandSender.Send(playerAeratinBegin);
		}

		// 充气
		public int Aerate(int totalAerationCount, int aerationStartPosition) {
			Logger.Assert(aerationStartPosition >= 0 && totalAerationCount >= 1);
			Logger.Info("aerationStartPosition={0}, totalAerationCount={1}",
				aerationStartPosition, totalAerationCount);

			CollectAerationItems();
			SendAerationBegin();

			int count = 0;
			if (mPositionAeratinItems != null) {
				// A negative result is turned back with ~ into the insertion point, following the
				// Array.BinarySearch convention.
				int apos = ExtendedBinarySearch.BinarySearch(mPositionAeratinItems,
					aerationStartPosition, (x => x.SortKey));
				if (apos < 0) {
					apos = ~apos;
				}

				// Walks forward from the start index and counts only marks whose state is 0. A
				// mark with two entries can be raised twice. With keys 10, 20, 30, start 15 and
				// total 3, the loop begins at index 1 and raises at most two marks.
				for (int i = apos; i < mPositionAeratinItems.Length &&
						 count < totalAerationCount; ++i) {
					AerationEntry aitem = mPositionAeratinItems[i];
					Mark item = aitem.Spot;

					if (item.GetState() == 0) {
						item.SetLength(item.GetAerationCount() + 1);
						++count;
					}
				}
			}
			// Returns how many raises were made, which is 0 when no entries exist.
			return count;
		}
		#endregion

		#region AreationInitializer

		protected void RemoveDisabledItems() {
			// 把充气道具清除
			TrackGroup g = null;
			// Only the first group of kind j is searched. Its children on Lane.Center are removed.
			foreach (ItemGroup grd in ChartConfig.GetCurrent()) {
				if (grd.GetKind() == ItemKind.j) {
					g = (TrackGroup)grd;
					break;
				}
			}
			if (null != g) {
				g.GetChildren().RemoveAll(h =>
					(h as ShowTimeMark).GetGroup() == Lane.Center);
			}
		}

		#endregion

		public virtual void OnStart() {
		}

		public virtual void OnEnd() {
		}

		public virtual void OnSpotChanged(Mark f) {
		}

		private class AerationEntry {
			public Mark Spot;
			public int SortKey;
		}
	}

	public class BubbleAerationHandler : AerationHandler {
		public BubbleAerationHandler() {
		}

		public override void Prepare() {
			RemoveDisabledItems();
		}

		public
		override int GetSortValue(Mark player) {
			// Players rank by aeration count, and a null player counts as 0.
			return null == player ? 0 : player.GetAerationCount();
		}
	}

	public class QuestionAerationHandler : AerationHandler {
		public QuestionAerationHandler() {
		}

		public override void Prepare() {
			RemoveDisabledItems();
		}

		public
		override int GetSortValue(Mark player) {
			return null == player ? 0 : player.GetAerationCount();
		}
	}
}
