/*
 * Round-trips transfer structures block by block. Transfer copies the GetData bytes of every block
 * into SetData on a fresh instance, and each test checks that the receiving side's fields match.
 * The tests also fix how Struct0x21 and Struct0x13 pack small values into the first data byte.
 */
using System;
using Common.Util;
using Structure.Com;
using Xunit;

namespace SF4D.Tests
{
    /// <summary>
    /// 伝送構造体: ブロックごとに GetData(block) した伝送データを SetData(data, block) で戻すと同じ値になること
    /// </summary>
    public class StructureTests
    {
        /// <summary>全ブロックを送り側から受け側へ移す（IFUnitCom と同じ手順）</summary>
        private static T Transfer<T>(T source, int blocks) where T : BaseStruct
        {
            // CreateInstance gives an empty object of the same type to receive into. Blocks are
            // numbered from 1, and each block must be exactly DATA_SIZE bytes.
            T target = (T)source.CreateInstance();
            for (byte block = 1; block <= blocks; block++)
            {
                byte[] data = source.GetData(block);
                Assert.Equal(BaseStruct.DATA_SIZE, data.Length);
                target.SetData(data, block);
            }
            return target;
        }

        [Fact]
        public void Struct0x20_BeamSlicesOfBlockSize_FillAll256Beams()
        {
            // SendStructUtil.SetStruct0x20: ブロックごとに BlockSize 本分の有効フラグを SetData する
            byte[] beams = new byte[256];
            for (int i = 0; i < beams.Length; i++)
            {
                // Alternating 0 and 1 values make a slice placed at the wrong offset change the
                // result.
                beams[i] = (byte)(i % 2);
            }
            Struct0x20 send = new Struct0x20();
            int index = 0;
            for (byte block = 1; block <= Struct0x20.BLOCK_NUM; block++)
            {
                send.BlockNumber = block;
                // BlockNumber selects the block that the one-argument SetData fills. After all
                // BLOCK_NUM blocks the offset must reach 256, so the slices cover the whole array
                // without gaps.
                send.SetData(beams.AsSpan(index, send.BlockSize).ToArray());
                index += send.BlockSize;
            }

            Assert.Equal(256, index);
            Assert.Equal(beams, Transfer(send, Struct0x20.BLOCK_NUM).FixBlankingEnabledArray);
        }

        [Fact]
        public void Struct0x21_FloatingBlanking_PacksMaxMinAsNibbles()
        {
            Struct0x21 send = new Struct0x21 { KojikuMax = 3, KojikuMin = 1, Edge = 1, RenFuren = 1 };
            send.FloatingBlankingEnabledArray[43] = 1;
            send.FloatingBlankingEnabledArray[44] = 1;

            // KojikuMax 3 and KojikuMin 1 share the first byte as high and low nibbles: 3 << 4 | 1
            // gives 0x31.
            Assert.Equal(0x31, send.GetData(1)[0]);
            Struct0x21 recv = Transfer(send, Struct0x21.BLOCK_NUM);
            Assert.Equal((3, 1, 1, 1), (recv.KojikuMax, recv.KojikuMin, recv.Edge, recv.RenFuren));
            Assert.Equal(send.FloatingBlankingEnabledArray, recv.FloatingBlankingEnabledArray);
        }

        [Fact]
        public void Struct0x13_ProtectBits_UnlimitedWritesNoRestriction()
        {
            // SendStructUtil.SetStruct0x13 は各モードを (byte) で渡し、1ビットに詰める
            Struct0x13 send = new Struct0x13
            {
                ProtectWrite = (byte)ConstUtil.TStruct.ProtectModes.PROTECT_BY_PASSWORD,
                ProtectRead = (byte)ConstUtil.TStruct.ProtectModes.Unlimited,
                ProtectInitialize = (byte)ConstUtil.TStruct.ProtectModes.On,
                ProtectPcWrite = (byte)ConstUtil.TStruct.ProtectModes.NONE,
            };

            // Each mode packs into a single bit of the first byte; Unlimited for read is expected
            // to add no bit, and the other three modes together give 0x05.
            Assert.Equal(0x05, send.GetData(1)[0]);
        }
    }
}
