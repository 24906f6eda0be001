/*
 * Wraps a Character so it can be shown as a preview model. The display works on a clone of the
 * source or on the source itself, builds the model for a world type, and hangs a screen-space name
 * label on it. A touch drag spins the model, and the class drives its stand, link and fly
 * animations. Coroutines run on a hidden GameObject that holds an empty MonoBehaviour; it is
 * created at construction, recreated by PrepareTransition, and destroyed by Release or Dispose.
 * Ground and fly transitions are staged as a ModelCallback in PendingSetup, and the next Show
 * without an explicit setup runs it once. The waiting coroutines read the shared animationName
 * field, so a later request changes the clip an earlier one is waiting for.
 */
using System.Collections;
using Metadata;
using UnityEngine;

namespace App.Avatars
{
    public class CharacterDisplay : System.IDisposable
    {
        /// <summary>
        /// Signature for the post-build step that Show runs. It receives the freshly built model
        /// and the character it belongs to.
        /// </summary>
        public delegate void ModelCallback(GameObject model, Character character);

        protected const float BoneHeightOffset = 4.8f;

        /// <summary>
        /// Holds the finger being tracked for drag rotation; -1 means no drag is in progress.
        /// </summary>
        private int touchFingerId = -1;

        /// <summary>
        /// Screen position of the tracked finger on the previous frame, used to compute each
        /// frame's drag delta.
        /// </summary>
        private Vector2 lastTouchPosition = Vector2.zero;

        private string titleText = string.Empty;

        /// <summary>
        /// The GUIText label object created by Show and parented under the model root.
        /// </summary>
        private GameObject titleObject;

        private Character character;

        private bool isReady;

        /// <summary>
        /// Cached label anchor. It starts at GameConstants.NoPosition and is moved axis by axis by
        /// TargetPosition.
        /// </summary>
        protected Vector3 HeadPosition = GameConstants.NoPosition;

        /// <summary>
        /// Added to or subtracted from the root by StepPositive and StepNegative, shifting the
        /// model 10000 units along x.
        /// </summary>
        private Vector3 stepOffset = new Vector3(10000f, 0f, 0f);

        /// <summary>
        /// Host object for every coroutine this display starts. Destroying it stops those
        /// coroutines.
        /// </summary>
        private GameObject scriptRunner;

        /// <summary>
        /// One-shot setup callback. Show runs it only when no setup argument is given, then clears
        /// it.
        /// </summary>
        public ModelCallback PendingSetup;

        /// <summary>
        /// Clip name shared by PlayAnimation, the transition callbacks and the waiting coroutines,
        /// which read it while they run.
        /// </summary>
        private string animationName = string.Empty;

        /// <summary>
        /// When true, PlayDefaultAnimation returns without playing anything.
        /// </summary>
        private bool animationLocked;

        /// <summary>
        /// Static, so it is shared by all instances and holds the character most recently assigned
        /// through any instance's Character setter.
        /// </summary>
        private static Character lastCharacter;

        /// <summary>
        /// Defaults to copy mode, so the display works on a clone rather than the caller's
        /// character.
        /// </summary>
        public CharacterDisplay(Character source)
        {
            Init(source, true);
        }

        public CharacterDisplay(Character source, bool copy)
        {
            Init(source, copy);
        }

        /// <summary>
        /// With copy set, the display works on CloneAll() of the source instead of the source itself.
        /// </summary>
        private void Init(Character source, bool copy)
        {
            // Without copy, changes made through this display land on the caller's own Character
            // object.
            if (copy)
            {
                Character = source.CloneAll();
            }
            else
            {
                Character = source;
            }
            // Gives StartRoutine a host from the start.
            CreateScriptRunner();
        }

        /// <summary>
        /// Empties this display's character into a list, then puts a clone of each item from source
        /// onto it. The result holds the removed items plus whatever PutItem returns for each
        /// clone. It is empty when either character is null.
        /// </summary>
        public System.Collections.Generic.List<ItemDisplay> CloneEquipment(Character source)
        {
            System.Collections.Generic.List<ItemDisplay> items = new System.Collections.Generic.List<ItemDisplay>();
            if (source == null || character == null)
            {
                return items;
            }
            // Current items go into the result list first, so the clones are put onto an emptied
            // character.
            character.RemoveItemsInto(items);
            foreach (ItemDisplay item in source)
            {
                items.AddRange(character.PutItem(item.Clone()));
            }
            return items;
        }

