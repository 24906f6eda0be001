/*
 * HandGfxFeature adds two hand effects to the local player and removes them again; the rest is the
 * key-lane judging chain. KeyLaneTrack reads its key and flags from a chart stream, then each
 * frame polls that key and the clock and passes press, release and timing events to its JudgeNote
 * children from the current index on. Each note hands events to a JudgeState picked at load, whose
 * ReportJudge updates JudgeSystem, local game data and the combo display, and when done marks
 * itself finished and calls the track's base Advance. OnStep reactivates every note.
 */
namespace Inventory
{
	using App.Avatars;

	class HandGfxFeature : GfxFeature
	{
		public HandGfxFeature ( )
		{
		}

		/// <summary>
		/// Initialize HandParticle and HandTrack effects
		/// </summary>
		public override void Apply ( )
		{
			LocalPlayer player = LocalPlayer . GetInstance ( ) ;
			_effects [ 0 ] = PlayerGfxType . HandParticle ;
			_effects [ 1 ] = PlayerGfxType . HandTrack ;
			player.AddGfx ( _effects [ 0 ] ) ;
			player.AddGfx ( _effects [ 1 ] ) ;
		}

		/// <summary>
		///  销毁复合特效
		/// </summary>
		public override void Dispose ( )
		{
			LocalPlayer player = LocalPlayer . GetInstance ( ) ;
			player.RemoveGfx ( _effects [ 0 ] ) ;
			player.RemoveGfx ( _effects [ 1 ] ) ;
		}

		/// <summary>
		/// Apply fills both slots so Dispose removes the same pair; before Apply both hold the
		/// enum's default value.
		/// </summary>
		PlayerGfxType [ ] _effects = new PlayerGfxType [ 2 ] ;
	}
}

namespace Inventory
{
	using System.IO;

	public class JudgeNote : ChartMark
	{
		public JudgeNote ( )
		{
		}

		/// <summary>
		/// Reading file (VOS)
		/// </summary>
		protected override void LoadExtra ( BinaryReader reader, System.Int32 version )
		{
			// The first Int32 and, from version 5, a Boolean are read and discarded; each read
			// must stay so later fields line up in the stream.
			reader . ReadInt32 ( ) ;
			this . SetLane ( reader . ReadInt32 ( ) ) ;

			if ( version >= 5 )
				reader . ReadBoolean ( ) ;

			JudgeState state ;

			// base.IsLong reaches ChartMark's member, not the static IsLong declared below; a long
			// mark gets LongNoteProcessor, any other OnceNoteProcessor.
			if ( base . IsLong ( ) )
				state = new LongNoteProcessor ( this ) ;
			else
				state = new OnceNoteProcessor ( this ) ;

			this . SetJudge ( state ) ;
		}

		public new void Activate ( )
		{
			if ( this . Judge ( ) != null )
				this . Judge ( ) . Activate ( ) ;
		}

		/// <summary>
		/// GetLength, GetGroup, GetPosition and GetEndPosition hide ChartMark members of the same
		/// names and forward to ProcessLate, ProcessEarly, ProcessPerfect and ProcessRelease; a
		/// call through a ChartMark reference reaches the base member instead.
		/// </summary>
		public new void GetLength ( )
		{
			if ( this . Judge ( ) != null )
				this . Judge ( ) . ProcessLate ( ) ;
		}

		public new void GetGroup ( )
		{
			if ( this . Judge ( ) != null )
				this . Judge ( ) . ProcessEarly ( ) ;

			// Runs even when no judge is set; base.GetGroup gives the ChartMark group whose depth
			// is passed on.
			MBVosTrackSingleKey . OnKeyDown ( base . GetGroup ( ) . GetDepth ( ), this ) ;
		}

		public new void GetPosition ( )
		{
			if ( this . Judge ( ) != null )
				this . Judge ( ) . ProcessPerfect ( ) ;
		}

		public new void GetEndPosition ( )
		{
			if ( this . Judge ( ) != null )
				this . Judge ( ) . ProcessRelease ( ) ;
		}

		public static new System.Int32 IsLong ( ) { return 3 ; }

		public System.Int32 Lane ( ) { return this._lane ; }

		void SetLane ( System.Int32 lane ) { _lane = lane ; }

		public JudgeState Judge ( ) { return _judge ; }

		void SetJudge ( JudgeState judge ) { _judge = judge ; }

		public System.Int32 JudgeLeft ( ) { return this . Judge ( ) != null ? this . Judge ( ) . JudgeLeft ( ) : 0 ; }

		public System.Int32 JudgeRight ( ) { return this . Judge ( ) != null ? this . Judge ( ) . JudgeRight ( ) : 0 ; }

		public System.Boolean IsHeld ( ) { return _isHeld ; }

		void SetIsHeld ( System.Boolean held ) { _isHeld = held ; }

		System.Int32 _lane ;
		JudgeState _judge ;

		System.Boolean _isHeld ;
	}
}

