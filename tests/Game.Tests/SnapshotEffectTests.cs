/*
 * Drives the snapshot effects frame by frame on textured quads in a scene with a main camera at
 * the origin. The overlay gets a material of its own that holds a render texture. It starts at a
 * scale of 1024 by 768, shrinks, fades its alpha and then destroys itself. The four-way split
 * shrinks its whole image and then hides it. It passes the texture to its parts, each of which
 * shows one quarter. The whole group is then destroyed.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SnapshotEffectTests : SceneTest
    {
        public SnapshotEffectTests()
        {
            MainCamera(Vector3.zero);
        }

        /// <summary>
        /// Builds a named quad whose UITexture gets a fresh material with a null shader, under a
        /// parent when one is given; each test adds the effect behaviours to it.
        /// </summary>
        static GameObject Snapshot(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            go.AddComponent<UITexture>().material = new Material((Shader)null);
            return go;
        }

        [Fact]
        public void OverlayCapturesTheScreenShrinksAndFadesAway()
        {
            GameObject overlay = Snapshot("overlay", null);
            Material shared = overlay.GetComponent<UITexture>().material;
            overlay.AddComponent<MBSnapshotOverlay>();
            overlay.AddComponent<MBSnapshotScreen>();
            Frames(1);
            UITexture texture = overlay.GetComponent<UITexture>();
            // The overlay must swap in its own material and not draw into the shared one, and that
            // material must carry a render texture.
            Assert.NotSame(shared, texture.material);
            Assert.IsType<RenderTexture>(texture.material.mainTexture);
            Assert.Equal(new Vector3(1024f, 768f, 1f), overlay.transform.localScale);
            Frames(21);
            // After 22 frames both axes are at 0.4 of the start: 1024 × 0.4 = 409.6 and 768 × 0.4
            // = 307.2.
            Assert.Equal(409.6f, overlay.transform.localScale.x, 2);
            Assert.Equal(307.2f, overlay.transform.localScale.y, 2);
            Frames(5);
            Assert.True(texture.material.GetFloat("_Alpha") < 1f);
            Frames(8);
            // Unity's overloaded == reports a destroyed object as null, so this shows the overlay
            // removed itself after its fade.
            Assert.True(overlay == null);
        }

        [Fact]
        public void Split4ShrinksThenHandsTheImageToItsFourParts()
        {
            GameObject root = new GameObject("split");
            GameObject whole = Snapshot("whole", root.transform);
            whole.AddComponent<MBSnapshotSplit4>();
            whole.AddComponent<MBSnapshotScreen>();
            GameObject part = Snapshot("topRight", root.transform);
            part.AddComponent<MBSnapshotSplit4Part>().Direction = MBSnapshotSplit4Part.SplitPosition.TopRight;
            Assert.True(whole.GetComponent<UITexture>().enabled);
            Frames(1);
            Assert.True(whole.GetComponent<UITexture>().enabled);
            Frames(16);
            Assert.False(whole.GetComponent<UITexture>().enabled);
            Material material = part.GetComponent<UITexture>().material;
            Assert.IsType<RenderTexture>(material.mainTexture);
            // The top-right part samples one quarter of the texture, with UV offset 0.5,0.5 and UV
            // scale 0.5,0.5.
            Assert.Equal(new Vector2(0.5f, 0.5f), material.GetTextureOffset("_MainTex"));
            Assert.Equal(new Vector2(0.5f, 0.5f), material.GetTextureScale("_MainTex"));
            Assert.Equal(204.8f, part.transform.localScale.x, 2);
            Frames(16);
            // Once the parts are done the split destroys the root it was built under, the parts
            // with it.
            Assert.True(root == null);
        }
    }
}