        /// <summary>
        /// Does nothing when there is no model. GetComponentsInChildren is called without
        /// includeInactive, so renderers on inactive children are not reached.
        /// </summary>
        public void SetRenderersEnabled(bool enabled)
        {
            if (character != null && character.Model != null)
            {
                Renderer[] renderers = character.Model.GetComponentsInChildren<Renderer>();
                Renderer[] array = renderers;
                for (int i = 0; i < array.Length; i++)
                {
                    Renderer renderer = array[i];
                    renderer.enabled = enabled;
                }
            }
        }

        /// <summary>
        /// DestroyImmediate removes the host and its coroutines at once rather than at frame end.
        /// The field is cleared even when nothing was there.
        /// </summary>
        private void DestroyScriptRunner()
        {
            if (scriptRunner != null)
            {
                Object.DestroyImmediate(scriptRunner);
            }
            scriptRunner = null;
        }

        /// <summary>
        /// Only the coroutine host goes away here. Release also destroys the model.
        /// </summary>
        public void Dispose()
        {
            DestroyScriptRunner();
        }

        public bool Show(Metadata.WorldType worldType)
        {
            return Show(worldType, null, null);
        }

        public bool Show(Metadata.WorldType worldType, Player.ActionCallback callback)
        {
            return Show(worldType, callback, null);
        }

        /// <summary>
        /// Builds the model and applies a setup step. Setup priority is: the explicit setup
        /// argument, then PendingSetup (cleared after use), then PlayStandAction. Returns false
        /// only when there is no character or its items are not ready. It returns true even if the
        /// build leaves no model.
        /// </summary>
        public bool Show(Metadata.WorldType worldType, Player.ActionCallback callback, ModelCallback setup)
        {
            // Runs before the readiness check, so the current model's renderers are switched on
            // even when Show returns false.
            SetRenderersEnabled(true);
            if (character == null || !character.AreItemsReady)
            {
                return false;
            }
            character.BuildModel(worldType);
            character.ChangeState(tp_GFXStateController.StateType.Stand);
            if (callback != null)
            {
                callback();
            }
            // Object.Destroy is deferred to frame end, so the old label may exist briefly beside
            // the new one.
            if (null != TitleObject)
            {
                Object.Destroy(TitleObject);
            }
            TitleObject = new GameObject("NameTitle", typeof(GUIText));
            // Parenting under the model root means destroying the root in DestroyModel also
            // removes the label.
            TitleObject.transform.parent = CharacterRoot;
            UpdateTitle();
            if (null != CharacterModel)
            {
                if (setup != null)
                {
                    setup(CharacterModel, character);
                }
                else if (PendingSetup != null)
                {
                    PendingSetup(CharacterModel, character);
                    // Cleared so that a later Show without a setup falls back to the stand action
                    // instead of repeating the transition.
                    PendingSetup = null;
                }
                else
                {
                    PlayStandAction(CharacterModel, character);
                }
                Rigidbody component = character.Model.GetComponent<Rigidbody>();
                // Without a rigidbody, or with gravity already off, there is nothing to change.
                // Otherwise gravity is turned off and the body made kinematic so the preview model
                // stays in place.
                if (null == component || !component.useGravity)
                {
                    return true;
                }
                component.useGravity = false;
                component.isKinematic = true;
            }
            return true;
        }

        /// <summary>
        /// Example: a root at (2, 0, 5) moves to (10002, 0, 5), and StepNegative brings it back. It
        /// goes through RootPosition, so the adornment position follows.
        /// </summary>
        public void StepPositive()
        {
            RootPosition = RootPosition + stepOffset;
        }

        public void StepNegative()
        {
            RootPosition = RootPosition - stepOffset;
        }

        public void Release()
        {
            DestroyModel();
            DestroyScriptRunner();
        }

        /// <summary>
        /// CharacterRoot is read again after character.DestroyModel, so the second step acts on
        /// whatever Model refers to at that point.
        /// </summary>
        private void DestroyModel()
        {
            if (null != character.Model)
            {
                character.DestroyModel();
            }
            if (null != CharacterRoot && null != CharacterRoot.gameObject)
            {
                Object.Destroy(CharacterRoot.gameObject);
            }
        }