namespace Inventory
{
	/// <summary>
	/// Subclasses set the JudgeLeft and JudgeRight window and fill in the hooks; Early, Perfect and
	/// Late are skipped once IsDone is set, while ProcessRelease always reaches OnRelease.
	/// </summary>
	public abstract class JudgeState
	{
		protected abstract void OnActivate ( ) ;
		protected abstract void OnEarly ( ) ;
		protected abstract void OnPerfect ( ) ;
		protected abstract void OnLate ( ) ;
		protected abstract void OnRelease ( ) ;

		public JudgeState ( JudgeNote note )
		{
			SetNote ( note ) ;
		}

		public override System.String ToString ( )
		{
			return string . Format ( "JudgeLeft={0}, JudgeRight={1}" , JudgeLeft ( ) , JudgeRight ( ) ) ;
		}

		public void Activate ( )
		{
			// Clearing the done flag first lets the note be judged again after each activation.
			this . SetIsDone ( false ) ;
			this . OnActivate ( ) ;
		}

		public void ProcessEarly ( )
		{
			if ( ! this . IsDone ( ) )
				this . OnEarly ( ) ;
		}

		public void ProcessPerfect ( )
		{
			if ( ! this . IsDone ( ) )
				this . OnPerfect ( ) ;
		}

		public void ProcessLate ( )
		{
			if ( ! this . IsDone ( ) )
				this . OnLate ( ) ;
		}

		public void ProcessRelease ( ) { OnRelease ( ) ; }

		/// <summary>
		/// The grade, HUD refresh and combo update happen only when local game data exists; the
		/// combo display is given the stage index as its count.
		/// </summary>
		protected void ReportJudge ( System.Int32 level, System.Single time, Grade grade, System.Boolean done )
		{
			JudgeSystem judge = JudgeSystem . Instance ;
			judge . NotifyLevelChanged ( level ) ;
			judge . JudgeAt ( time ) ;
			App.GameData data = App.DanceDataManager . Instance ( ) . GetLocal ( ) ;

			if ( data != null )
			{
				data . JudgeKeyLane ( time , grade ) ;
				data . RefreshHud ( ) ;
				MBVosCombo . UpdateComboNum ( data . GetStageIndex ( ) ) ;
			}

			if ( done )
			{
				this . SetIsDone ( true ) ;

				// The ChartMark cast calls the base GetGroup rather than JudgeNote's one, which
				// would trigger ProcessEarly; the ItemGroup cast likewise reaches the base
				// Advance, not KeyLaneTrack's getter. The group must be a KeyLaneTrack here.
				KeyLaneTrack track = ( ( ChartMark ) Note ( ) ) . GetGroup ( ) as KeyLaneTrack ;
				( ( ItemGroup ) track ) . Advance ( ) ;
			}
		}

		public JudgeNote Note ( ) { return _note ; }

		void SetNote ( JudgeNote note ) { _note = note ; }

		public UnityEngine.GameObject View ( ) { return _view ; }

		public void SetView ( UnityEngine.GameObject view ) { _view = view ; }

		public System.Int32 JudgeLeft ( ) { return _judgeLeft ; }

		protected void SetJudgeLeft ( System.Int32 value ) { _judgeLeft = value ; }

		public System.Int32 JudgeRight ( ) { return _judgeRight ; }

		protected void SetJudgeRight ( System.Int32 value ) { _judgeRight = value ; }

		public System.Boolean IsDone ( ) { return _isDone ; }

		void SetIsDone ( System.Boolean done ) { _isDone = done ; }

		JudgeNote _note ;
		UnityEngine.GameObject _view ;
		System.Int32 _judgeLeft ;
		System.Int32 _judgeRight ;
		System.Boolean _isDone ;

		public enum Grade
		{
			Miss = 0,
			Bad = 1,
			Good = 2,
			Great = 3,
			Perfect = 4,
			Excellent = 5
		}
	}
}

namespace Inventory
{
	class PlaceholderNote
	{
		public PlaceholderNote()
		{
		}
	}
}

namespace Inventory
{
		/// <summary>
		/// Every hook is empty, so a note with this state never calls ReportJudge and is never
		/// marked done by it.
		/// </summary>
		class IdleJudgeState : JudgeState
		{
			public IdleJudgeState ( JudgeNote note ) : base ( note ) { }

			protected override void OnActivate ( ) { }

			protected override void OnEarly ( ) { }

			protected override void OnPerfect ( ) { }

			protected override void OnLate ( ) { }

			protected override void OnRelease ( ) { }
		}
}

namespace Inventory
{
		class PassiveJudgeState : JudgeState
		{
			public PassiveJudgeState ( JudgeNote note ) : base ( note ) { }

			protected override void OnActivate ( ) { }

			protected override void OnEarly ( ) { }

			protected override void OnPerfect ( ) { }

			protected override void OnLate ( ) { }

			protected override void OnRelease ( ) { }
		}
}

