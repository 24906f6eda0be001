/*
 * Checks how the game loads its configs and templates at start: the shipped files, a truncated
 * config, the order of templates and entries loaded twice. Each test prepares a data folder, and
 * Load points Application.dataPath at it, starts a Game and waits for its progress to reach 1.
 * Results are read from Config and Template, whose ErrorInfo holds any load failure. Animation and
 * LoginString each write one record in the binary layout the loader reads: a type name, then that
 * type's fields in order.
 */
using System;
using System.Collections;
using System.IO;
using App.Transforms;
using Metadata;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MetadataTests : SceneTest
    {
        /// <summary>
        /// A temp folder of its own for each test instance, so the files one test writes never mix
        /// with another's.
        /// </summary>
        readonly string _data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "data");

        /// <summary>Starts the game on the data folder: its start loads the configs and the templates through
        /// its downloads, then the interface manifest (an empty one where the folder has none).</summary>
        static void Load(string data)
        {
            Application.dataPath = data;
            // Cleared so that an update location left by an earlier test does not carry over into
            // this start.
            DownloadPaths.UpdateUrl = null;
            string manifest = Path.Combine(data, "interfaces", "ui.xml");
            if (!File.Exists(manifest))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(manifest));
                File.WriteAllText(manifest, "<uis/>");
            }
            // Reset to 0 so the wait below cannot pass on the progress of an earlier start that
            // had already finished.
            global::Game.CurProgress = 0f;
            new GameObject("Game").AddComponent<global::Game>();
            Until(() => global::Game.CurProgress == 1f, 600);
        }

        static void Animation(BinaryWriter w, int id, string name)
        {
            // Type name, id, name, gender as an int, folder and file name; the file name repeats
            // the name and is read back as fileName.
            w.Write("AnimationTemplate");
            w.Write(id);
            w.Write(name);
            w.Write((int)Gender.Both);
            w.Write("animations");
            w.Write(name);
        }

        static void LoginString(BinaryWriter w, string hint)
        {
            w.Write("LoginString");
            // A bool, then four strings; the second is read as noNetworkHint, as the duplicate
            // test shows.
            w.Write(false);
            foreach (string text in new[] { "waiting", hint, "no user", "platform" }) w.Write(text);
        }

        [Fact]
        public void TheShippedConfigsAndTemplatesLoad()
        {
            Load(Assets.Folder);
            Assert.Null(Config.ErrorInfo);
            Assert.Null(Template.ErrorInfo);
            ServerListConfig servers = Config.Item<ServerListConfig>();
            Assert.Equal("servers", servers.name);
            Assert.Equal("127.0.0.1", servers.zones[0].hostName);
            Assert.Equal(29000, servers.zones[0].port);
            Assert.Equal(new[] { 29001 }, servers.zones[0].subServers[1].ports);
            Assert.Equal("Please enter a user name.", Config.Item<Metadata.LoginString>().noUsernameHint);
            Assert.Equal(2, Config.GetSystemMsg(2).type);
            AnimationTemplate stand = Template.GetValue(2001) as AnimationTemplate;
            Assert.Equal("stand", stand.name);
            Assert.Equal(Gender.Both, stand.gender);
            Assert.Equal("Rename card", ((IvtrItemTemplate)Template.GetValue(1001)).name);
        }

        [Fact]
        public void ACorruptConfigFileSetsErrorInfoAndAMissingTemplateFileLoadsNothing()
        {
            Directory.CreateDirectory(Path.Combine(_data, "metadata", "configs"));
            byte[] shipped = File.ReadAllBytes(Path.Combine(Assets.Folder, "metadata", "configs", "all.txt"));
            // Only the first half of the shipped config file is written, so reading it fails part
            // way through.
            File.WriteAllBytes(Path.Combine(_data, "metadata", "configs", "all.txt"), shipped[..(shipped.Length / 2)]);
            Load(_data);
            Assert.NotNull(Config.ErrorInfo);
            // Only configs were written, so there is no template file: the template load reports
            // no error, yet holds nothing.
            Assert.Null(Template.ErrorInfo);
            Assert.Null(Template.GetValue(2001));
        }

        [Fact]
        public void TemplatesComeInTheFileOrder()
        {
            Assets.WriteMetadata(_data, "templates", w =>
            {
                Animation(w, 3, "wave");
                Animation(w, 1, "stand");
                Animation(w, 2, "bow");
            });
            Load(_data);
            // The ids stay in file order 3, 1, 2 rather than being sorted, and id 2 maps to the
            // bow record.
            Assert.Equal(new[] { 3, 1, 2 }, Array.ConvertAll(Template.ItemsArray<AnimationTemplate>(), t => t.id));
            Assert.Equal("bow", ((AnimationTemplate)Template.GetValue(2)).fileName);
        }

        [Fact]
        public void ATypeOrIdLoadedTwiceFailsTheLoad()
        {
            Assets.WriteMetadata(_data, "configs", w =>
            {
                LoginString(w, "first");
                LoginString(w, "second");
            });
            Assets.WriteMetadata(_data, "templates", w =>
            {
                Animation(w, 1, "stand");
                Animation(w, 1, "wave");
            });
            Load(_data);
            // The second LoginString fails with ArgumentException, but the first one stays loaded.
            Assert.IsType<ArgumentException>(Config.ErrorInfo);
            Assert.Equal("first", Config.Item<Metadata.LoginString>().noNetworkHint);
            Assert.IsType<ArgumentException>(Template.ErrorInfo);
        }
    }
}
