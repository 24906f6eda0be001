/*
 * Checks the byte layout of OctetsStream values, Octets text, vectors and whole protocol frames,
 * and how frames are decoded through the CommandList registry. Writing is chained marshal calls;
 * reading is unmarshal calls in the same order from the start of the same stream. The constructor
 * registers the commands, so unmarshal_Protocol can turn a frame's type id back into its class;
 * the protocol tests depend on that registration.
 */
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Rpcdata;
using Xunit;

namespace Tests
{
    /// <summary>The wire format of OctetsStream, frames and the message registry.</summary>
    public class CodecTests
    {
        public CodecTests()
        {
            CommandList.RegisterCommands();
        }

        [Fact]
        public void EachFieldKindIsBigEndianAtItsWidth()
        {
            // Each marshal returns the stream, so the calls chain; each value is written at its
            // own width, most significant byte first.
            OctetsStream os = new OctetsStream()
                .marshal((byte)0xFE).marshal((sbyte)-2).marshal(true).marshal((short)-2).marshal((ushort)0xABCD)
                .marshal(0x01020304).marshal(0xF0000001u).marshal(0x0102030405060708L).marshal(1.5f);
            Assert.Equal(new byte[] { 0xFE, 0xFE, 1, 0xFF, 0xFE, 0xAB, 0xCD, 1, 2, 3, 4, 0xF0, 0, 0, 1,
                1, 2, 3, 4, 5, 6, 7, 8, 0x3F, 0xC0, 0, 0 }, os.getBytes());

            // Reads start from the front of the stream regardless of the writes, and must follow
            // the written order, because nothing in the bytes marks a field's type.
            Assert.Equal(0xFE, os.unmarshal_byte());
            Assert.Equal(-2, os.unmarshal_sbyte());
            Assert.True(os.unmarshal_bool());
            Assert.Equal(-2, os.unmarshal_short());
            Assert.Equal(0xABCD, os.unmarshal_ushort());
            Assert.Equal(0x01020304, os.unmarshal_int());
            Assert.Equal(0xF0000001u, os.unmarshal_uint());
            Assert.Equal(0x0102030405060708L, os.unmarshal_long());
            Assert.Equal(1.5f, os.unmarshal_float());
        }

        [Fact]
        public void OctetsCarryTextAfterItsByteCount()
        {
            Octets text = new Octets("舞 go");
            // size() counts UTF-8 bytes, not characters: three for the CJK character plus one each
            // for the space, "g" and "o" gives 6.
            Assert.Equal(6, text.size());
            Assert.Equal("舞 go", text.ToString());
            Assert.Equal("舞 go", text.getUTF8String());

            OctetsStream os = new OctetsStream().marshal(text);
            // On the wire, a four-byte big-endian byte count comes before the raw bytes.
            Assert.Equal(new byte[] { 0, 0, 0, 6, 0xE8, 0x88, 0x9E, 0x20, 0x67, 0x6F }, os.getBytes());
            Assert.Equal("舞 go", os.unmarshal_Octets().getString());
        }

        [Fact]
        public void VectorsCarryTheirCountAndAreFilledInPlace()
        {
            OctetsStream os = new OctetsStream()
                .marshal(new ShortVector { 1, -1 })
                .marshal(new RpcDataVector<GPair> { new GPair { key = 7, value = 9 } });
            // Each vector starts with a four-byte element count; a GPair is its two four-byte
            // ints.
            Assert.Equal(new byte[] { 0, 0, 0, 2, 0, 1, 0xFF, 0xFF, 0, 0, 0, 1, 0, 0, 0, 7, 0, 0, 0, 9 }, os.getBytes());

            ShortVector shorts = new ShortVector { 5, 5, 5 };
            RpcDataVector<GPair> pairs = new RpcDataVector<GPair>();
            // The three values already in shorts are replaced, not added to, so two are left.
            os.unmarshal(shorts).unmarshal(pairs);
            Assert.Equal(new short[] { 1, -1 }, shorts);
            Assert.Equal(9, Assert.Single(pairs).value);

            // Clone copies the elements too: changing the copy's pair leaves the original's value
            // at 9.
            RpcDataVector<GPair> copy = (RpcDataVector<GPair>)pairs.Clone();
            copy[0].value = 1;
            Assert.Equal(9, pairs[0].value);
        }

        [Fact]
        public void NestedRecordsComeBackInANewMessage()
        {
            ActivityOpenServerDetailNotify sent = new ActivityOpenServerDetailNotify { activity_id = 3, id = 4, day = 2 };
            sent.info.finish_progress.AddRange(new long[] { 10, 20 });
            sent.info.obtain_reward_mask = 5;

            OctetsStream frame = new OctetsStream().marshal(sent);
            // The frame is decoded through the registry into a new object, with the nested info
            // record and its list rebuilt.
            ActivityOpenServerDetailNotify got = Assert.IsType<ActivityOpenServerDetailNotify>(frame.unmarshal_Protocol());
            Assert.NotSame(sent, got);
            Assert.Equal(new object[] { 3, 4, 2, 5 }, new object[] { got.activity_id, got.id, got.day, got.info.obtain_reward_mask });
            Assert.Equal(new long[] { 10, 20 }, got.info.finish_progress);
        }

        [Fact]
        public void AFrameSplitAcrossReadsIsDecodedWhenWhole()
        {
            byte[] frame = new OctetsStream().marshal(new ItemUse { pos = 3, count = 2, content = new Octets("x") }).getBytes();
            OctetsStream incoming = new OctetsStream();
            // The frame arrives in three pieces: six bytes, then everything but the last byte,
            // then that byte. hasFrame stays false until the frame is complete.
            incoming.append(frame, 0, 6);
            Assert.False(incoming.hasFrame());
            incoming.append(frame, 6, frame.Length - 7);
            Assert.False(incoming.hasFrame());
            incoming.append(frame, frame.Length - 1, 1);
            Assert.True(incoming.hasFrame());

            ItemUse got = Assert.IsType<ItemUse>(incoming.unmarshal_Protocol());
            Assert.Equal(new object[] { 3, 2, "x" }, new object[] { got.pos, got.count, got.content.ToString() });
            // Decoding uses up the whole frame, so nothing is left to decode.
            Assert.False(incoming.hasFrame());
        }

        [Fact]
        public void AnUnknownTypeIsSkippedByItsLength()
        {
            // A frame is built by hand as a type id with a length-prefixed body. Type 999999 has
            // no registered class, so its three-byte body is skipped and null is returned; the
            // SelectRole frame that follows still decodes.
            OctetsStream incoming = new OctetsStream().marshal(999999).marshal(new Octets(new byte[] { 1, 2, 3 }))
                .marshal(new SelectRole { roleid = 42, lineid = 1 });

            Assert.Null(incoming.unmarshal_Protocol());
            SelectRole got = Assert.IsType<SelectRole>(incoming.unmarshal_Protocol());
            Assert.Equal(42, got.roleid);
        }
    }
}
