/*
 * Tests for the game's art effect scripts, run on the stubbed Unity engine. Each test builds
 * GameObjects, attaches a script, fills in its public fields, steps the engine with Frames and
 * asserts what the script did to transforms, materials, lights, cameras or the hierarchy. Frame
 * counts are picked to land on either side of a script's timers, so one check before a time and
 * one after it bracket the moment an effect starts. Objects are often made inactive before
 * AddComponent and switched on once the fields are set. The first test loads the whole effects
 * level and checks many scripts together, in stages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ArtScriptTests : SceneTest
    {
        /// <summary>The effects example as the player loads it ("level effects"), its objects looked at frame by frame
        /// as "inspect" prints them.</summary>
        [Fact]
        public void TheEffectsExampleShowsEachScriptAtWork()
        {
            // dataPath is set before the level load so that "effects" is resolved against
            // Assets.Folder.
            Application.dataPath = Assets.Folder;
            Application.LoadLevelAdditive("effects");
            Transform effects = GameObject.Find("Effects").transform;
            // at resolves a slash path below the Effects root. material takes the first shared
            // material of the renderer at that path, so objects sharing that material would all
            // show the same change.
            System.Func<string, Transform> at = path => effects.Find(path);
            System.Func<string, Material> material = path => at(path).renderer.sharedMaterials[0];
            // The checks come in stages, after 1, 5, 15, 25 and 35 frames in all. Each stage looks
            // only at scripts whose effect should be visible by then.
            Frames(1);
            Assert.Equal(new Vector3(3f, 7f, 0f), at("Linked").position);
            // This follows the rule shown in the active-list test below: the chosen state's items
            // are on, the other state's items are off, and an item in both stays on.
            Assert.Equal(new[] { false, true, true }, new[] { "StateA", "StateB", "StateShared" }.Select(n => at(n).gameObject.activeSelf));
            Assert.Equal(3000, material("RenderQueue").renderQueue);
            Assert.Equal(4, at("MiddleModel").childCount);
            Assert.False(at("Level/Mirror").GetComponent<MirrorReflection>().enabled);
            Assert.Equal(Color.black, material("Toggled").color);
            Frames(4);
            // Offsets and scales are only checked for having moved past their start, since exact
            // values depend on how many frames the effect has run.
            Assert.True(material("TextureAnimator").mainTextureOffset.x > 0f);
            Assert.True(at("Snapshot").localScale.x > 1f);
            Frames(10);
            Assert.True(at("Shown").gameObject.activeSelf);
            Assert.Equal(1, at("PrefabParticle").childCount);
            // A spawned copy takes its prefab's name with "(Clone)" appended, as Unity's
            // Instantiate names it.
            Assert.Equal("emitter(Clone)", at("ParticleCreater").GetChild(0).name);
            Assert.True(material("UVAnimator").mainTextureOffset.y > 0f);
            Assert.NotEqual(Color.white, effects.Find("Lamp").light.color);
            Frames(10);
            Assert.Equal(Color.black, material("Darkened").color);
            Assert.Equal(new Vector2(0.5f, 0.5f), at("Split/TopLeft").GetComponent<UITexture>().material.GetTextureScale("_MainTex"));
            Frames(10);
            // Destroyed objects are checked with == rather than Assert.Null, because
            // UnityEngine.Object overloads == to report a destroyed object as null.
            Assert.True(at("Destroyer") == null && at("Snapshot") == null && at("Split") == null);
            Assert.False(at("Shown").gameObject.activeSelf);
            Assert.True(at("SecondCamera").gameObject.activeSelf);
            Assert.True(at("Level/High").gameObject.activeSelf);
            // SetLevel acts at once, with no frame stepped before the assert: level 0 hides
            // Level/High and level 3 brings it back.
            Inventory.GfxLevelManager.Instance.SetLevel(0);
            Assert.False(at("Level/High").gameObject.activeSelf);
            Inventory.GfxLevelManager.Instance.SetLevel(3);
            Assert.True(at("Level/High").gameObject.activeSelf);
        }

        [Fact]
        public void DestroyersRemoveTheirObjectAfterTheirTime()
        {
            GameObject a = new GameObject("a");
            a.AddComponent<tp_GameObjectDestroyer>().tp_DestroyTime = 1f;
            GameObject b = new GameObject("b");
            // b is switched off before AddComponent. Unity runs Awake and OnEnable inside
            // AddComponent on an active object, so this way they only run at SetActive(true),
            // after tp_DestroyTime is set.
            b.SetActive(false);
            b.AddComponent<tp_ObjDestroyer>().tp_DestroyTime = 1f;
            b.SetActive(true);
            // Eight frames must fall short of the one-second destroy time and twelve must pass it,
            // so both destroyers fire somewhere in frames 9 to 12.
            Frames(8);
            // This uses ==, not a plain reference check, so the overloaded == of
            // UnityEngine.Object can report a destroyed object as null.
            Assert.True(a != null && b != null);
            Frames(4);
            Assert.True(a == null);
            Assert.True(b == null);
        }

        [Fact]
        public void PoolDisposeParksTheObjectInsteadOfDestroyingIt()
        {
            GameObject go = new GameObject("spark");
            go.SetActive(false);
            tp_ObjDestroyer destroyer = go.AddComponent<tp_ObjDestroyer>();
            destroyer.tp_DestroyTime = 0.5f;
            destroyer.IsPoolDispose = true;
            go.SetActive(true);
            // Seven frames are expected to pass the 0.5-second time. The object then still exists,
            // but is inactive and has been moved under a parent named ObjectPool.
            Frames(7);
            Assert.True(go != null);
            Assert.False(go.activeSelf);
            Assert.Equal("ObjectPool", go.transform.parent.name);
        }

        [Fact]
        public void CreaterSpawnsBurstsAndRemovesItselfWhenTheCountRunsOut()
        {
            GameObject prefab = new GameObject("spark");
            GameObject host = new GameObject("host");
            tp_GameObjcetCreater creater = host.AddComponent<tp_GameObjcetCreater>();
            creater.createGameObject = prefab;
            creater.CreateNum = 1;
            // firstinterval 0.5 must fall between frame 3, when host has no child yet, and frame
            // 7, when the first clone is under host.
            creater.firstinterval = 0.5f;
            creater.interval = 1f;
            creater.duration = 1f;
            creater.seedDuration = 1f;
            Frames(3);
            Assert.Equal(0, host.transform.childCount);
            Frames(4);
            Assert.Equal("spark(Clone)", host.transform.GetChild(0).name);
            // After 37 frames in all, the creater has removed its own component and host has no
            // children left.
            Frames(30);
            // A removed component is compared with ==, since only the overloaded == reports a
            // destroyed component as null.
            Assert.True(host.GetComponent<tp_GameObjcetCreater>() == null);
            Assert.Equal(0, host.transform.childCount);
        }

        [Fact]
        public void PrefabParticleSpawnsUpToMaxNumUnderItsRoot()
        {
            GameObject prefab = new GameObject("star");
            GameObject host = new GameObject("host");
            // host is kept inactive while the fields are filled in, so the script's Awake and
            // OnEnable see them.
            host.SetActive(false);
            tp_prefabParticle particle = host.AddComponent<tp_prefabParticle>();
            particle.prefab = prefab;
            particle.maxNum = 3;
            particle.intervald = 1f;
            // Every axis uses a Random2 with no bounds set, except X of scale, which is fixed at
            // min = max = 1.
            RandomVector3 zero = new RandomVector3 { X = new Random2(), Y = new Random2(), Z = new Random2() };
            RandomVector3 one = new RandomVector3 { X = new Random2 { min = 1, max = 1 }, Y = new Random2(), Z = new Random2() };
            particle.pos = zero;
            particle.rot = zero;
            particle.scale = one;
            host.SetActive(true);
            Frames(50);
            Transform root = host.transform.Find("star_subRoot");
            // Clones sit under a child named "star_subRoot" and are named by prefab name plus a
            // running index. They stop at maxNum 3, even after 50 frames with intervald 1.
            Assert.Equal(new[] { "star0", "star1", "star2" }, root.Cast<Transform>().Select(t => t.name));
            // Vector3.one is expected on every axis, although only X of scale was given a range of
            // 1.
            Assert.Equal(Vector3.one, root.GetChild(0).localScale);
        }

        [Fact]
        public void MiddleModelBuildsARingOfSticksWithBalls()
        {
            GameObject stick = new GameObject("stick");
            GameObject ball = new GameObject("ball");
            GameObject host = new GameObject("host");
            tp_createMiddleModel model = host.AddComponent<tp_createMiddleModel>();
            model.stick = stick;
            model.ball = ball;
            // Four sticks, each carrying four balls, give 4 children and 16 grandchildren.
            model.stickNum = 4;
            Frames(1);
            Assert.Equal(4, host.transform.childCount);
            Assert.Equal(16, host.transform.Cast<Transform>().Sum(s => s.childCount));
            // Stick 0 sits at x = 0.5 and stick 1 at z = 0.5, a quarter turn apart as 360 / 4
            // degrees gives, checked to 4 decimal places.
            Assert.Equal(0.5f, host.transform.GetChild(0).localPosition.x, 4);
            Assert.Equal(0.5f, host.transform.GetChild(1).localPosition.z, 4);
        }

        [Fact]
        public void LookAtScriptsTurnTheirObjectTowardTheCamera()
        {
            Camera cam = MainCamera(new Vector3(10f, 0f, 0f));
            GameObject facing = new GameObject("facing");
            facing.AddComponent<tp_ObjectLookAtCamera>();
            GameObject target = new GameObject("target");
            target.transform.position = new Vector3(0f, 0f, -5f);
            GameObject looking = new GameObject("looking");
            looking.AddComponent<tp_CameraLookAt>().lookAtTransform = target.transform;
            GameObject billboard = new GameObject("billboard");
            billboard.AddComponent<tp_ObjLookAtCamera>();
            GameObject axis = new GameObject("axis");
            axis.AddComponent<tp_ObjLookAtCamera_Axis>();
            // The camera is turned after the scripts are added but before the frame, so the
            // scripts must read its rotation during the frame.
            cam.transform.eulerAngles = new Vector3(0f, 30f, 0f);
            Frames(1);
            // facing sits at the origin and the camera at (10, 0, 0), so facing it means a forward
            // of Vector3.right. looking points from the origin at target (0, 0, -5), giving a
            // forward of (0, 0, -1).
            Assert.True((facing.transform.forward - Vector3.right).magnitude < 1e-4f);
            Assert.True((looking.transform.forward - new Vector3(0f, 0f, -1f)).magnitude < 1e-4f);
            // 210 is the camera's 30 degrees plus half a turn. Both billboard scripts are expected
            // to take the camera's yaw turned round, not the direction from them to the camera.
            Assert.Equal(210f, billboard.transform.eulerAngles.y, 3);
            Assert.Equal(210f, axis.transform.eulerAngles.y, 3);
        }

        [Fact]
        public void CameraChangerHandsTheMainCameraOverAfterItsTime()
        {
            Camera main = MainCamera(Vector3.zero);
            GameObject other = new GameObject("other");
            Camera second = other.AddComponent<Camera>();
            other.SetActive(false);
            GameObject host = new GameObject("host");
            tp_CameraChanger changer = host.AddComponent<tp_CameraChanger>();
            changer.getCamera = second;
            changer.changeTime = 1f;
            Frames(5);
            Assert.Same(main, Camera.main);
            // changeTime 1 must fall between frame 5 and frame 12. By then second is Camera.main,
            // main's object is off and the changer has removed itself.
            Frames(7);
            Assert.Same(second, Camera.main);
            Assert.False(main.gameObject.activeSelf);
            Assert.True(host.GetComponent<tp_CameraChanger>() == null);
        }

        [Fact]
        public void LightAnimaterBlendsColorsAndSwingsIntensity()
        {
            GameObject go = new GameObject("lamp");
            Light lamp = go.AddComponent<Light>();
            tp_LightAnimater animater = go.AddComponent<tp_LightAnimater>();
            animater.tp_Colors = new[] { Color.red, Color.green };
            animater.tp_ColorSpeed = 0.5f;
            animater.tp_Intensity = 8f;
            // After 10 frames at tp_ColorSpeed 0.5, the color is expected halfway from red to
            // green, with r and g both 0.5, and the intensity at 1 rather than tp_Intensity 8.
            Frames(10);
            Assert.Equal(1f, lamp.intensity, 3);
            Assert.Equal(0.5f, lamp.color.r, 2);
            Assert.Equal(0.5f, lamp.color.g, 2);
        }

        [Fact]
        public void ObjEnableShowsItsObjectBetweenItsTimes()
        {
            GameObject shown = new GameObject("shown");
            shown.SetActive(false);
            GameObject host = new GameObject("host");
            host.SetActive(false);
            tp_OBJEnable enable = host.AddComponent<tp_OBJEnable>();
            enable.enableOBJ = shown;
            enable.enableTime = 1f;
            enable.disableTime = 3f;
            host.SetActive(true);
            // enableTime 1 must fall between frames 5 and 12, and disableTime 3 between frames 12
            // and 32.
            Frames(5);
            Assert.False(shown.activeSelf);
            Frames(7);
            Assert.True(shown.activeSelf);
            Frames(20);
            Assert.False(shown.activeSelf);
        }

        [Fact]
        public void ActiveListSwitchesOnlyTheChosenStatesItems()
        {
            GameObject a = new GameObject("a"), b = new GameObject("b"), shared = new GameObject("shared");
            GameObject host = new GameObject("host");
            tp_ObjActiveList list = host.AddComponent<tp_ObjActiveList>();
            list.States = new[]
            {
                new tp_ObjActiveList.ActiveItem { Items = new[] { a, shared } },
                new tp_ObjActiveList.ActiveItem { Items = new[] { b, shared } },
            };
            // CurrentState picks which ActiveItem is shown. shared is in both items, so it stays
            // on whichever is picked.
            list.CurrentState = 1;
            Frames(1);
            Assert.Equal(new[] { false, true, true }, new[] { a.activeSelf, b.activeSelf, shared.activeSelf });
            // Setting Status switches at once, with no frame stepped: a turns on, b turns off, and
            // shared stays on.
            list.Status = 0;
            Assert.Equal(new[] { true, false, true }, new[] { a.activeSelf, b.activeSelf, shared.activeSelf });
        }

        [Fact]
        public void ObjectLinkerFollowsTheAverageOfItsTargetsOnLinkedAxes()
        {
            GameObject t1 = new GameObject("t1"), t2 = new GameObject("t2");
            t1.transform.position = new Vector3(2f, 4f, 6f);
            t2.transform.position = new Vector3(4f, 8f, 10f);
            GameObject go = new GameObject("linked");
            go.transform.position = new Vector3(0f, 1f, 0f);
            tp_ObjectLinker linker = go.AddComponent<tp_ObjectLinker>();
            linker.tagetObject = new[] { t1.transform, t2.transform };
            // Only x and z are linked, and they follow the targets' average (3, 6, 8). z adds its
            // offset of 1 to get 9, and y keeps its own 1, so the result is (3, 1, 9).
            linker.linkPosition = new XYZBool { linkX = true, linkZ = true, zOffset = 1f };
            Frames(1);
            Assert.True((go.transform.position - new Vector3(3f, 1f, 9f)).magnitude < 1e-4f);
        }

        [Fact]
        public void RenderQueueSetReachesChildRenderers()
        {
            Material shared = new Material((Shader)null);
            GameObject host = new GameObject("host");
            // Both children share one material, and host has no renderer. So a renderQueue of 3100
            // at the end can only have come through the child renderers.
            Child(host, "a").AddComponent<MeshRenderer>().sharedMaterial = shared;
            Child(host, "b").AddComponent<MeshRenderer>().sharedMaterial = shared;
            tp_renderQueueSet set = host.AddComponent<tp_renderQueueSet>();
            set.setChild = true;
            set.queue = 3100;
            Frames(1);
            Assert.Equal(3100, shared.renderQueue);
        }

        [Fact]
        public void GfxStateControllerAppliesTheStatesOperationsPerGender()
        {
            GameObject male = new GameObject("male"), female = new GameObject("female");
            GameObject host = new GameObject("host");
            tp_GFXStateController controller = host.AddComponent<tp_GFXStateController>();
            controller.state = new[]
            {
                new tp_GFXStateController.StateDatas
                {
                    state = tp_GFXStateController.StateType.Move,
                    ops = new[]
                    {
                        new tp_GFXStateController.OpData { obj = male, op = tp_GFXStateController.OperatorType.GameObjectEnableState, maleData = "0", femaleData = "" },
                        new tp_GFXStateController.OpData { obj = female, op = tp_GFXStateController.OperatorType.GameObjectEnableState, maleData = "0", femaleData = "1" },
                    }
                }
            };
            // With false, both objects follow femaleData: the empty string leaves male off and "1"
            // turns female on. With true, female follows its maleData "0" and goes off.
            controller.ChangeState(tp_GFXStateController.StateType.Move, false);
            Assert.False(male.activeSelf);
            Assert.True(female.activeSelf);
            controller.ChangeState(tp_GFXStateController.StateType.Move, true);
            Assert.False(female.activeSelf);
        }

        [Fact]
        public void ParticleCreaterEmitsAfterItsFirstInterval()
        {
            GameObject prefab = new GameObject("fx");
            ParticleEmitter emitter = prefab.AddComponent<ParticleEmitter>();
            prefab.AddComponent<ParticleAnimator>();
            GameObject host = new GameObject("host");
            tp_ParticleCreater creater = host.AddComponent<tp_ParticleCreater>();
            creater.Particle = emitter;
            creater.CreateNum = 1;
            creater.mainAnimator = new MAINANIMATION { firstinterval = 0.5f, interval = 1f, duration = 1f };
            creater.scaleLengthAnimator = new SCALELENGTHANI();
            creater.particleAlphaAni = new PARTICLEALPHAANI();
            // After 8 frames the first clone, named after the prefab, is under host. After 28
            // frames in all, its ParticleAnimator has autodestruct set and the creater has removed
            // itself.
            Frames(8);
            Transform clone = host.transform.GetChild(0);
            Assert.Equal("fx(Clone)", clone.name);
            Frames(20);
            Assert.True(clone.GetComponent<ParticleAnimator>().autodestruct);
            Assert.True(host.GetComponent<tp_ParticleCreater>() == null);
        }

        [Fact]
        public void SkyBoxSetAppliesItsFogAndAmbientValues()
        {
            GameObject go = new GameObject("sky");
            skyBoxSet sky = go.AddComponent<skyBoxSet>();
            sky.fog = true;
            sky.fogMode = FogMode.Exponential;
            sky.fogDensity = 0.02f;
            sky.ambientLight = Color.blue;
            // One frame is enough for the script to write its fog, fog mode, density and ambient
            // light into the global RenderSettings.
            Frames(1);
            Assert.True(RenderSettings.fog);
            Assert.Equal(FogMode.Exponential, RenderSettings.fogMode);
            Assert.Equal(0.02f, RenderSettings.fogDensity);
            Assert.Equal(Color.blue, RenderSettings.ambientLight);
        }
            [Fact]
        public void UvAnimatorScrollsTheOffsetAfterItsFirstInterval()
        {
            GameObject go = new GameObject("water");
            go.AddComponent<MeshRenderer>();
            tp_UVanimatior uv = go.AddComponent<tp_UVanimatior>();
            uv.firstinterval = 0.45f;
            uv.uvOffsetAnimation = new UVANI { useXAnimation = true, xScrollSpeed = 0.5f };
            // With firstinterval 0.45, nothing has scrolled after 4 frames. After 15 frames the
            // offset is 0.5 at xScrollSpeed 0.5, to 3 decimal places.
            Frames(4);
            Assert.Equal(0f, go.renderer.material.mainTextureOffset.x);
            Frames(11);
            Assert.Equal(0.5f, go.renderer.material.mainTextureOffset.x, 3);
        }

        [Fact]
        public void TextureAnimatorShowsItsFramesAndColorsWhilePlaying()
        {
            GameObject go = new GameObject("screen");
            go.AddComponent<MeshRenderer>();
            // The object is inactive while the animator and its sequences are set up, so Awake and
            // OnEnable see the filled-in fields.
            go.SetActive(false);
            Texture[] frames = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
            tp_TextureAnimator animator = go.AddComponent<tp_TextureAnimator>();
            animator.playNum = -1;
            animator.firstinterval = 0.5f;
            animator.frameSequentialAnimation = new SEQUENCE { useFrameSequentialAni = true, frames = frames, fps = 10 };
            animator.singleSequenceAnimation = new SINGLESEQUENCE();
            animator.uvOffsetAnimation = new UVANI();
            animator.uvScaleAnimation = new UVANI();
            animator.shaderColorType = App.Alignment.Center;
            animator.colorChanger = new COLORCHANGER { useColorChanger = true, colorSpeed = 0.5f, colors = new[] { Color.red, Color.blue } };
            animator.alphaChanger = new ALPHACHANGER();
            go.SetActive(true);
            // Before firstinterval 0.5, at 3 frames, no texture has been set. After 9 frames, at
            // fps 10, the second of the four frames is shown, and the color has both red and blue
            // in it.
            Frames(3);
            Assert.Null(go.renderer.material.mainTexture);
            Frames(6);
            Assert.Same(frames[1], go.renderer.material.mainTexture);
            Assert.True(go.renderer.material.color.r > 0f && go.renderer.material.color.b > 0f);
        }

        /// <summary>
        /// Builds an object with the given tag and a renderer whose material starts white, the
        /// color the changers are checked against.
        /// </summary>
        static GameObject Tagged(string name, string tag)
        {
            GameObject go = new GameObject(name);
            go.tag = tag;
            go.AddComponent<MeshRenderer>().material.color = Color.white;
            return go;
        }

        [Fact]
        public void ColorChangersFadeTaggedObjectsToTheTargetAndBack()
        {
            // a carries the tag that tp_textureColorChange is expected to act on without being
            // given one. b's tag is the one set as objectTag on tp_TagTexColorChange.
            GameObject a = Tagged("a", "darkenObject"), b = Tagged("b", "dimObject");
            GameObject host = new GameObject("host");
            host.SetActive(false);
            tp_textureColorChange change = host.AddComponent<tp_textureColorChange>();
            change.shaderColor = App.Alignment.Center;
            change.aDurationTime = 0.45f;
            change.bDurationTime = 0.45f;
            change.changeTime = 1f;
            tp_TagTexColorChange tagChange = host.AddComponent<tp_TagTexColorChange>();
            tagChange.objectTag = "dimObject";
            tagChange.shaderColor = App.Alignment.Center;
            tagChange.aDurationTime = 0.45f;
            tagChange.bDurationTime = 0.45f;
            tagChange.changeTime = 1f;
            host.SetActive(true);
            // The expected timeline, with changeTime 1 and fades of 0.45 each way, is: midway (red
            // between 0.3 and 0.7) after 11 frames, black after 18, and white again after 34.
            Frames(11);
            Assert.InRange(a.renderer.material.color.r, 0.3f, 0.7f);
            Assert.InRange(b.renderer.material.color.r, 0.3f, 0.7f);
            Frames(7);
            Assert.Equal(Color.black, a.renderer.material.color);
            Assert.Equal(Color.black, b.renderer.material.color);
            Frames(16);
            Assert.Equal(Color.white, a.renderer.material.color);
            Assert.Equal(Color.white, b.renderer.material.color);
        }

        [Fact]
        public void ColorToggleDarkensTaggedObjectsWhileEnabled()
        {
            GameObject a = Tagged("a", "darkenObject");
            GameObject host = new GameObject("host");
            host.SetActive(false);
            tp_TagTexColorToggle toggle = host.AddComponent<tp_TagTexColorToggle>();
            toggle.shaderColor = App.Alignment.Center;
            host.SetActive(true);
            Frames(1);
            Assert.Equal(Color.black, a.renderer.material.color);
            // Disabling brings the white back at once, with no frame stepped, so the toggle undoes
            // its darkening when it is disabled.
            toggle.enabled = false;
            Assert.Equal(Color.white, a.renderer.material.color);
        }

        [Fact]
        public void ObjCreaterSpawnsSeedsAndRemovesItsObjectWhenDone()
        {
            GameObject prefab = new GameObject("seed");
            GameObject host = new GameObject("host");
            host.SetActive(false);
            tp_OBJCreater creater = host.AddComponent<tp_OBJCreater>();
            creater.createOBJ = prefab;
            creater.createNum = 1;
            creater.firstInterval = 0.5f;
            creater.interval = 1f;
            creater.duration = 1f;
            // With autoDestory set and destory at App.Visibility.Shown, host itself is expected to
            // be destroyed once the creater is done.
            creater.autoDestory = true;
            creater.destory = App.Visibility.Shown;
            host.SetActive(true);
            // firstInterval 0.5 must fall between frame 4, when there is no child yet, and frame
            // 7, when the first clone is under host.
            Frames(4);
            Assert.Equal(0, host.transform.childCount);
            Frames(3);
            Assert.Equal("seed(Clone)", host.transform.GetChild(0).name);
            Frames(30);
            Assert.True(host == null);
        }
            [Fact]
        public void GfxSettingShowsTheObjectsUpToTheChosenQualityLevel()
        {
            GameObject low = new GameObject("low"), high = new GameObject("high");
            GameObject host = new GameObject("gfx");
            host.SetActive(false);
            MBGFXSetting setting = host.AddComponent<MBGFXSetting>();
            setting.level0GameObjects = new[] { low };
            setting.level2GameObjects = new[] { high };
            host.SetActive(true);
            GameObject mirror = new GameObject("mirror");
            mirror.SetActive(false);
            // mirror gets its MBObjectDisplayLevel while inactive, so level 5 is already set when
            // the component's OnEnable runs.
            mirror.AddComponent<MBObjectDisplayLevel>().level = 5;
            mirror.SetActive(true);
            // EnableAll is static and acts at once. Level 1 shows only the level-0 object, and
            // level 3 also shows the level-2 object and the mirror.
            MBGFXSetting.EnableAll(1);
            Assert.Equal(new[] { true, false, false }, new[] { low.activeSelf, high.activeSelf, mirror.activeSelf });
            MBGFXSetting.EnableAll(3);
            Assert.Equal(new[] { true, true, true }, new[] { low.activeSelf, high.activeSelf, mirror.activeSelf });
        }
    }
}