        /// <summary>
        /// Projects the anchor into pixels, then divides by the screen size to get the 0 to 1
        /// coordinates GUIText uses. Example: pixel (640, 360) on a 1280x720 screen gives (0.5,
        /// 0.5). The pixel offset shifts the text left by half its width so it is centred.
        /// </summary>
        private void UpdateTitle()
        {
            if (null == TitleObject)
            {
                return;
            }
            // Uses the first entry of Camera.allCameras, which must exist.
            Vector3 screenPoint = Camera.allCameras[0].WorldToScreenPoint(TargetPosition);
            TitleObject.transform.position = new Vector3(screenPoint.x / (float) Screen.width, screenPoint.y / (float) Screen.height);
            TitleObject.guiText.text = TitleText;
            TitleObject.guiText.pixelOffset = new Vector2(-TitleObject.guiText.GetScreenRect().width / 2f, 0f);
        }

        /// <summary>
        /// Does nothing before a model exists.
        /// </summary>
        public void RotateCharacter(Vector3 point, Vector3 axis, float angle)
        {
            if (null == CharacterRoot)
            {
                return;
            }
            CharacterRoot.RotateAround(point, axis, angle);
        }

        /// <summary>
        /// Returns the label anchor 4.8 units above the model origin. Each axis is updated only
        /// when BoundsChecker.IsZero rejects the difference, so small movements leave the cached value
        /// as it is and the label does not jitter. Returns zero when there is no model.
        /// </summary>
        public Vector3 TargetPosition
        {
            get
            {
                if (null == CharacterTransform)
                {
                    return Vector3.zero;
                }
                // The anchor follows CharacterTransform, the neck bone. Example: a neck at (1, 2,
                // 3) yields (1, 6.8, 3) once every difference is large enough to pass IsZero.
                if (!BoundsChecker.IsZero(CharacterTransform.position.x - HeadPosition.x))
                {
                    HeadPosition.x = CharacterTransform.position.x;
                }
                if (!BoundsChecker.IsZero(CharacterTransform.position.y + 4.8f - HeadPosition.y))
                {
                    HeadPosition.y = CharacterTransform.position.y + 4.8f;
                }
                if (!BoundsChecker.IsZero(CharacterTransform.position.z - HeadPosition.z))
                {
                    HeadPosition.z = CharacterTransform.position.z;
                }
                return HeadPosition;
            }
        }

        /// <summary>
        /// Returns the character's NeckBone, or null when there is no character.
        /// </summary>
        public Transform CharacterTransform
        {
            get
            {
                if (character == null)
                {
                    return null;
                }
                return character.NeckBone;
            }
        }

        public GameObject TitleObject
        {
            get
            {
                return titleObject;
            }
            set
            {
                titleObject = value;
            }
        }

        public GameObject CharacterModel
        {
            get
            {
                if (character == null)
                {
                    return null;
                }
                return character.Model;
            }
        }

        /// <summary>
        /// Null until a model is built. Most members below check it and do nothing on null.
        /// </summary>
        public Transform CharacterRoot
        {
            get
            {
                if (null == CharacterModel)
                {
                    return null;
                }
                return CharacterModel.transform;
            }
        }

        public Vector3 RootPosition
        {
            get
            {
                if (null == CharacterRoot)
                {
                    return Vector3.zero;
                }
                return CharacterRoot.position;
            }
            // The adornment position is set even when there is no model root to move.
            set
            {
                if (null != CharacterRoot)
                {
                    CharacterRoot.position = value;
                }
                if (character != null)
                {
                    character.SetAdornmentPosition(value);
                }
            }
        }

        public Quaternion RootRotation
        {
            get
            {
                if (null == CharacterRoot)
                {
                    return Quaternion.identity;
                }
                return CharacterRoot.rotation;
            }
            set
            {
                if (null != CharacterRoot)
                {
                    CharacterRoot.rotation = value;
                }
            }
        }

        public bool IsReady
        {
            get
            {
                return isReady;
            }
            set
            {
                isReady = value;
            }
        }

        public Character Character
        {
            get
            {
                return character;
            }
            // Also records the value in the static LastCharacter, so every Init updates it.
            set
            {
                character = value;
                LastCharacter = value;
            }
        }