namespace Inventory
{
	class KeyLaneTrack : ItemGroup
	{
		public KeyLaneTrack ( )
		{
		}

		/// <summary>
		///  创建游戏数据对象.
		/// </summary>
		public override ChartMark CreateItem ( ) { return new JudgeNote ( ) ; }

		protected override void ReadExtra ( System.IO.BinaryReader reader, System.Int32 version )
		{
			System.Int32 keyCode = reader . ReadInt32 ( ) ;
			// The key code becomes the lowercase App.LaneKey name, which is then used as the string
			// key for Input.GetKeyDown and Input.GetKeyUp.
			this . SetCurrent ( ( ( App.LaneKey ) keyCode ) . ToString ( ) . ToLower ( ) ) ;
			// Bounds is true only for the a key.
			this . SetBounds ( this . Current ( ) == App.LaneKey.a.ToString ( ) . ToLower ( ) ) ;

			// Version 3 adds the advance value and version 4 an active flag, where only 1 counts
			// as active; older charts leave both untouched.
			if ( version >= 3 )
			{
				this . SetAdvance ( reader . ReadInt32 ( ) ) ;

				if ( version >= 4 )
				{
					System.Int32 active = reader . ReadInt32 ( ) ;
					base . SetActive ( active == 1 ) ;
				}
			}
		}

		/// <summary>
		///  每帧都处理按键输入.
		/// </summary>
		public override void Relayout ( )
		{
			// Runs while notes remain past the index; a press wins over a release in the same
			// frame, and UpdateNotes runs either way.
			if ( GetIndex ( ) < GetChildren ( ) . Count )
			{
				if ( UnityEngine.Input . GetKeyDown ( this . Current ( ) ) )
					HandleKeyDown ( ) ;
				else if ( UnityEngine.Input . GetKeyUp ( this . Current ( ) ) )
					HandleKeyUp ( ) ;

				UpdateNotes ( ) ;
			}
		}

		public new void OnStep ( )
		{
			// The foreach casts each child to JudgeNote, so every child must be one.
			foreach ( JudgeNote note in GetChildren ( ) )
				note . Activate ( ) ;
		}

		private void HandleKeyDown ( )
		{
			App.GameClock judgeTimer = App.HitCurve . GetInstance ( ) . GetClock ( ) ;
			System.Int32 judgeMsec = judgeTimer . DeltaTime ;

			// With a window of 100 to 200: at 250 the note is past, gets late processing and the
			// scan goes on; at 150 it gets early processing and the scan stops; at 50 the scan
			// stops with no call.
			for ( System.Int32 i = GetIndex ( ) ; i < GetChildren ( ) . Count ; ++i )
			{
				JudgeNote currentPad = GetChildren ( ) [ i ] as JudgeNote ;

				System.Int32 judgeLeft = currentPad . JudgeLeft ( ) ;
				System.Int32 judgeRight = currentPad . JudgeRight ( ) ;

				if ( judgeMsec >= judgeRight )
				{
					currentPad . GetLength ( ) ;
				}
				else
				{
					if ( judgeMsec >= judgeLeft )
						currentPad . GetGroup ( ) ;

					break ;
				}
			}
		}

		private void HandleKeyUp ( )
		{
			// Only the note at the current index gets released; Relayout keeps that index in
			// range.
			JudgeNote note = GetChildren ( ) [ GetIndex ( ) ] as JudgeNote ;

			if ( note != null )
				note . GetPosition ( ) ;
		}

		private void UpdateNotes ( )
		{
			App.GameClock judgeTimer = App.HitCurve . GetInstance ( ) . GetClock ( ) ;
			System.Int32 judgeMsec = judgeTimer . DeltaTime ;

			for ( System.Int32 i = GetIndex ( ) ; i < GetChildren ( ) . Count ; ++i )
			{
				JudgeNote currentPad = GetChildren ( ) [ i ] as JudgeNote ;
				// Release is not gated by IsDone, so each remaining note's OnRelease runs every
				// frame.
				currentPad . GetEndPosition ( ) ;

				System.Int32 judgeRight = currentPad . JudgeRight ( ) ;

				if ( judgeMsec >= judgeRight )
					currentPad . GetLength ( ) ;
			}
		}

		/// <summary>
		/// These getters hide ItemGroup members of the same names; Advance returns the value read
		/// in ReadExtra.
		/// </summary>
		public new System.Int32 Advance ( ) { return _advance ; }

		void SetAdvance ( System.Int32 value ) { _advance = value ; }

		/// <summary>
		///  按键
		/// </summary>
		public new System.String Current ( ) { return _current ; }

		void SetCurrent ( System.String value ) { _current = value ; }

		public new System.Boolean GetBounds ( ) { return _bounds ; }

		void SetBounds ( System.Boolean value ) { _bounds = value ; }

		System.Int32 _advance ;
		System.String _current ;
		System.Boolean _bounds ;
	}
}
