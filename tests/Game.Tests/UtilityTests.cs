/*
 * Checks small static helpers: parsing compact and Unix times, reading and writing hex colours, a
 * frame-counted cooldown gate, and path joining and folder creation.
 */
using System;
using System.IO;
using App.Transforms;
using Chat;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UtilityTests : SceneTest
    {
        [Fact]
        public void TimeUtilReadsCompactAndUnixTimes()
        {
            Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 5), TimeUtil.ParseCompactTimestamp("20261214093005"));
            // 86430 seconds is one day (86400) plus 30 seconds after the Unix epoch.
            Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 30), TimeUtil.FromUnixSeconds(86430));
        }

        [Fact]
        public void ColorUtilParsesAndWritesHexColors()
        {
            Color c = ColorUtil.ParseHexColor("FF8000");
            Assert.Equal(1f, c.r);
            Assert.Equal(128f / 255f, c.g, 5);
            Assert.Equal("FF8000", ColorUtil.ToHexString(c));
            // Five digits, or characters that are not hex, fall back to white.
            Assert.Equal(Color.white, ColorUtil.ParseHexColor("12345"));
            Assert.Equal(Color.white, ColorUtil.ParseHexColor("GGGGGG"));
        }

        [Fact]
        public void CooldownGateLetsOnePassPerPeriod()
        {
            CooldownGate.ResetCooldown();
            Frames(11);
            // Eleven frames after the reset the short gate opens once; a second try in the same
            // frame is refused.
            Assert.True(CooldownGate.TryPassShortCooldown());
            Assert.False(CooldownGate.TryPassShortCooldown());
            Frames(11);
            // Counting from the reset, the long gate is still shut after 22 frames and opens by
            // 32.
            Assert.False(CooldownGate.TryPassLongCooldown());
            Frames(10);
            Assert.True(CooldownGate.TryPassLongCooldown());
        }

        [Fact]
        public void FileSystemUtilityJoinsPathsAndMakesFolders()
        {
            // The slashes on both sides of the join become one, and an empty first part returns
            // the second part unchanged.
            Assert.Equal("data/metadata/all.txt", FileSystemUtility.CombinePath("data/", "/metadata/all.txt"));
            Assert.Equal("b", FileSystemUtility.CombinePath("", "b"));
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"), "cache");
            FileSystemUtility.EnsureDirectory(dir);
            Assert.True(Directory.Exists(dir));
            Directory.Delete(Path.GetDirectoryName(dir), true);
        }
    }
}
