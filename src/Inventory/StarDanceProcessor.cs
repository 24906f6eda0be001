/*
 * Runs one round of a six-track dance chart. At initialization it splits the chart into note
 * tracks and other groups, and drops notes that fall under show-time ranges. It then gives each
 * track tap, slide or flick judging, links notes that share a position across paired tracks, and
 * merges every note into one sorted store. From that store it cuts the chart into note sections
 * bounded by show-time marks. The nested triggers use those sections as thresholds for round
 * advance, countdown and all-combo effects, and the dynamic-note generator uses them to give beat
 * notes seeded random groups. Each Ultra state change then ticks the synchronizer, fires due
 * triggers and calls Relayout on the tracks in an order set by which note kind comes next on each
 * side, so OnInitialize must run before that hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using Chat;
using App.Avatars;
using Data;
using Logger = App.Avatars.Logger;

namespace Inventory
{
    /// <summary>
    /// GetInstance finds the live instance through AutoPlayRules.GetCurrent, and the nested
    /// triggers reach back through it, so their thresholds come from whichever instance is current
    /// when they are built.
    /// </summary>
    internal class StarDanceProcessor : AutoPlayRules
    {
        /// <summary>
        /// One stretch of playable notes between show-time marks, built by BuildSections from the
        /// merged store. leftMark is the first note at or after the previous show-time end, and
        /// rightMark is the last note at or before the next show-time start.
        /// </summary>
        public class NoteSection
        {
            public Mark leftMark;
            public Mark rightMark;
            public bool hasAerationNote = false;

            /// <summary>
            /// Used by DumpSections; both marks are dereferenced, so they have to be set before
            /// this is called.
            /// </summary>
            public override string ToString()
            {
                return string.Format("leftMark={0}, rightMark={1}, hasAerationNote={2}",
                    ((ChartMark)leftMark).GetPosition().ToString(),
                    ((ChartMark)rightMark).GetPosition().ToString(),
                    hasAerationNote.ToString());
            }
        }

        /// <summary>
        /// Set only in lovers mode by InitPairedPlayer and null otherwise; heart placement and
        /// firing then use the local player alone.
        /// </summary>
        private Player pairedPlayer;

        /// <summary>
        /// Comes from a Medium-tempo buff; SetDynamicNoteMultiply keeps it at 1 or more.
        /// </summary>
        private int dynamicNoteMultiply = 1;

        /// <summary>
        /// Static, so every instance shares it; IsDebugBuild also requires a Unity debug build.
        /// </summary>
        private static bool debugBuild = false;

        private GameClock clock;

        /// <summary>
        /// Chart groups whose kind is not h; Relayout is called on them on every Ultra state
        /// change.
        /// </summary>
        private ItemGroup[] otherGroups;

        /// <summary>
        /// Starts empty, so FindNoteIndex, the triggers and dynamic-note generation see zero
        /// sections if BuildSections returns early or never runs.
        /// </summary>
        private NoteSection[] sections = new NoteSection[0];

        /// <summary>
        /// The first chart group of kind j; its children are the show-time marks returned by
        /// EnumerateMarks, and it stays null when the chart has no such group.
        /// </summary>
        private TrackGroup trackGroup;

        private HitTracker hitTracker;

        private PlaybackSynchronizer synchronizer;

        /// <summary>
        /// Slot 0 is always filled; slots 1 and 2 stay null for an observer, and UpdateTriggers
        /// skips null slots.
        /// </summary>
        private MarkTrigger[] triggers = new MarkTrigger[3];

        /// <summary>
        /// Read when the instance is constructed, so it is the chart that is current at
        /// construction, not at OnInitialize.
        /// </summary>
        private ChartConfig chart = ChartConfig.current;

        /// <summary>
        /// Placeholder tracks; SetupTracks replaces all six with chart tracks unless IsDebugBuild
        /// holds, in which case they stay empty.
        /// </summary>
        private MarkTrack trackOne = new MarkTrack();

        /// <summary>
        /// Right-side tap track; its notes link to trackOne notes found at an equal position.
        /// </summary>
        private MarkTrack trackTwo = new MarkTrack();

        /// <summary>
        /// Left-side slide track; its notes get slide judges in slot First or Second depending on
        /// their lane.
        /// </summary>
        private MarkTrack trackThree = new MarkTrack();

        /// <summary>
        /// Right-side slide track; slot Third or Fourth by lane, with links to trackThree at equal
        /// positions.
        /// </summary>
        private MarkTrack trackFour = new MarkTrack();

        /// <summary>
        /// Left-side flick track, taken from index 4 of the kind-h groups.
        /// </summary>
        private MarkTrack trackFive = new MarkTrack();

        /// <summary>
        /// Right-side flick track, taken from index 5, with links to trackFive at equal positions.
        /// </summary>
        private MarkTrack trackSix = new MarkTrack();

        /// <summary>
        /// The smaller of the two tap tracks' next positions; int.MaxValue means neither track has
        /// a current note, and RegisterMark can overwrite it directly.
        /// </summary>
        private int nextTapPosition = 0;

        /// <summary>
        /// Per-track next positions hold int.MaxValue when the track's Current() is null;
        /// OnStateChanged compares them to decide which note kind comes first on each side.
        /// </summary>
        private int nextTrackOnePosition = 0;

        private int nextTrackTwoPosition = 0;

        /// <summary>
        /// The smaller of the two slide tracks' next positions.
        /// </summary>
        private int nextSlidePosition = 0;

        private int nextTrackThreePosition = 0;

        private int nextTrackFourPosition = 0;

        /// <summary>
        /// The smaller of the two flick tracks' next positions.
        /// </summary>
        private int nextFlickPosition = 0;

        private int nextTrackFivePosition = 0;

        private int nextTrackSixPosition = 0;

        private bool autoPlay = false;

        /// <summary>
        /// Total hearts spawned by SpawnHearts; nothing in this class lowers it.
        /// </summary>
        private int heartCount = 0;

        /// <summary>
        /// Show-time marks, one per section at the same index as sections; empty when the store
        /// holds no notes.
        /// </summary>
        private ShowTimeMark[] noteMarks;

        /// <summary>
        /// Goes up by one each time ComboStepTrigger fires.
        /// </summary>
        private int currentNoteIndex = 0;

        /// <summary>
        /// Set by CountdownTrigger to the clock's DeltaTime when it fires.
        /// </summary>
        private int targetNoteIndex = 0;

        /// <summary>
        /// NoteScale() seconds converted to chart positions and truncated to an int.
        /// </summary>
        private int baseCombo;

        /// <summary>
        /// Seconds value from the BPM curve in ComputeNormalScale or ComputeEasyScale; it also
        /// scales judge windows marked isDependOnBpm.
        /// </summary>
        private float noteScale;

        /// <summary>
        /// Judge window limits in chart positions, set by LoadJudgeSections; they stay 0 if that
        /// method returns early.
        /// </summary>
        private int leftLimit;

        private int rightLimit;

        private int topLimit;

        /// <summary>
        /// Earliest upcoming note position of any kind, maintained by InitNextPositions and
        /// RegisterMark.
        /// </summary>
        private int bottomLimit;

        private float fadeOutTime;

        private bool perfectMode;

        /// <summary>
        /// Every note of the six tracks in one list sorted by ChartMarkComparer; BuildSections
        /// searches it with GetFloor and GetCeil.
        /// </summary>
        private MarkTrack markStore;

        /// <summary>
        /// Holds the config's NoteBaseScale value.
        /// </summary>
        private float trackSpeed;

        /// <summary>
        /// Local player's position at initialization; stays the zero vector when the player has no
        /// transform.
        /// </summary>
        private Vector3 anchorPosition;

        private AerationHandler judgeHolder;

        private int playerIndex = 0;

        /// <summary>
        /// Only the synchronizer is created here; its Initialize call and all tracks, sections and
        /// limits wait for OnInitialize.
        /// </summary>
        public StarDanceProcessor()
        {
            this.synchronizer = new PlaybackSynchronizer();
        }

        /// <summary>
        /// Solo play holds when the session is local or has exactly one player. Dynamic notes and
        /// the multiplier are applied only when at least one session buff exists; otherwise the
        /// multiplier stays 1. This runs after BuildSections, because generation walks the
        /// sections.
        /// </summary>
        private void SetupDynamicNotes()
        {
            this.SetSolo(base.IsLocal() || base.GetPlayers().Length == 1);

            SessionBuffs buffOwner = SessionBuffs.GetInstance();
            if (buffOwner != null && buffOwner.GetBuffCount() > 0)
            {
                GenerateDynamicNotes();
                ApplyBuffMultiplier();
            }
        }

        /// <summary>
        /// Looks only at the first buff listed under Tempo.Medium. SetDynamicNoteMultiply takes an
        /// int, so inc_ratio / 100 is integer division: inc_ratio 150 gives 1 + 1 = 2, while
        /// inc_ratio 50 gives 1 + 0 = 1.
        /// </summary>
        private void ApplyBuffMultiplier()
        {
            System.Collections.Generic.SortedDictionary<Tempo, System.Collections.Generic.List<LANRAREL.Rpcdata.Buff>> buffMap = SessionBuffs.GetInstance().BuffsByTempo;
            System.Collections.Generic.List<LANRAREL.Rpcdata.Buff> buffs = buffMap.Get(Tempo.Medium);
            // With no buff at that tempo, or no matching template, the multiplier is left
            // unchanged.
            if (buffs != null && buffs.Count > 0)
            {
                LANRAREL.Rpcdata.Buff buff = buffs[0];
                Metadata.BuffTemplate template = Metadata.Template.GetValue(buff.itemid) as Metadata.BuffTemplate;
                if (template != null)
                {
                    SetDynamicNoteMultiply(1 + template.inc_ratio / 100);
                    Logger.Info("DynamicNoteMutiply={0}, item.inc_ratio={1}", GetDynamicNoteMultiply().ToString(), template.inc_ratio.ToString());
                }
            }
        }

        /// <summary>
        /// Fills marks with trackOne and trackTwo notes whose position lies in [start, end) and
        /// sits exactly on a beat: a note at 2 × TicksPerBeat qualifies, and one half a beat later
        /// does not. Each track is scanned from FindCeilIndex(start) and stops at the first note at
        /// or past end, which relies on the track being sorted. The list is cleared first, and
        /// trackOne notes come before trackTwo notes rather than being merged by position.
        /// </summary>
        private void CollectBeatMarks(List<Mark> marks, int start, int end)
        {
            marks.Clear();

            int first = this.trackOne.FindCeilIndex(start);
            List<ChartMark> items = this.trackOne.GetChildren();
            int count = items.Count;
            for (int i = first; i < count; i++)
            {
                Mark mark = items[i] as Mark;
                if(((ChartMark)mark).GetPosition() >= end)
                {
                    break;
                }
                if (((ChartMark)mark).GetPosition() % GameClock.TicksPerBeat == 0)
                {
                    marks.Add(mark);
                }
            }

            first = this.trackTwo.FindCeilIndex(start);
            items = this.trackTwo.GetChildren();
            count = items.Count;
            for (int j = first; j < count; j++)
            {
                Mark mark = items[j] as Mark;
                if(((ChartMark)mark).GetPosition() >= end)
                {
                    break;
                }
                if (((ChartMark)mark).GetPosition() % GameClock.TicksPerBeat == 0)
                {
                    marks.Add(mark);
                }
            }
        }

        /// <summary>
        /// Treats note_groups as a cumulative distribution: roll is compared with each probability
        /// and reduced by it on a miss. With probabilities 0.2 and 0.5 and a roll of 0.6, the first
        /// check fails, roll becomes 0.4, and the second group is applied. A roll above the sum of
        /// all probabilities applies no group.
        /// </summary>
        private void AssignNoteGroup(Mark mark, Metadata.DynamicNoteTemplate template, float roll)
        {
            foreach (Metadata.DynamicNoteTemplate.NoteGroupInfo groupInfo in template.note_groups)
            {
                float probability = groupInfo.properbility;
                if(roll <= probability)
                {
                    mark.ApplyNoteGroup(groupInfo.group);
                    break;
                }
                roll -= probability;
            }
        }

        /// <summary>
        /// With fewer picks than marks, chooses pickCount distinct marks. Each round draws an index
        /// among the remaining slots and overwrites that slot with the last remaining mark, so no
        /// mark is picked twice; with 5 marks and 2 picks, the first index comes from 0..4 and the
        /// second from 0..3. Otherwise every mark gets a group and indexRandom is not drawn from.
        /// The marks list is reordered in place.
        /// </summary>
        private void AssignNoteGroups(List<Mark> marks, int pickCount, Metadata.DynamicNoteTemplate template, SeededRandom indexRandom, SeededRandom groupRandom)
        {
            int count = marks.Count;
            if (pickCount < count)
            {
                for (int i = 0; i < pickCount; i++)
                {
                    int remaining = count - i;
                    int index = (int)(indexRandom.NextUInt() % remaining);
                    Mark picked = marks[index];
                    marks[index] = marks[remaining - 1];
                    float roll = groupRandom.NextFloat();
                    AssignNoteGroup(picked, template, roll);
                }
            }
            else
            {
                foreach (Mark mark in marks)
                {
                    float roll = groupRandom.NextFloat();
                    AssignNoteGroup(mark, template, roll);
                }
            }
        }

        /// <summary>
        /// Each section takes one triggerRandom draw that decides how many of its beat notes
        /// receive a note group; those notes are then chosen and grouped with the two seeded
        /// streams. A missing template logs an error and leaves ScoreAddition and every note
        /// untouched.
        /// </summary>
        private void GenerateDynamicNotes()
        {
            Metadata.DynamicNoteTemplate template = FindDynamicNoteTemplate();
            if(template == null)
            {
                Logger.Error("DynamicNoteTemplate is null");
                return;
            }
            HitCurve curve = HitCurve.GetInstance();
            // The trigger stream depends only on the curve seed. The group stream's seed also adds
            // the local player's GetRoleId() value, so group choices can differ between players while the
            // counts per section do not.
            SeededRandom triggerRandom = new SeededRandom(curve.GetSeed());
            LocalPlayer localPlayer = LocalPlayer.GetInstance();
            SeededRandom groupRandom = new SeededRandom((uint)(curve.GetSeed() + localPlayer.GetRoleId()));
            // Set before any section is processed, even if no section ends up with picks.
            DynamicNoteSettings.GetInstance().ScoreAddition = template.score_addition;
            List<Mark> beatMarks = new List<Mark>();
            for (int i = 0; i < this.sections.Length; i++)
            {
                NoteSection section = this.sections[i];
                Metadata.DynamicNoteTemplate.TriggerInfo triggerInfo = template.trigger_info;
                float roll = triggerRandom.NextFloat();
                float[] probabilities = triggerInfo.properbilities;
                int pickCount = 0;
                // Index j of the first bucket the roll lands in becomes the pick count. With
                // properbilities 0.5, 0.3 and 0.2 and a roll of 0.65, the roll exceeds 0.5 and
                // drops to 0.15, which is ≤ 0.3, so pickCount is 1. Landing in bucket 0, or a roll
                // past the total, leaves pickCount 0 and the section is skipped.
                for (int j = 0; j < probabilities.Length; j++)
                {
                    float probability = probabilities[j];
                    if(roll <= probability)
                    {
                        pickCount = j;
                        break;
                    }
                    roll -= probability;
                }
                if (pickCount > 0)
                {
                    // The range is [left mark position, right mark end position); beatMarks is
                    // reused across sections because CollectBeatMarks clears it.
                    CollectBeatMarks(beatMarks, ((ChartMark)section.leftMark).GetPosition(), ((ChartMark)section.rightMark).GetEndPosition());
                    // Passing triggerRandom as the index source means picks consume trigger draws,
                    // so the next section's roll depends on this section's pick and mark counts.
                    AssignNoteGroups(beatMarks, pickCount, template, triggerRandom, groupRandom);
                }
            }
        }

        /// <summary>
        /// Returns the template of the first lookup entry whose game_mode equals 10. It returns
        /// null when the session or config is missing, no entry matches, or the template is of
        /// another type.
        /// </summary>
        private Metadata.DynamicNoteTemplate FindDynamicNoteTemplate()
        {
            GameSession session = GameSession.Instance();
            Metadata.DynamicNoteLookupConfig lookup = Metadata.Config.Item<Metadata.DynamicNoteLookupConfig>();

            if (session != null && lookup != null && lookup.items != null)
            {
                int gameMode = 10;
                foreach (Metadata.DynamicNoteLookupConfig.ModeEntry item in lookup.items)
                {
                    if (item != null && item.game_mode == gameMode)
                    {
                        return Metadata.Template.GetValue(item.id_dynamic_note_template) as Metadata.DynamicNoteTemplate;
                    }
                }
            }
            return null;
        }

        public int GetDynamicNoteMultiply()
        {
            return this.dynamicNoteMultiply;
        }

        /// <summary>
        /// Clamps to at least 1, so zero or a negative value stores 1.
        /// </summary>
        private void SetDynamicNoteMultiply(int value)
        {
            this.dynamicNoteMultiply = Math.Max(1, value);
        }

        public bool IsAutoPlay()
        {
            return this.autoPlay;
        }
        
        public void SetAutoPlay(bool value)
        {
            this.autoPlay = value;
        }

        /// <summary>
        /// Acts only in lovers mode; otherwise pairedPlayer keeps its value, which is null on a
        /// fresh instance.
        /// </summary>
        private void InitPairedPlayer()
        {
            GameOptions options = GameOptions.GetInstance();
            if (!options.GetIsLoversMode())
            {
                return;
            }

            this.pairedPlayer = this.FindPairedPlayer();
        }

        /// <summary>
        /// Returns the first roster entry other than the local player whose status matches the
        /// session's GetTeam() value, or null when there is none.
        /// </summary>
        private Player FindPairedPlayer()
        {
            int status = (int)GameSession.Instance().GetTeam();
            LocalPlayer localPlayer = LocalPlayer.GetInstance();
            foreach (PlayerRecord record in RoleRoster.Instance())
            {
                if (record.RoleId != localPlayer.GetRoleId() && record.Status == status)
                {
                    return PlayerManager.GetInstance().GetPlayer(record.RoleId);
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the midpoint of the local and paired players when both transforms exist, e.g.
        /// (0,0,0) and (4,2,0) give (2,1,0). Without a partner it gives the local position, and
        /// without a local transform it gives the zero vector.
        /// </summary>
        private Vector3 GetHeartCenter()
        {
            LocalPlayer localPlayer = LocalPlayer.GetInstance();
            Transform transform = localPlayer.GetTransform();
            if(null == transform)
            {
                return Vector3.zero;
            }

            Vector3 center = transform.position;
            if(null != this.pairedPlayer && null != this.pairedPlayer.GetTransform())
            {
                center = (center + this.pairedPlayer.GetTransform().position) * 0.5f;
            }
            return center;
        }
        
        /// <summary>
        /// Does nothing for a count of zero or less, or when the local player has no transform.
        /// Each heart lands within ±15 on x and ±5 on y of the local player, 2 units further along
        /// z, and heartCount then grows by count.
        /// </summary>
        public void SpawnHearts(int count)
        {
            LocalPlayer localPlayer = LocalPlayer.GetInstance();
            Transform transform = localPlayer.GetTransform();
            if(null == transform || count <= 0)
            {
                return;
            }

            Vector3 origin = transform.position;
            MBStarResource resource = MBStarResource.Instance;
            for (int i = 0; i < count; i++)
            {
                float x = UnityEngine.Random.Range(-15f, 15f) + origin.x;
                float y = UnityEngine.Random.Range(-5f, 5f) + origin.y;
                Vector3 position = new Vector3(x, y, origin.z + 2f);
                resource.CreateOneFloatingHeart(position);
            }
            SetHeartCount(this.HeartCount() + count);
        }
        
        /// <summary>
        /// Fires every floating heart from the local transform; the target is null when no partner
        /// is set.
        /// </summary>
        public void FireHearts()
        {
            LocalPlayer localPlayer = LocalPlayer.GetInstance();
            Transform source = localPlayer.GetTransform();
            Transform target = null;
            if(null != this.pairedPlayer)
            {
                target = this.pairedPlayer.GetTransform();
            }
            MBStarResource resource = MBStarResource.Instance;
            resource.FireAllHearts(source, target);
        }

        public int HeartCount()
        {
            return this.heartCount;
        }

        private void SetHeartCount(int value)
        {
            this.heartCount = value;
        }

        /// <summary>
        /// BuildSections must run first: each trigger's constructor starts its threshold iterator,
        /// which reads GetNoteSections through GetInstance at that moment. If GetInstance does not
        /// yet return this instance, the trigger sees only the int.MaxValue sentinel and never
        /// fires.
        /// </summary>
        private void CreateTriggers()
        {
            BuildSections();

            this.triggers[0] = new ComboStepTrigger();
            if (!base.IsObserving())
            {
                this.triggers[1] = new CountdownTrigger();
                this.triggers[2] = new ComboAllTrigger();
            }
        }

        /// <summary>
        /// With no notes in the store it logs an error, sets noteMarks empty and leaves sections as
        /// they were. Otherwise it builds a temporary group of show-time marks plus an end marker
        /// placed a fixed offset past the last note's end, so the final section always has a
        /// show-time mark to close on.
        /// </summary>
        private void BuildSections()
        {
            List<ChartMark> marks = this.MarkStore().GetChildren();
            if (marks.Count == 0)
            {
                SetNoteMarks(new ShowTimeMark[0]);
                Logger.Error("noteMarks.Count = 0");
                return;
            }

            TrackGroup showTimeGroup = new TrackGroup();
            showTimeGroup.GetChildren().AddRange(this.EnumerateMarks());
            Mark lastMark = marks[marks.Count - 1] as Mark;
            List<ChartMark> groupItems = showTimeGroup.GetChildren();
            ShowTimeMark endMark = new ShowTimeMark();
            endMark.SetPosition(((ChartMark)lastMark).GetEndPosition() + 19840126);
            endMark.SetLength(318);
            // The end marker exists only in this temporary group, not in trackGroup.
            groupItems.Add(endMark);

            List<NoteSection> sectionList = new List<NoteSection>();
            List<ShowTimeMark> showTimeMarks = new List<ShowTimeMark>();
            Mark sectionStart = marks[0] as Mark;
            // Each step takes the first show-time mark at or after the section start. The section
            // ends at the last note at or before that mark, and the next section starts at the
            // first note at or after the mark's end. For example, notes up to 3840 with a
            // show-time mark at 1920..2880 give one section ending at or before 1920 and the next
            // starting at or after 2880. The loop stops when no note follows a show-time end.
            while(sectionStart != null)
            {
                ShowTimeMark showTime = showTimeGroup.GetCeil(((ChartMark)sectionStart).GetPosition()) as ShowTimeMark;
                Mark sectionEnd = this.MarkStore().GetFloor(((ChartMark)showTime).GetPosition()) as Mark;
                sectionList.Add(new NoteSection() { leftMark = sectionStart, rightMark = sectionEnd });
                showTimeMarks.Add(showTime);
                sectionStart = this.MarkStore().GetCeil(((ChartMark)showTime).GetEndPosition()) as Mark;
            }
            this.sections = sectionList.ToArray();
            SetNoteMarks(showTimeMarks.ToArray());
        }

        /// <summary>
        /// Maps a position to the section whose left mark starts at or before it. An exact hit
        /// returns that index; otherwise ~index is the insertion point, and subtracting 1 selects
        /// the previous section. With sections starting at 0, 960 and 1920, position 1000 gives
        /// insertion point 2 and result 1, and a position below 0 gives -1. This relies on
        /// BuildSections producing sections in ascending order.
        /// </summary>
        public int FindNoteIndex(int position)
        {
            int index = ExtendedBinarySearch.BinarySearch(this.sections, position, (section) => { return ((ChartMark)section.leftMark).GetPosition(); });
            
            if (index < 0)
            {
                index = ~index - 1;
            }
            return index;
        }

        /// <summary>
        /// Skipped until OnInitialize sets the clock. Every trigger gets the clock's DeltaTime as
        /// its tick and fires at most once per call, so several thresholds passed at once are
        /// handled over the following calls.
        /// </summary>
        private void UpdateTriggers()
        {
            if (this.clock == null)
            {
                return;
            }
            int tick = this.clock.DeltaTime;
            foreach (MarkTrigger trigger in this.triggers)
            {
                if (trigger != null)
                {
                    trigger.Check(tick);
                }
            }
        }

        /// <summary>
        /// Logs one line per section: the index, ". ", then NoteSection.ToString.
        /// </summary>
        private void DumpSections()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < this.sections.Length; i++)
            {
                builder.Append(i.ToString());
                builder.Append(". ");
                NoteSection section = this.sections[i];
                builder.Append(section);
                builder.Append("\n");
            }
            Logger.Info(builder.ToString());
        }
        
        public NoteSection[] GetNoteSections()
        {
            return this.sections;
        }
        
        public ShowTimeMark[] NoteMarks()
        {
            return this.noteMarks;
        }

        private void SetNoteMarks(ShowTimeMark[] value)
        {
            this.noteMarks = value;
        }

        public int CurrentNoteIndex()
        {
            return this.currentNoteIndex;
        }

        private void SetCurrentNoteIndex(int value)
        {
            this.currentNoteIndex = value;
        }

        public int TargetNoteIndex()
        {
            return this.targetNoteIndex;
        }

        private void SetTargetNoteIndex(int value)
        {
            this.targetNoteIndex = value;
        }
        
        /// <summary>
        /// The pause is skipped entirely while ChartSession.GetInstance().IsLocal() holds.
        /// </summary>
        public override void OnPause()
        {
            if (ChartSession.GetInstance().IsLocal())
            {
                return;
            }
            base.OnPause();
            this.synchronizer.RefreshPlayers();
        }

        /// <summary>
        /// Base resume runs before the synchronizer re-reads the players.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            this.synchronizer.RefreshPlayers();
        }

        /// <summary>
        /// The synchronizer refreshes its players after the base tick, on every tick.
        /// </summary>
        public override void OnTick(long time)
        {
            base.OnTick(time);
            this.synchronizer.RefreshPlayers();
        }

        /// <summary>
        /// Random mode and lovers mode both show the star logo; other modes show nothing here.
        /// </summary>
        public override void OnStart()
        {
            GameOptions options = GameOptions.GetInstance();
            if(options.GetIsRandomMode())
            {
                PlayRoomController playRoom = UIControllerProvider.GetPlayRoomController();
                playRoom.ShowStarLogo(true);
            }
            else if(options.GetIsLoversMode())
            {
                PlayRoomController playRoom = UIControllerProvider.GetPlayRoomController();
                playRoom.ShowStarLogo(true);
            }
        }
        
        /// <summary>
        /// Ends the hit tracker when one exists, then shows chapter info for stage sessions and
        /// music info otherwise.
        /// </summary>
        public override void OnStop()
        {
            if (this.hitTracker != null)
            {
                this.hitTracker.End();
            }
            if (GameSession.Instance().IsStage())
            {
                PlayRoomController playRoom = UIControllerProvider.GetPlayRoomController();
                playRoom.ShowChapterInfo(true);
            }
            else
            {
                PlayRoomController playRoom = UIControllerProvider.GetPlayRoomController();
                playRoom.ShowMusicInfo(true);
            }
        }

        /// <summary>
        /// The order matters. The clock comes before scale computation, and the scale comes before
        /// LoadJudgeSections because BPM-dependent windows read NoteScale. trackGroup is found
        /// before RemoveShowTimeRanges, which reads it through EnumerateMarks. Removal runs before
        /// SetupTracks, so dropped notes are never judged, linked or stored. SetupTracks fills the
        /// store before CreateTriggers builds sections, and sections exist before
        /// SetupDynamicNotes.
        /// </summary>
        protected override void OnInitialize()
        {
            this.clock = GameClock.GetInstance();
            this.SetMarkStore(new MarkTrack());
            LoadConfig();

            if (GameOptions.GetInstance().GetIsTouchMode())
            {
                ComputeEasyScale();
            }
            else
            {
                ComputeNormalScale();
            }

            this.LoadJudgeSections();
            this.InitPairedPlayer();

            List<MarkTrack> tracks = new List<MarkTrack>();
            List<ItemGroup> others = new List<ItemGroup>();
            // Chart order is kept: the kind-h groups form the array that SetupTracks indexes, so
            // the chart needs at least six of them.
            foreach (ItemGroup group in this.chart)
            {
                if (group.GetKind() == ItemKind.h)
                {
                    tracks.Add((MarkTrack)group);
                }
                else
                {
                    others.Add(group);
                }
            }
            MarkTrack[] trackArray = tracks.ToArray();
            this.otherGroups = others.ToArray();
            
            // Only the first kind-j group is used.
            foreach (ItemGroup group in this.chart)
            {
                if (group.GetKind() == ItemKind.j)
                {
                    this.trackGroup = (TrackGroup)group;
                    break;
                }
            }
            this.SetJudgeHolder(AerationHandler.CreateForCurrentMode());
            RemoveShowTimeRanges(trackArray);
            SetupTracks(trackArray);

            InitNextPositions();

            this.synchronizer.Initialize();

            // Applies speeds to the chart tracks assigned by SetupTracks; under IsDebugBuild it
            // applies them to the empty placeholders instead.
            this.trackOne.ApplySpeeds();
            this.trackTwo.ApplySpeeds();
            this.trackThree.ApplySpeeds();
            this.trackFour.ApplySpeeds();
            this.trackFive.ApplySpeeds();
            this.trackSix.ApplySpeeds();
            this.CreateTriggers();

            this.JudgeHolder().OnEnd();

            // Dynamic notes are skipped on the same GetIsTouchMode() branch that selects the easy scale.
            if (!GameOptions.GetInstance().GetIsTouchMode())
            {
                this.SetupDynamicNotes();
            }
            // A hit tracker exists only when HitTracking.IsEnabled(); JudgeInput, OnStateChanged
            // and OnStop each check it for null.
            if (HitTracking.IsEnabled())
            {
                this.hitTracker = new HitTracker();
            }

            LocalPlayer localPlayer = LocalPlayer.GetInstance();
            if(null != localPlayer.GetTransform())
            {
                this.SetAnchorPosition(localPlayer.GetTransform().position);
            }

            PlayRoomController playRoom = UIControllerProvider.GetPlayRoomController();
            playRoom.InitMaxRound();
        }

        /// <summary>
        /// Reads the kind-h groups by index, 0–3 through SlotKind and 4 and 5 directly, so the
        /// array needs at least six entries. Under IsDebugBuild it returns without touching
        /// anything, leaving the placeholder tracks and an empty store.
        /// </summary>
        private void SetupTracks(MarkTrack[] tracks)
        {
            if (IsDebugBuild())
            {
                return;
            }
            // Left tap track: each note becomes a Tap and gets a judge with no extra argument.
            this.trackOne = tracks[(int)StarDanceProcessor.SlotKind.First];
            foreach (Mark mark in this.trackOne)
            {
                mark.SetKind(NoteJudge.NoteKind.Tap);
                mark.SetupJudge(mark.GameSettings(), null);
            }
            // For each right-side tap note, an exact match in trackOne (binary search index ≥ 0)
            // marks both notes as released and links them to each other; a miss leaves the note
            // unlinked. The search needs trackOne sorted by position.
            this.trackTwo = tracks[(int)StarDanceProcessor.SlotKind.Second];
            foreach (Mark mark in this.trackTwo)
            {
                mark.SetKind(NoteJudge.NoteKind.Tap);
                mark.SetupJudge(mark.GameSettings(), null);
                mark.SetPosition(1);
                List<ChartMark> pairMarks = this.trackOne.GetChildren();
                int position = ((ChartMark)mark).GetPosition();
                int index = ExtendedBinarySearch.BinarySearch(pairMarks, position, (item) => { return item.GetPosition(); });
                if (index >= 0)
                {
                    Mark pair = this.trackOne.GetChildren()[index] as Mark;
                    mark.SetReleased(true);
                    mark.SetLinkedMark(pair);
                    pair.SetReleased(true);
                    pair.SetLinkedMark(mark);
                }
            }
            // Slide judges are set by lane: lane h gets slot First and lane c gets slot Second;
            // notes in any other lane become Slide but get no slide judge.
            this.trackThree = tracks[(int)StarDanceProcessor.SlotKind.Third];
            foreach (Mark mark in this.trackThree)
            {
                mark.SetKind(NoteJudge.NoteKind.Slide);
                if (mark.GameSettings().GetLane() == NoteData.NoteLane.h)
                {
                    mark.SetupSlideJudge(NoteJudge.SlotKind.First, mark.GameSettings());
                }
                else if (mark.GameSettings().GetLane() == NoteData.NoteLane.c)
                {
                    mark.SetupSlideJudge(NoteJudge.SlotKind.Second, mark.GameSettings());
                }
            }
            // Same lane rule with slots Third and Fourth, followed by the same exact-position
            // linking against trackThree.
            this.trackFour = tracks[(int)StarDanceProcessor.SlotKind.Fourth];
            foreach (Mark mark in this.trackFour)
            {
                mark.SetKind(NoteJudge.NoteKind.Slide);
                if (mark.GameSettings().GetLane() == NoteData.NoteLane.h)
                {
                    mark.SetupSlideJudge(NoteJudge.SlotKind.Third, mark.GameSettings());
                }
                else if (mark.GameSettings().GetLane() == NoteData.NoteLane.c)
                {
                    mark.SetupSlideJudge(NoteJudge.SlotKind.Fourth, mark.GameSettings());
                }
                mark.SetPosition(1);
                List<ChartMark> pairMarks = this.trackThree.GetChildren();
                int position = ((ChartMark)mark).GetPosition();
                int index = ExtendedBinarySearch.BinarySearch(pairMarks, position, (item) => { return item.GetPosition(); });
                if (index >= 0)
                {
                    Mark pair = this.trackThree.GetChildren()[index] as Mark;
                    mark.SetReleased(true);
                    mark.SetLinkedMark(pair);
                    pair.SetReleased(true);
                    pair.SetLinkedMark(mark);
                }
            }
            // Flick tracks sit at indices 4 and 5; trackSix links to trackFive the same way as the
            // other right-side tracks.
            this.trackFive = tracks[4];
            foreach (Mark mark in this.trackFive)
            {
                mark.SetKind(NoteJudge.NoteKind.Flick);
                mark.SetupJudge(mark.GameSettings(), null);
            }
            this.trackSix = tracks[5];
            foreach (Mark mark in this.trackSix)
            {
                mark.SetKind(NoteJudge.NoteKind.Flick);
                mark.SetupJudge(mark.GameSettings(), null);
                mark.SetPosition(1);
                List<ChartMark> pairMarks = this.trackFive.GetChildren();
                int position = ((ChartMark)mark).GetPosition();
                int index = ExtendedBinarySearch.BinarySearch(pairMarks, position, (item) => { return item.GetPosition(); });
                if (index >= 0)
                {
                    Mark pair = this.trackFive.GetChildren()[index] as Mark;
                    mark.SetReleased(true);
                    mark.SetLinkedMark(pair);
                    pair.SetReleased(true);
                    pair.SetLinkedMark(mark);
                }
            }
            // MarkStore receives every note from all six tracks, sorted with the ChartMarkComparer, so
            // that GetFloor and GetCeil in BuildSections search one ordered list.
            ChartMarkComparer comparer = new ChartMarkComparer(); 

            List<ChartMark> allMarks = new List<ChartMark>();
            allMarks.AddRange(this.trackOne.GetChildren());
            allMarks.AddRange(this.trackTwo.GetChildren());
            allMarks.AddRange(this.trackThree.GetChildren());
            allMarks.AddRange(this.trackFour.GetChildren());
            allMarks.AddRange(this.trackFive.GetChildren());
            allMarks.AddRange(this.trackSix.GetChildren());
            // Sorting after concatenation merges the six per-track lists; AddRange appends them to
            // the fresh MarkTrack that OnInitialize just stored.
            allMarks.Sort(comparer);
            this.MarkStore().GetChildren().AddRange(allMarks);
        }

        /// <summary>
        /// For each show-time mark, removes from every track the notes in [position, position +
        /// length). A show-time mark at 1920 with length 960 removes notes at 1920 through 2879 and
        /// keeps a note at 2880. With no trackGroup, nothing is removed.
        /// </summary>
        private void RemoveShowTimeRanges(MarkTrack[] tracks)
        {
            foreach (ChartMark showTime in this.EnumerateMarks())
            {
                int left = showTime.GetPosition();
                int right = showTime.GetPosition() + showTime.GetLength();
                tracks.ForEach(
                    (track) =>
                    {
                        track.GetChildren().RemoveAll((item) =>
                            {
                                return (item.GetPosition() >= left && item.GetPosition() < right);
                            }
                        );
                    }
                );
            }
        }

        /// <summary>
        /// Reads each track's Current() mark, using int.MaxValue for an empty track so Math.Min
        /// ignores it. Each pair gives the next tap, slide and flick positions, and bottomLimit
        /// becomes the smallest of the three, or int.MaxValue when every track is empty.
        /// </summary>
        private void InitNextPositions()
        {
            this.nextTrackOnePosition = int.MaxValue;
            ChartMark tapMark = this.trackOne.Current();
            if (null != tapMark)
            {
                this.nextTrackOnePosition = tapMark.GetPosition();
            }
            this.nextTrackTwoPosition = int.MaxValue;
            tapMark = this.trackTwo.Current();
            if (null != tapMark)
            {
                this.nextTrackTwoPosition = tapMark.GetPosition();
            }
            this.nextTapPosition = Math.Min(this.nextTrackOnePosition, this.nextTrackTwoPosition);

            this.nextTrackThreePosition = int.MaxValue;
            ChartMark slideMark = this.trackThree.Current();
            if (null != slideMark)
            {
                this.nextTrackThreePosition = slideMark.GetPosition();
            }
            this.nextTrackFourPosition = int.MaxValue;
            slideMark = this.trackFour.Current();
            if (null != slideMark)
            {
                this.nextTrackFourPosition = slideMark.GetPosition();
            }
            this.nextSlidePosition = Math.Min(this.nextTrackThreePosition, this.nextTrackFourPosition);

            this.nextTrackFivePosition = int.MaxValue;
            ChartMark flickMark = this.trackFive.Current();
            if (null != flickMark)
            {
                this.nextTrackFivePosition = flickMark.GetPosition();
            }
            this.nextTrackSixPosition = int.MaxValue;
            flickMark = this.trackSix.Current();
            if (null != flickMark)
            {
                this.nextTrackSixPosition = flickMark.GetPosition();
            }
            this.nextFlickPosition = Math.Min(this.nextTrackFivePosition, this.nextTrackSixPosition);
            SetBottomLimit(Math.Min(this.nextTapPosition, this.nextSlidePosition));
            SetBottomLimit(Math.Min(BottomLimit(), this.nextFlickPosition));
        }

        /// <summary>
        /// Same per-track refresh as InitNextPositions but leaves bottomLimit alone; it runs on
        /// each judged frame before the side order is chosen.
        /// </summary>
        private void RefreshNextPositions()
        {
            this.nextTrackOnePosition = int.MaxValue;
            ChartMark tapMark = this.trackOne.Current();
            if (null != tapMark)
            {
                this.nextTrackOnePosition = tapMark.GetPosition();
            }
            this.nextTrackTwoPosition = int.MaxValue;
            tapMark = this.trackTwo.Current();
            if (null != tapMark)
            {
                this.nextTrackTwoPosition = tapMark.GetPosition();
            }
            this.nextTapPosition = Math.Min(this.nextTrackOnePosition, this.nextTrackTwoPosition);

            this.nextTrackThreePosition = int.MaxValue;
            ChartMark slideMark = this.trackThree.Current();
            if (null != slideMark)
            {
                this.nextTrackThreePosition = slideMark.GetPosition();
            }
            this.nextTrackFourPosition = int.MaxValue;
            slideMark = this.trackFour.Current();
            if (null != slideMark)
            {
                this.nextTrackFourPosition = slideMark.GetPosition();
            }
            this.nextSlidePosition = Math.Min(this.nextTrackThreePosition, this.nextTrackFourPosition);

            this.nextTrackFivePosition = int.MaxValue;
            ChartMark flickMark = this.trackFive.Current();
            if (null != flickMark)
            {
                this.nextTrackFivePosition = flickMark.GetPosition();
            }
            this.nextTrackSixPosition = int.MaxValue;
            flickMark = this.trackSix.Current();
            if (null != flickMark)
            {
                this.nextTrackSixPosition = flickMark.GetPosition();
            }
            this.nextFlickPosition = Math.Min(this.nextTrackFivePosition, this.nextTrackSixPosition);
        }

        /// <summary>
        /// Ignores every state except Ultra. On Ultra it ticks the synchronizer, calls Relayout on
        /// the non-note groups and checks the triggers before any judging.
        /// </summary>
        protected override void OnStateChanged(Quality state)
        {
            if(state != Quality.Ultra)
            {
                return;
            }

            this.synchronizer.Tick();
            foreach (ItemGroup group in this.otherGroups)
            {
                group.Relayout();
            }
            UpdateTriggers();
            
            // Judging and relayout run only when base.IsObserving() is false and the session response is not
            // Ok.
            if (!base.IsObserving() && GameSession.Instance().GetResult() != Response.Ok)
            {
                RefreshNextPositions();
                // The left side is tracks one, three and five; the right side is two, four and
                // six. Ties go to the slide, and flick beats tap on a tie. For example, left tap
                // 960, slide 960 and flick 1920 give slideFirstLeft true and flickFirstLeft false,
                // so RelayoutLeftTracks runs three, one, five.
                bool slideFirstLeft = this.nextTrackThreePosition <= Math.Min(this.nextTrackOnePosition, this.nextTrackFivePosition);
                bool slideFirstRight = this.nextTrackFourPosition <= Math.Min(this.nextTrackTwoPosition, this.nextTrackSixPosition);
                NoteJudge.PollButtons(slideFirstLeft, slideFirstRight);
                bool flickFirstLeft = this.nextTrackFivePosition <= this.nextTrackOnePosition;
                bool flickFirstRight = this.nextTrackSixPosition <= this.nextTrackTwoPosition;

                RelayoutTracks(slideFirstLeft, flickFirstLeft, slideFirstRight, flickFirstRight);
                if(null != this.hitTracker)
                {
                    // Recorded hits are flushed once per judged frame, after the relayout.
                    this.hitTracker.Flush();
                }
            }
        }

        private void RelayoutTracks(bool slideFirstLeft, bool flickFirstLeft, bool slideFirstRight, bool flickFirstRight)
        {
            RelayoutLeftTracks(slideFirstLeft, flickFirstLeft);
            RelayoutRightTracks(slideFirstRight, flickFirstRight);
        }

        /// <summary>
        /// The slide track goes first when its next note is no later than the tap and flick notes,
        /// and last otherwise. Between tap and flick, the earlier one goes first, with flick
        /// winning ties.
        /// </summary>
        private void RelayoutLeftTracks(bool slideFirst, bool flickFirst)
        {
            if (slideFirst)
            {
                this.trackThree.Relayout();
                if (flickFirst)
                {
                    this.trackFive.Relayout();
                    this.trackOne.Relayout();
                }
                else
                {
                    this.trackOne.Relayout();
                    this.trackFive.Relayout();
                }
            }
            else
            {
                if (flickFirst)
                {
                    this.trackFive.Relayout();
                    this.trackOne.Relayout();
                }
                else
                {
                    this.trackOne.Relayout();
                    this.trackFive.Relayout();
                }
                this.trackThree.Relayout();
            }
        }

        /// <summary>
        /// Same order rule for the right-side tracks four, two and six.
        /// </summary>
        private void RelayoutRightTracks(bool slideFirst, bool flickFirst)
        {
            if (slideFirst)
            {
                this.trackFour.Relayout();
                if (flickFirst)
                {
                    this.trackSix.Relayout();
                    this.trackTwo.Relayout();
                }
                else
                {
                    this.trackTwo.Relayout();
                    this.trackSix.Relayout();
                }
            }
            else
            {
                if (flickFirst)
                {
                    this.trackSix.Relayout();
                    this.trackTwo.Relayout();
                }
                else
                {
                    this.trackTwo.Relayout();
                    this.trackSix.Relayout();
                }
                this.trackFour.Relayout();
            }
        }

        /// <summary>
        /// Disposes every chart group, including the tracks SetupTracks took from the chart, then
        /// empties the store; this relies on OnInitialize having set the store.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (ItemGroup group in this.chart)
            {
                group.Dispose();
            }
            MarkStore().GetChildren().Clear();
        }

        /// <summary>
        /// Maps BPM to seconds with a curve that is continuous at 120 BPM, where both branches give
        /// 0.75. 60 BPM gives 1.25 × 0.5 + 0.75 = 1.375 and 240 BPM gives 0.25 × 0.5 + 0.5 = 0.625,
        /// so slower songs get larger values. baseCombo is that many seconds in chart positions,
        /// truncated.
        /// </summary>
        private void ComputeNormalScale()
        {
            float bpm = this.clock.GetBpm();
            if(bpm < 120f)
            {
                SetNoteScale(1.25f * (120f - bpm) / 120f + 0.75f);
            }
            else
            {
                SetNoteScale(0.25f * (120f / bpm) + 0.5f);
            }
            SetBaseCombo((int)this.clock.SecondsToPosition(NoteScale()));
        }

        /// <summary>
        /// Touch-mode curve, also continuous at 120 BPM: 60 BPM gives 0.6 × 0.5 + 0.6 = 0.9, 120
        /// gives 0.6, and 240 gives 0.3 × 0.5 + 0.3 = 0.45.
        /// </summary>
        private void ComputeEasyScale()
        {
            float bpm = this.clock.GetBpm();
            if(bpm < 120f)
            {
                SetNoteScale(0.6f * (120f - bpm) / 120f + 0.6f);
            }
            else
            {
                SetNoteScale(0.3f * (120f / bpm) + 0.3f);
            }
            SetBaseCombo((int)this.clock.SecondsToPosition(NoteScale()));
        }

        /// <summary>
        /// Copies the long-note audio fade-out time and the note base scale, stored as the track
        /// speed, from the processor config.
        /// </summary>
        private void LoadConfig()
        {
            Metadata.StarDanceProcessorConfig config = Metadata.Config.Item<Metadata.StarDanceProcessorConfig>();
            SetFadeOutTime(config.LongNoteAudioFadeOutTime);
            SetTrackSpeed(config.NoteBaseScale);
        }

        /// <summary>
        /// Only the last judge section is used. Its left and right values, in seconds, are
        /// multiplied by NoteScale when isDependOnBpm is set and converted with the base timing;
        /// the top limit is twice the right one. Right 0.1 with scale 1.375 gives 0.1375 s and a
        /// top of 0.275 s. Missing game data or sections leave all limits at 0, and missing data is
        /// logged only when not observing.
        /// </summary>
        private void LoadJudgeSections()
        {
            GameData gameData = GameData.GetLocal();
            if(null == gameData)
            {
                if (!base.IsObserving())
                {
                    Logger.Error("danceHost is null");
                }
                return;
            }
            Metadata.JudgeSection[] judgeSections = gameData.GetJudgeSections();
            if (judgeSections == null || judgeSections.Length == 0)
            {
                Logger.Error("judgeSections is null or Length== 0");
                return;
            }

            Metadata.JudgeSection lastSection = judgeSections[judgeSections.Length - 1];

            float scale = 1f;
            if (lastSection.isDependOnBpm)
            {
                scale = this.NoteScale();
            }

            this.SetLeftLimit((int)base.GetTiming().SecondsToPosition(lastSection.left * scale));
            this.SetRightLimit((int)base.GetTiming().SecondsToPosition(lastSection.right * scale));
            this.SetTopLimit((int)base.GetTiming().SecondsToPosition(lastSection.right * scale * 2f));
        }
        
        /// <summary>
        /// Returns Miss whenever there is no game data; the combo shows on the room's HUD. In perfect
        /// mode, any non-miss result is raised to Perfect. The hit is recorded for the server when the round has a hit tracker
        /// (a local round has none).
        /// </summary>
        public JudgeType JudgeInput(int lane, NoteJudge.JudgeInfo info)
        {
            JudgeType result = JudgeType.Miss;
            GameData gameData = GameData.GetLocal();
            if(gameData != null)
            {
                // The cue is taken before the primary cue is read, so the judgement reflects this
                // input.
                gameData.TakeCue(info);
                result = MBVosPanel.GetJudgeType(gameData.GetPrimaryCue());
                // Counts and the HUD get the judged result before perfect mode raises it; only the
                // returned value is raised.
                gameData.CountJudgement(result);
                gameData.RefreshHud();
                if(this.IsPerfectMode() && result != JudgeType.Miss)
                {
                    result = JudgeType.Perfect;
                }
                // Every result, Miss included, is recorded when a tracker exists.
                if(this.hitTracker != null)
                {
                    this.hitTracker.RecordHit(lane, info.mark);
                }
            }
            return result;
        }

        /// <summary>
        /// A non-long slide note sets nextSlidePosition, any other non-long note sets
        /// nextTapPosition, and a long note sets nextFlickPosition. bottomLimit then becomes the
        /// smallest of the three. The stored value is replaced even when the new one is later, e.g.
        /// registering a tap at 3840 when nextTapPosition was 960 stores 3840.
        /// </summary>
        public void RegisterMark(Mark mark)
        {
            if (!((ChartMark)mark).IsLong())
            {
                if (mark.HasSlideNote())
                {
                    this.nextSlidePosition = ((ChartMark)mark).GetPosition();
                }
                else
                {
                    this.nextTapPosition = ((ChartMark)mark).GetPosition();
                }
            }
            else
            {
                this.nextFlickPosition = ((ChartMark)mark).GetPosition();
            }
            SetBottomLimit(Math.Min(this.nextTapPosition, this.nextFlickPosition));
            SetBottomLimit(Math.Min(BottomLimit(), this.nextSlidePosition));
        }
        
        /// <summary>
        /// Flags every note in [start, end) on all six tracks as auto; the notes stay in their
        /// tracks.
        /// </summary>
        public void ClearMarksInRange(int start, int end)
        {
            SetAutoInRange(this.trackOne, start, end);
            SetAutoInRange(this.trackTwo, start, end);
            SetAutoInRange(this.trackThree, start, end);
            SetAutoInRange(this.trackFour, start, end);
            SetAutoInRange(this.trackFive, start, end);
            SetAutoInRange(this.trackSix, start, end);
        }

        /// <summary>
        /// Scans from the first note at or after start and stops at the first note at or past end;
        /// a null track is ignored.
        /// </summary>
        private void SetAutoInRange(MarkTrack track, int start, int end)
        {
            if(track == null)
            {
                return;
            }
            int first = track.FindCeilIndex(start);
            List<ChartMark> items = track.GetChildren();
            int count = items.Count;
            for(int i = first; i < count; i++)
            {
                Mark mark = items[i] as Mark;
                if(((ChartMark)mark).GetPosition() >= end)
                {
                    break;
                }
                mark.SetAuto(true);
            }
        }
        
        /// <summary>
        /// The chart's show-time marks; none when it has no show-time group.
        /// </summary>
        public IEnumerable<ChartMark> EnumerateMarks()
        {
            if (this.trackGroup == null)
            {
                yield break;
            }
            foreach (ChartMark showTime in this.trackGroup.GetChildren())
            {
                yield return showTime;
            }
        }

        /// <summary>
        /// True only when Unity reports a debug build and the static flag is set.
        /// </summary>
        public static bool IsDebugBuild()
        {
            return UnityEngine.Debug.isDebugBuild && debugBuild;
        }

        /// <summary>
        /// Enabling the flag disposes every stored mark of the current processor and empties its
        /// store and all six tracks. Disabling only clears the flag and rebuilds nothing. The flag
        /// also makes later SetupTracks calls return early.
        /// </summary>
        public static void SetDebugBuild(bool value)
        {
            debugBuild = value;
            if (debugBuild)
            {
                StarDanceProcessor processor = GetInstance();
                if (null != processor)
                {
                    foreach (ChartMark mark in processor.MarkStore().GetChildren())
                    {
                        mark.Dispose();
                    }
                    processor.MarkStore().GetChildren().Clear();
                    processor.TrackOne().GetChildren().Clear();
                    processor.TrackTwo().GetChildren().Clear();
                    processor.TrackThree().GetChildren().Clear();
                    processor.TrackFour().GetChildren().Clear();
                    processor.TrackFive().GetChildren().Clear();
                    processor.TrackSix().GetChildren().Clear();
                }
            }
        }

        /// <summary>
        /// Null when the current rules are of another type or when there are none.
        /// </summary>
        public static StarDanceProcessor GetInstance()
        {
            return AutoPlayRules.GetCurrent() as StarDanceProcessor;
        }

        /// <summary>
        /// Delegates to the chart.
        /// </summary>
        public override bool IsFinished()
        {
            return this.chart.IsFinished();
        }

        public int BaseCombo()
        {
            return this.baseCombo;
        }

        private void SetBaseCombo(int value)
        {
            this.baseCombo = value;
        }

        public float NoteScale()
        {
            return this.noteScale;
        }

        private void SetNoteScale(float value)
        {
            this.noteScale = value;
        }

        public int LeftLimit()
        {
            return this.leftLimit;
        }

        private void SetLeftLimit(int value)
        {
            this.leftLimit = value;
        }

        public int RightLimit()
        {
            return this.rightLimit;
        }

        private void SetRightLimit(int value)
        {
            this.rightLimit = value;
        }

        public int TopLimit()
        {
            return this.topLimit;
        }

        private void SetTopLimit(int value)
        {
            this.topLimit = value;
        }

        public int BottomLimit()
        {
            return this.bottomLimit;
        }

        private void SetBottomLimit(int value)
        {
            this.bottomLimit = value;
        }

        public float FadeOutTime()
        {
            return this.fadeOutTime;
        }

        private void SetFadeOutTime(float value)
        {
            this.fadeOutTime = value;
        }
        
        public bool IsPerfectMode()
        {
            return this.perfectMode;
        }
        
        public void SetPerfectMode(bool value)
        {
            this.perfectMode = value;
        }

        public MarkTrack TrackOne()
        {
            return this.trackOne;
        }

        public MarkTrack TrackTwo()
        {
            return this.trackTwo;
        }

        public MarkTrack TrackThree()
        {
            return this.trackThree;
        }

        public MarkTrack TrackFour()
        {
            return this.trackFour;
        }

        public MarkTrack TrackFive()
        {
            return this.trackFive;
        }

        public MarkTrack TrackSix()
        {
            return this.trackSix;
        }
        
        public MarkTrack MarkStore()
        {
            return this.markStore;
        }

        private void SetMarkStore(MarkTrack value)
        {
            this.markStore = value;
        }

        public float TrackSpeed()
        {
            return this.trackSpeed;
        }

        private void SetTrackSpeed(float value)
        {
            this.trackSpeed = value;
        }

        public Vector3 AnchorPosition()
        {
            return this.anchorPosition;
        }

        private void SetAnchorPosition(Vector3 value)
        {
            this.anchorPosition = value;
        }

        public AerationHandler JudgeHolder()
        {
            return this.judgeHolder;
        }

        private void SetJudgeHolder(AerationHandler value)
        {
            this.judgeHolder = value;
        }
        
        public HitTracker GetRecorder()
        {
            return this.hitTracker;
        }

        public int PlayerIndex()
        {
            return this.playerIndex;
        }

        public void SetPlayerIndex(int value)
        {
            this.playerIndex = value;
        }

        /// <summary>
        /// Indices 0–3 into the kind-h track array; the flick tracks use 4 and 5 directly.
        /// </summary>
        private enum SlotKind
        {
            First,
            Second,
            Third,
            Fourth
        }

        /// <summary>
        /// Walks an ascending sequence of chart-position thresholds, starting at the first one from
        /// the constructor. Check fires and advances only when the tick strictly exceeds the
        /// current threshold, at most once per call. Each sequence ends with int.MaxValue, which no
        /// int tick can exceed, so the enumerator never runs past its end.
        /// </summary>
        private abstract class MarkTrigger
        {
            private IEnumerator<int> thresholds;

            public MarkTrigger()
            {
                thresholds = GetThresholds().GetEnumerator();
                thresholds.MoveNext();
            }

            protected abstract IEnumerable<int> GetThresholds();
            protected abstract void Fire();

            public void Check(int tick)
            {
                if(tick > thresholds.Current)
                {
                    Fire();
                    thresholds.MoveNext();
                }
            }
        }

        /// <summary>
        /// Its thresholds sit one beat before each section's left mark. Each firing raises
        /// CurrentNoteIndex by one and refreshes the round display, so after n firings the index is
        /// n.
        /// </summary>
        private class ComboStepTrigger : MarkTrigger
        {
            public ComboStepTrigger() : base()
            {
            }

            protected override IEnumerable<int> GetThresholds()
            {
                StarDanceProcessor processor = GetInstance();
                if(null != processor)
                {
                    foreach(NoteSection section in processor.GetNoteSections())
                    {
                        yield return ((ChartMark)section.leftMark).GetPosition() - GameClock.TicksPerBeat;
                    }
                }
                yield return int.MaxValue;
            }

            protected override void Fire()
            {
                StarDanceProcessor processor = GetInstance();
                processor.SetCurrentNoteIndex(processor.CurrentNoteIndex() + 1);
                PlayRoomController playRoom = UIControllerProvider.GetPlayRoomController();
                playRoom.RefreshCurRound();
            }
        }

        /// <summary>
        /// Its thresholds sit six beats before each section's start; a section at 10 × TicksPerBeat
        /// gives 4 × TicksPerBeat. Firing stores DeltaTime in targetNoteIndex, sets the countdown
        /// type when a countdown instance exists, and shows the round countdown and the piece or
        /// dialog note.
        /// </summary>
        private class CountdownTrigger : MarkTrigger
        {
            public CountdownTrigger() : base()
            {
            }

            protected override IEnumerable<int> GetThresholds()
            {
                StarDanceProcessor processor = GetInstance();
                if (null != processor)
                {
                    foreach (NoteSection section in processor.GetNoteSections())
                    {
                        yield return ((ChartMark)section.leftMark).GetPosition() - 6 * GameClock.TicksPerBeat;
                    }
                }
                yield return int.MaxValue;
            }

            protected override void Fire()
            {
                StarDanceProcessor processor = GetInstance();
                GameClock gameClock = GameClock.GetInstance();
                processor.SetTargetNoteIndex(gameClock.DeltaTime);
                if (null != MBStarCountdown1New.Instance)
                {
                    MBStarCountdown1New.Instance.CountDownType = Gender2.Female;
                }
                PlayRoomController playRoom = UIControllerProvider.GetPlayRoomController();
                playRoom.ShowRoundCountDown(true);
                playRoom.ShowFourPiecesOrDlgNote(true);
            }
        }

        /// <summary>
        /// Its thresholds sit one beat after each section's right mark.
        /// </summary>
        private class ComboAllTrigger : MarkTrigger
        {
            /// <summary>
            /// GetJudgeCounts()[3] as stored at the previous firing.
            /// </summary>
            int lastComboCount = 0;

            public ComboAllTrigger() : base()
            {
            }

            protected override IEnumerable<int> GetThresholds()
            {
                StarDanceProcessor processor = GetInstance();
                if (null != processor)
                {
                    foreach (NoteSection section in processor.GetNoteSections())
                    {
                        yield return ((ChartMark)section.rightMark).GetPosition() + GameClock.TicksPerBeat;
                    }
                }
                yield return int.MaxValue;
            }

            protected override void Fire()
            {                
                // Compares the stored value of GetJudgeCounts()[3] with its current value. A match means the
                // value has not changed since the previous section end, and that case plays the
                // all-combo effect. On the first firing the stored value is still 0.
                if (Game.Instance.NetworkState == LANRAREL.NetworkState.Offline || ChartSession.GetInstance().IsLocal())
                {
                    GameData gameData = GameData.GetLocal();
                    if (gameData != null && this.lastComboCount == gameData.GetJudgeCounts()[3] && LocalPlayer.GetInstance() != null && LocalPlayer.GetInstance().GetAvatar() != null)
                    {
                        UnityEngine.Debug.LogError("AllComboJudge: Confirmed AllCombo");
                        Game.StartCoroutineInWorld(LocalPlayer.GetInstance().AddGfxFor(PlayerGfxType.AllCombo, 5f));
                        return;
                    }
                }

                // Updated whenever game data exists and the all-combo branch did not return, so a
                // session that is neither offline nor local still stores the value but never plays
                // the effect.
                if (GameData.GetLocal() != null)
                {
                    lastComboCount = GameData.GetLocal().GetJudgeCounts()[3];
                }
            }
        }
    }
}
