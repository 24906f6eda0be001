/*
 * Exercises avatar dressing, model building, the texture cache, the hall room list, skin-material
 * lookup and remembered default items. Each test instance gets its own temp data folder.
 * LoadEquipment writes equipment templates and one bundle per piece there, starts the Game
 * component and steps the engine until loading reports full progress; only then are characters
 * built. Static caches such as TextureCache, RoomList and EquipDefaults outlive a test, so the
 * tests that use them reset them first and clear any listener or remembered item they leave
 * behind. Settle runs a few frames at the end so no piece download is still running when the next
 * test starts.
 */
using System;
using System.IO;
using App.Avatars;
using App.Transforms;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AvatarTests : SceneTest
    {
        /// <summary>
        /// xUnit makes a new instance for every test and the GUID differs each time, so no two
        /// tests share a data folder.
        /// </summary>
        readonly string _data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "data");

        /// <summary>Starts the game on a data folder whose templates are the given equipment pieces (id, slot).</summary>
        void LoadEquipment(params (int id, int slot)[] pieces)
        {
            // Every template record is written in one fixed field order: type tag, id, name, item
            // type, two zero ints and two false flags, and last the slot the piece is worn on.
            Assets.WriteMetadata(_data, "templates", w =>
            {
                foreach ((int id, int slot) in pieces)
                {
                    w.Write("EquipmentTemplate");
                    w.Write(id);
                    w.Write("piece " + id);
                    w.Write((int)ItemType.IT_EQUIP);
                    w.Write(0); w.Write(0); w.Write(false); w.Write(false);
                    w.Write(slot);
                }
            });
            // Each piece gets its own bundle, equipments/<id>.unity3d, holding one object with a
            // MeshRenderer, so the piece can load and render.
            foreach ((int id, int slot) in pieces) Bundle("equipments/" + id + ".unity3d", "piece MeshRenderer\n");
            Directory.CreateDirectory(Path.Combine(_data, "interfaces"));
            // An empty uis element lets the interface step of loading finish with no UI
            // definitions.
            File.WriteAllText(Path.Combine(_data, "interfaces", "ui.xml"), "<uis/>");
            Application.dataPath = _data;
            DownloadPaths.UpdateUrl = null;
            // Progress is set back to 0 so the wait below cannot end at once on a 1 left over from
            // an earlier test.
            global::Game.CurProgress = 0f;
            new GameObject("Game").AddComponent<global::Game>();
            // The engine is stepped at most 600 times by 0.1 s, which is 60 simulated seconds; if
            // progress never reaches 1, the loop still ends and the test's own asserts then fail.
            for (int i = 0; i < 600 && global::Game.CurProgress != 1f; i++) Engine.Step(0.1f);
        }

        /// <summary>
        /// Writes a bundle file as a "#prefab" header followed by the given layout lines, creating
        /// the folders on the way.
        /// </summary>
        void Bundle(string path, string layout)
        {
            path = Path.Combine(_data, path);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "#prefab\n" + layout);
        }

        /// <summary>Lets the pieces' downloads end, so that none is left in flight for the next test.</summary>
        static void Settle()
        {
            Frames(10);
        }

        /// <summary>
        /// Only id is set on each entry; any other field keeps its default.
        /// </summary>
        static RpcDataVector<GInventory> Inventory(params int[] ids)
        {
            RpcDataVector<GInventory> inventory = new RpcDataVector<GInventory>();
            foreach (int id in ids) inventory.Add(new GInventory { id = id });
            return inventory;
        }

        [Fact]
        public void ACharacterDressedFromItsInventoryWearsEachPieceOnItsSlot()
        {
            LoadEquipment((3001, 3), (3002, 4), (3003, 1), (3004, 5));
            Character character = new Character(Gender.Female);
            // 9999 has no template, yet the returned collection is empty and only four pieces are
            // counted, so an unknown id is dropped without being reported.
            Assert.Empty(character.LoadInventory(Inventory(3001, 3002, 3003, 3004, 9999)));
            Assert.Equal(4, character.ItemCount());
            Assert.Equal(3001, character.GetSlot(3).ID);
            // Slot 1 is held by a CharacterElement, a different type from the other slots.
            Assert.IsType<CharacterElement>(character.GetSlot(1));
            Assert.Equal(4, character.GetItemById(3002).Pos);
            Settle();
        }

        [Fact]
        public void AWholeBodyPieceTakesOffTheUpperAndLowerPiecesAndKeepsTheFace()
        {
            LoadEquipment((3001, 3), (3002, 4), (3003, 1), (3005, 6));
            Character character = new Character(Gender.Male);
            character.LoadInventory(Inventory(3001, 3002, 3003));
            // 3005 goes on slot 6 and returns the pieces it displaced in slot order: 3001 from
            // slot 3 and 3002 from slot 4, while 3003 stays on slot 1.
            var displaced = character.PutItemById(3005);
            Assert.Equal(new[] { 3001, 3002 }, displaced.ConvertAll(d => d.ID).ToArray());
            Assert.Null(character.GetSlot(3));
            Assert.Equal(3005, character.GetSlot(6).ID);
            Assert.Equal(3003, character.GetSlot(1).ID);
            // Putting on a piece that is already worn displaces nothing.
            Assert.Empty(character.PutItemById(3005));
            Settle();
        }
    
        [Fact]
        public void ACharacterBuildsItsModelFromTheBonesAndPutsEachPieceOnIt()
        {
            // Bone bundles for both genders are written before loading; each lists the chain
            // bones, bip_Spine, bip_Neck, in which NeckBone is found.
            foreach (string gender in new[] { "boy", "girl" })
                Bundle("playermodel/bonesbase_" + gender + ".unity3d", "bones\nbones/bip_Spine\nbones/bip_Spine/bip_Neck\n");
            LoadEquipment((3001, 3), (3003, 1));
            Character character = new Character(Gender.Female);
            character.LoadInventory(Inventory(3001, 3003));
            // BuildModel runs only after the pieces report ready, waiting at most 100 steps of 0.1
            // s.
            for (int i = 0; i < 100 && !character.AreItemsReady; i++) Engine.Step(0.1f);
            character.BuildModel(WorldType.WaitRoom);
            Assert.Equal("bip_Neck", character.NeckBone.name);
            Assert.NotNull(character.CurrentAnimation);
            // The asserted 0.95 scale is the one applied to a model built for WorldType.WaitRoom.
            Assert.Equal(0.95f, character.Model.transform.localScale.x);
            Assert.Same(character.Model.transform, character.GetSlot(3).Model.transform.parent);
            Assert.NotNull(((CharacterElement)character.GetSlot(1)).CurrentRenderer);
            character.DestroyModel();
            Frames(1);
            Assert.Null(character.Model);
            // A destroyed Unity object compares equal to null through UnityEngine.Object's ==
            // operator, although the C# reference is still set; that is why this line uses
            // Assert.True with == instead of Assert.Null.
            Assert.True(character.GetSlot(3).Model == null);
            Settle();
        }
    
        /// <summary>Downloads the texture bundle t/i and takes it from the cache.</summary>
        static Texture2D AcquireTexture(int i)
        {
            // Steps the engine at most 100 times waiting for the bundle, then Acquire counts one
            // holder for the texture.
            WebItem web = global::Game.TryDownloadAssetBundle("t/" + i + ".unity3d");
            for (int n = 0; n < 100 && !web.isDone; n++) Engine.Step(0.1f);
            return TextureCache.Acquire(web);
        }

        /// <summary>A web item's url is the name of the file it fetched.</summary>
        static string Url(int i)
        {
            return "t/" + i + ".unity3d";
        }

        [Fact]
        public void TheTextureCacheCountsItsHoldersAndEvictsTheOldestReleasedOnceFull()
        {
            // 82 texture bundles are written: slots 0 to 79 fill the cache, and 80 and 81 are used
            // to force eviction.
            for (int i = 0; i < 82; i++)
            {
                Directory.CreateDirectory(Path.Combine(_data, "t"));
                File.WriteAllText(Path.Combine(_data, "t", i + ".unity3d"), "#texture");
            }
            LoadEquipment();
            // Clears holders a previous test may have left in the static cache.
            TextureCache.ReleaseAll();
            Texture2D first = AcquireTexture(0);
            // AcquireByUrl adds a second holder to texture 0, so the Release that follows leaves
            // it with one.
            Assert.Same(first, TextureCache.AcquireByUrl(Url(0)));
            TextureCache.Release(Url(0));
            Texture2D second = null;
            for (int i = 1; i < 80; i++)
            {
                Texture2D t = AcquireTexture(i);
                if (i == 1) second = t;
            }
            // Texture 1 drops to zero holders first; a frame passes before texture 0 also reaches
            // zero, so 1 is the earlier-released entry.
            TextureCache.Release(Url(1));
            Frames(1);
            TextureCache.Release(Url(0));
            // Acquiring 80 with the cache full evicts texture 1, the earliest released, and
            // destroys it; texture 0, released later, stays.
            Texture2D full = AcquireTexture(80);
            Assert.True(second == null);
            Assert.Null(TextureCache.AcquireByUrl(Url(1)));
            Assert.Same(first, TextureCache.AcquireByUrl(Url(0)));
            Assert.Same(full, TextureCache.AcquireByUrl(Url(80)));
            // Texture 80 was acquired twice, through AcquireTexture and AcquireByUrl, and released
            // once, so it is still held when 81 comes in.
            TextureCache.Release(Url(80));
            AcquireTexture(81);
            Assert.Same(full, TextureCache.AcquireByUrl(Url(80)));
        }
    
        [Fact]
        public void TheHallRoomListAddsTheOpenRoomsOfEachUpdateAndTellsItsListeners()
        {
            // RoomList is a singleton, so it is cleared first, and its Changed handler is set back
            // to null at the end.
            RoomList rooms = RoomList.Instance();
            rooms.Clear();
            int changes = 0;
            rooms.Changed = list => changes++;
            RpcDataVector<RoomBriefInfo> update = new RpcDataVector<RoomBriefInfo>();
            update.Add(new RoomBriefInfo { id = 7, status = 1, playerlimit = 6, malenumber = 2 });
            update.Add(new RoomBriefInfo { id = 8, status = 0 });
            // The same update is applied twice: each time room 7 (status 1) is appended and room 8
            // (status 0) is left out. The result is [7, 7] and two change notices, so a repeated
            // id is added again, not merged.
            rooms.Update(update);
            rooms.Update(update);
            Assert.Equal(2, changes);
            Assert.Equal(new[] { 7, 7 }, rooms.GetRooms().ConvertAll(r => r.Id).ToArray());
            Assert.Equal(2, rooms.FindById(7).MaleCount);
            Assert.Null(rooms.FindById(8));
            rooms.Changed = null;
        }
    
        [Fact]
        public void ASkinMaterialIsFoundByTheNamePatternConfiguredForItsType()
        {
            // The configs record gives equipment type 3 the name pattern _skin$; no pattern is
            // written for type 4.
            Assets.WriteMetadata(_data, "configs", w =>
            {
                w.Write("SkinMaterials");
                w.Write(false);
                w.Write(1);
                w.Write(3);
                w.Write("_skin$");
            });
            LoadEquipment();
            Material[] mats = { new Material((Shader)null) { name = "shirt" }, new Material((Shader)null) { name = "arm_skin" } };
            // FindMaterialIndex returns the index of the first material whose name matches, here 1
            // for arm_skin. It returns -1 when nothing matches or the type has no pattern.
            Assert.Equal(1, SkinMaterialLookup.FindMaterialIndex(3, mats));
            Assert.Equal(-1, SkinMaterialLookup.FindMaterialIndex(3, new[] { mats[0] }));
            Assert.Equal(-1, SkinMaterialLookup.FindMaterialIndex(4, mats));
        }
    
        [Fact]
        public void RememberedItemsDressOnlyTheSlotsACharacterLeavesBare()
        {
            LoadEquipment((3001, 3), (3002, 4), (3003, 1), (3005, 6));
            // Remembered items are static, so they are cleared both before and after the test.
            EquipDefaults.ClearRemembered();
            EquipDefaults.RememberItem((int)EquipType.Upper, 3001, null);
            EquipDefaults.RememberItem((int)EquipType.Lower, 3002, null);
            EquipDefaults.RememberItem(1, 3003, null);
            Character bare = new Character(Gender.Male);
            // A character wearing nothing gets all three remembered pieces, on slots 3, 4 and 1.
            bare.RefreshOutfit();
            Assert.Equal(3, bare.ItemCount());
            Character dressed = new Character(Gender.Male);
            dressed.PutItemById(3005);
            // With the whole-body piece already on, the remembered upper piece is not added to
            // slot 3, while the remembered slot-1 piece still is.
            dressed.RefreshOutfit();
            Assert.Null(dressed.GetSlot(3));
            Assert.Equal(3003, dressed.GetSlot(1).ID);
            EquipDefaults.ClearRemembered();
            Settle();
        }
    }
}