        public static Character LastCharacter
        {
            get
            {
                return lastCharacter;
            }
            private set
            {
                lastCharacter = value;
            }
        }

        /// <summary>
        /// If the label already exists, the new text is applied and re-centred at once. Otherwise
        /// the next Show applies it through UpdateTitle.
        /// </summary>
        public string TitleText
        {
            get
            {
                return titleText;
            }
            set
            {
                titleText = value;
                if (null != TitleObject)
                {
                    TitleObject.guiText.text = titleText;
                    TitleObject.guiText.pixelOffset = new Vector2(-TitleObject.guiText.GetScreenRect().width / 2f, 0f);
                }
            }
        }

        /// <summary>
        /// Stores the name in animationName, then loads the clip. If FindClip already finds it, the
        /// clip plays at once and stops all others. If not, a coroutine waits for it.
        /// </summary>
        public void PlayAnimation(string actionName)
        {
            animationName = actionName;
            if (null != Character.FindClip(animationName))
            {
                Character.LoadClip(animationName);
                Character.CurrentAnimation.Play(animationName, PlayMode.StopAll);
            }
            else
            {
                Character.LoadClip(animationName);
                StartRoutine(PlayPendingAnimation());
            }
        }

        /// <summary>
        /// Exits at once if items are not ready or the character reports IsInitialized. Otherwise
        /// it polls every frame with no time limit. animationName is re-read each frame, so a later
        /// PlayAnimation call changes what finally plays.
        /// </summary>
        private System.Collections.IEnumerator PlayPendingAnimation()
        {
            if (!Character.AreItemsReady || Character.IsInitialized)
            {
                yield break;
            }
            while (null == Character.FindClip(animationName))
            {
                yield return null;
            }
            Character.CurrentAnimation.Play(animationName, PlayMode.StopAll);
        }

        /// <summary>
        /// Unlike PlayPendingAnimation, it waits for the name passed in, not the shared field. It
        /// plays with Animation.Play's default mode rather than StopAll.
        /// </summary>
        private System.Collections.IEnumerator WaitAndPlay(string actionName)
        {
            if (Character.AreItemsReady)
            {
                if (!Character.IsInitialized)
                {
                    while (null == Character.FindClip(actionName))
                    {
                        yield return null;
                    }
                    Character.CurrentAnimation.Play(actionName);
                }
            }
        }

        /// <summary>
        /// Picks the fly actions by gender; a gender other than Male or Female gets none and
        /// nothing happens. With linkToFly false, the stand clip plays directly. With it true, the
        /// normal-to-fly link plays once through InvokeWhenIdle, then the stand clip loops.
        /// </summary>
        public void ApplyAdornment(FlyAdornmentTemplate template, bool linkToFly)
        {
            if (template == null)
            {
                return;
            }
            FlyAdornmentTemplate.FlyActions flyActions = null;
            if (character.Gender == Gender.Male)
            {
                flyActions = template.maleFlyActions;
            }
            else if (character.Gender == Gender.Female)
            {
                flyActions = template.femaleFlyActions;
            }
            if (flyActions != null)
            {
                AnimationTemplate ani = null;
                if (linkToFly)
                {
                    ani = Template.GetValue(flyActions.normalToFlyLinkId) as AnimationTemplate;
                }
                else
                {
                    ani = Template.GetValue(flyActions.standId) as AnimationTemplate;
                }
                if (ani != null)
                {
                    if (!linkToFly)
                    {
                        PlayAnimation(ani.name);
                        return;
                    }
                    // Set directly because InvokeWhenIdle waits for and plays whatever
                    // animationName holds.
                    animationName = ani.name;
                    character.LoadClip(animationName);
                    StartRoutine(InvokeWhenIdle(delegate
                    {
                        // The stand template is looked up again when the link clip ends, not when
                        // the link starts.
                        ani = Template.GetValue(flyActions.standId) as AnimationTemplate;
                        if (ani != null)
                        {
                            CharacterModel.animation.wrapMode = WrapMode.Loop;
                            PlayAnimation(ani.name);
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// patternIndex must be a valid index into config.patterns. The demo display for the
        /// pattern's gender is stripped of its items and dressed with the pattern's face, foot,
        /// head, lower and upper items. The list gathers the removed items and whatever each
        /// PutItemById returns, and every one is then destroyed and disposed.
        /// </summary>
        public static CharacterDisplay CreateCharacter(int patternIndex)
        {
            RoleCreateConfig config = Config.Item<RoleCreateConfig>();
            CharacterDisplay display = null;
            RoleCreateConfig.RoleCreatePattern pattern = config.patterns[patternIndex];
            display = AvatarPreview.GetDemo(pattern.gender);
            System.Collections.Generic.List<ItemDisplay> items = new System.Collections.Generic.List<ItemDisplay>();
            display.Character.RemoveItemsInto(items);
            items.AddRange(display.Character.PutItemById(pattern.face));
            items.AddRange(display.Character.PutItemById(pattern.foot));
            items.AddRange(display.Character.PutItemById(pattern.head));
            items.AddRange(display.Character.PutItemById(pattern.lower));
            items.AddRange(display.Character.PutItemById(pattern.upper));
            System.Collections.Generic.List<ItemDisplay>.Enumerator enumerator = items.GetEnumerator();
            ItemDisplay current;
            while (enumerator.MoveNext())
            {
                current = enumerator.Current;
                current.DestroyObject();
                current.Dispose();
            }
            return display;
        }

        /// <summary>
        /// Bounds are fractions of the screen and inclusive. Example: minX 0.25 on an
        /// 800-pixel-wide screen is 200 px, and a touch at x = 200 counts as inside.
        /// </summary>
        private static bool IsInsideArea(Vector2 position, float minX, float minY, float maxX, float maxY)
        {
            if (position.x >= minX * (float) Screen.width && position.x <= maxX * (float) Screen.width && position.y >= minY * (float) Screen.height && position.y <= maxY * (float) Screen.height)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the whole screen as the area where a drag may start.
        /// </summary>
        public void UpdateRotation()
        {
            HandleTouchRotation(0f, 0f, 1f, 1f);
        }

        /// <summary>
        /// Tracks one finger only, and only while FocusHelper reports kind b. A drag starts when a
        /// touch begins inside the area. It ends when the finger changes, lifts or is cancelled.
        /// Each move sets yaw to the old yaw minus delta.x, one degree per pixel. Example: a drag
        /// from x = 300 to 320 at yaw 90 gives yaw 70. Pitch and roll are reset to zero.
        /// </summary>
        public void HandleTouchRotation(float minX, float minY, float maxX, float maxY)
        {
            if (CharacterModel == null)
            {
                return;
            }
            Transform modelTransform = CharacterModel.transform;
            if (Input.touchCount == 1 && FocusHelper.FocusType == FocusHelper.FocusKind.b)
            {
                if (touchFingerId == -1)
                {
                    if (IsInsideArea(Input.touches[0].position, minX, minY, maxX, maxY))
                    {
                        touchFingerId = Input.touches[0].fingerId;
                        lastTouchPosition = Input.touches[0].position;
                    }
                }
                else if (Input.touches[0].fingerId != touchFingerId || Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
                {
                    touchFingerId = -1;
                    lastTouchPosition = Vector2.zero;
                }
                else
                {
                    Vector2 delta = Input.touches[0].position - lastTouchPosition;
                    // Moves of one pixel or less do not rotate. lastTouchPosition still advances,
                    // so drags slower than a pixel per frame never add up to a turn.
                    if (Mathf.Abs(delta.x) > 1f)
                    {
                        float angleY = modelTransform.rotation.eulerAngles.y;
                        modelTransform.rotation = Quaternion.Euler(0f, angleY - delta.x, 0f);
                    }
                    lastTouchPosition = Input.touches[0].position;
                }
            }
            else if (touchFingerId != -1)
            {
                // Any touch count other than one ends the drag. lastTouchPosition is left as it
                // was, and the next capture overwrites it.
                touchFingerId = -1;
            }
        }

        /// <summary>
        /// Waits for the clip named by animationName and plays it once with StopAll. It then waits
        /// until the animation stops and calls the handler only if the character and its animation
        /// still exist. Callers must set animationName before starting it. The guard ends it early
        /// under the same conditions as PlayPendingAnimation, or when there is no animation
        /// component.
        /// </summary>
        private System.Collections.IEnumerator InvokeWhenIdle(System.Action handler)
        {
            if (Character == null || !Character.AreItemsReady || Character.IsInitialized || null == Character.CurrentAnimation)
            {
                yield break;
            }
            while (null == Character.FindClip(animationName))
            {
                yield return null;
            }
            // Once mode lets isPlaying turn false at the clip's end. The handlers reset the mode
            // to Loop before playing their stand clips.
            CharacterModel.animation.wrapMode = WrapMode.Once;
            Character.CurrentAnimation.Play(animationName, PlayMode.StopAll);
            while (Character != null && (null != Character.CurrentAnimation && Character.CurrentAnimation.isPlaying))
            {
                yield return null;
            }
            if (Character != null && null != Character.CurrentAnimation)
            {
                handler();
            }
        }

        /// <summary>
        /// GetCurrentFlyActions is called while slot 56 is empty; the removed item is then put
        /// back. The fly-to-normal link id comes from those actions, or stays -1. This only stages
        /// PendingSetup for the next Show.
        /// </summary>
        public void ShowDefault()
        {
            if (Character == null)
            {
                return;
            }
            int linkId = -1;
            ItemDisplay adornment = Character.RemoveSlot(56);
            FlyAdornmentTemplate.FlyActions flyActions = Character.GetCurrentFlyActions();
            if (adornment != null)
            {
                Character.PutItem(adornment);
            }
            if (flyActions != null)
            {
                linkId = flyActions.flyToNormalLinkId;
            }
            PlayTransition(Character.GetMoveMode(), Character.TransitionMode.Ground, linkId);
        }

        /// <summary>
        /// Goes from Ground to the current move mode. If that mode is Ground, the next Show just
        /// plays the stand action.
        /// </summary>
        public void ShowAlternate()
        {
            if (Character == null)
            {
                return;
            }
            PlayTransition(Character.TransitionMode.Ground, Character.GetMoveMode(), -1);
        }

        /// <summary>
        /// Matches ModelCallback. The arguments are only null-checked and the vehicle slot hidden.
        /// Animation goes to this display's own Character and CharacterModel.
        /// </summary>
        public void PrepareStand(GameObject model, Character target)
        {
            if (null == model || target == null)
            {
                return;
            }
            target.SetSlotActive(EquipType.Vehicle, false);
            CharacterModel.animation.wrapMode = WrapMode.Loop;
            Character.LoadClip("stand");
            if (null != Character.FindClip("stand"))
            {
                Character.CurrentAnimation.Play("stand");
            }
            else
            {
                StartRoutine(WaitAndPlay("stand"));
            }
        }

        /// <summary>
        /// Default setup used by Show. The stand clip name comes from the fly actions' standId when
        /// they exist, otherwise "stand". target and its CurrentAnimation must be non-null.
        /// </summary>
        public void PlayStandAction(GameObject model, Character target)
        {
            target.CurrentAnimation.wrapMode = WrapMode.Loop;
            string standName = "stand";
            FlyAdornmentTemplate.FlyActions flyActions = target.GetCurrentFlyActions();
            if (flyActions != null)
            {
                int standId = flyActions.standId;
                AnimationTemplate standTemplate = Template.GetValue(standId) as AnimationTemplate;
                standName = standTemplate.name;
            }
            target.LoadClip(standName);
            if (null != target.FindClip(standName))
            {
                target.CurrentAnimation.Play(standName);
            }
            else
            {
                StartRoutine(WaitAndPlay(standName));
            }
        }

        private System.Collections.IEnumerator EquipShowRoutine(int equipLocation)
        {
            // Same guard as InvokeWhenIdle.
            if (Character == null || !Character.AreItemsReady || Character.IsInitialized || null == Character.CurrentAnimation)
            {
                yield break;
            }
            // Waits for and plays "stand" only when it is missing. If the clip is already present,
            // nothing is played here.
            if (null == Character.FindClip("stand"))
            {
                while (null == Character.FindClip("stand"))
                {
                    yield return null;
                }
                Character.CurrentAnimation.Play("stand");
            }
            int actionId = global::Inventory.WearLocationCache.GetAnimation(equipLocation, (int) Character.Gender);
            AnimationTemplate animationTemplate = Template.GetValue(actionId) as AnimationTemplate;
            CharacterElement characterElement = Character.GetCharacterElement();
            if (characterElement == null)
            {
                yield break;
            }
            GameObject model = characterElement.Model;
            if (null == model)
            {
                yield break;
            }
        }

        /// <summary>
        /// Checking IsPlaying first keeps a running clip from restarting on every call.
        /// </summary>
        public void PlayIfNotPlaying(string actionName, WrapMode wrapMode)
        {
            Animation animation = Character.CurrentAnimation;
            if (animation == null)
            {
                return;
            }
            if (!animation.IsPlaying(actionName))
            {
                Character.PlayClipWrapped(actionName, wrapMode);
            }
        }

        public void PlayDefaultAnimation()
        {
            if (animationLocked)
            {
                return;
            }
            // When a fly template exists, ApplyAdornment with linkToFly false plays its stand clip
            // directly.
            FlyAdornmentTemplate template = character.GetFlyTemplate();
            if (template == null)
            {
                string actionName = string.Empty;
                PlayIfNotPlaying(actionName, WrapMode.Loop);
            }
            else
            {
                ApplyAdornment(template, false);
            }
        }

        public void PlayStand()
        {
            string actionName = string.Empty;
            PlayIfNotPlaying(actionName, WrapMode.Loop);
        }

        protected bool HasFlyTemplate
        {
            get
            {
                return !(null == character.GetFlyTemplate());
            }
        }

        /// <summary>
        /// Move mode is updated before the transition is staged, so PlayEquipTransition reads the
        /// new mode as the target. Reversing the two calls would stage a move from mode to the old
        /// mode.
        /// </summary>
        public void EquipItem(IvtrItem item, Character.TransitionMode mode, int linkId)
        {
            if (Character == null)
            {
                return;
            }
            Character.UpdateMoveMode(item, mode, linkId);
            PlayEquipTransition(item, mode, linkId);
        }

        private void PlayEquipTransition(IvtrItem item, Character.TransitionMode mode, int linkId)
        {
            PrepareTransition(item.Active, item.WatchLocation, mode, Character.GetMoveMode(), linkId);
        }

        /// <summary>
        /// Transitions that are not caused by an item pass an inactive item and watch location -1.
        /// </summary>
        private void PlayTransition(Character.TransitionMode from, Character.TransitionMode to, int linkId)
        {
            PrepareTransition(false, -1, from, to, linkId);
        }

        /// <summary>
        /// Loops the stand clip, and for an active item also starts EquipShowRoutine for its watch
        /// location.
        /// </summary>
        private void EnterNormalState(GameObject model, int watchLocation, bool activedItem)
        {
            model.animation.wrapMode = WrapMode.Loop;
            PlayAnimation("stand");
            if (activedItem)
            {
                StartRoutine(EquipShowRoutine(watchLocation));
            }
        }

        /// <summary>
        /// Shows the vehicle slot, then loops the stand clip from the template. If the template
        /// lookup fails, only the slot change happens.
        /// </summary>
        private void EnterFlyState(GameObject model, int standActionId)
        {
            Character.SetSlotActive(EquipType.Vehicle, true);
            AnimationTemplate animationTemplate = Template.GetValue(standActionId) as AnimationTemplate;
            if (animationTemplate != null)
            {
                model.animation.wrapMode = WrapMode.Loop;
                PlayAnimation(animationTemplate.name);
            }
        }

        /// <summary>
        /// Plays the normal-to-fly link once, then enters the fly state. If there is no link
        /// template, it enters the fly state at once.
        /// </summary>
        private void PlayLinkThenFly(GameObject linkModel, Character target, int linkActionId, int standActionId)
        {
            GameObject model = linkModel;
            int stateStandActionID = standActionId;
            AnimationTemplate animationTemplate = Template.GetValue(linkActionId) as AnimationTemplate;
            if (animationTemplate != null)
            {
                animationName = animationTemplate.name;
                target.LoadClip(animationName);
                StartRoutine(InvokeWhenIdle(delegate
                {
                    EnterFlyState(model, stateStandActionID);
                }));
            }
            else
            {
                EnterFlyState(model, stateStandActionID);
            }
        }

        /// <summary>
        /// The parameters are copied into locals that the staged callbacks capture. The runner is
        /// recreated first, which stops coroutines left from an earlier transition. Same mode:
        /// stand action. To Ground: hide the vehicle, optional fly-to-normal link, then normal
        /// state. Ground to another mode: normal-to-fly link, then fly stand. Any other pair:
        /// fly-to-normal link, then normal-to-fly link, then fly stand. Nothing plays until the
        /// next Show.
        /// </summary>
        private void PrepareTransition(bool itemActive, int itemWatchLocation, Character.TransitionMode from, Character.TransitionMode to, int toNormalLinkId)
        {
            int toNormalStateLinkActonID = toNormalLinkId;
            int watchLocation = itemWatchLocation;
            bool activedItem = itemActive;
            CreateScriptRunner();
            if (from == to)
            {
                PendingSetup = PlayStandAction;
            }
            else if (to == Character.TransitionMode.Ground)
            {
                PendingSetup = delegate(GameObject model, Character character)
                {
                    // Inside these callbacks, character is the callback argument, while Character
                    // is this display's property.
                    Character.SetSlotActive(EquipType.Vehicle, false);
                    AnimationTemplate animationTemplate = Template.GetValue(toNormalStateLinkActonID) as AnimationTemplate;
                    if (animationTemplate != null)
                    {
                        animationName = animationTemplate.name;
                        character.LoadClip(animationName);
                        StartRoutine(InvokeWhenIdle(delegate
                        {
                            EnterNormalState(model, watchLocation, activedItem);
                        }));
                    }
                    else
                    {
                        EnterNormalState(model, watchLocation, activedItem);
                    }
                };
            }
            else
            {
                // Fly actions are read now, at staging time, and must be non-null because their
                // fields are read immediately.
                FlyAdornmentTemplate.FlyActions flyActions = Character.GetCurrentFlyActions();
                int linkActionID = flyActions.normalToFlyLinkId;
                int stateStandActionID = flyActions.standId;
                switch (from)
                {
                    case Character.TransitionMode.Ground:
                        PendingSetup = delegate(GameObject model, Character character)
                        {
                            AnimationTemplate animationTemplate = Template.GetValue(linkActionID) as AnimationTemplate;
                            if (animationTemplate != null)
                            {
                                animationName = animationTemplate.name;
                                character.LoadClip(animationName);
                                StartRoutine(InvokeWhenIdle(delegate
                                {
                                    EnterFlyState(model, stateStandActionID);
                                }));
                            }
                            else
                            {
                                EnterFlyState(model, stateStandActionID);
                            }
                        };
                        break;
                    default:
                        PendingSetup = delegate(GameObject model, Character character)
                        {
                            AnimationTemplate animationTemplate = Template.GetValue(toNormalStateLinkActonID) as AnimationTemplate;
                            if (animationTemplate != null)
                            {
                                animationName = animationTemplate.name;
                                character.LoadClip(animationName);
                                StartRoutine(InvokeWhenIdle(delegate
                                {
                                    PlayLinkThenFly(model, character, linkActionID, stateStandActionID);
                                }));
                            }
                            else
                            {
                                PlayLinkThenFly(model, character, linkActionID, stateStandActionID);
                            }
                        };
                        break;
                }
            }
        }

        /// <summary>
        /// If the host was destroyed, for example by Release or Dispose, a new one is created so
        /// the routine still runs.
        /// </summary>
        public Coroutine StartRoutine(System.Collections.IEnumerator routine)
        {
            if (null != scriptRunner)
            {
                return scriptRunner.GetComponent<MonoBehaviour>().StartCoroutine(routine);
            }
            CreateScriptRunner();
            return scriptRunner.GetComponent<MonoBehaviour>().StartCoroutine(routine);
        }

        /// <summary>
        /// Any existing host is destroyed first, which stops all coroutines running on it.
        /// </summary>
        private void CreateScriptRunner()
        {
            if (scriptRunner != null)
            {
                Object.DestroyImmediate(scriptRunner);
            }
            scriptRunner = new GameObject("demoPlayer_scriptRunner", typeof(RoutineHost));
        }

        /// <summary>
        /// Empty behaviour whose only role is to give the host object something to run coroutines;
        /// StartRoutine finds it through GetComponent&lt;MonoBehaviour&gt;.
        /// </summary>
        private class RoutineHost : MonoBehaviour
        {
        }
    }
}
