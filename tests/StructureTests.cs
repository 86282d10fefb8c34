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
        public void Struct0x06_MutingHistory_SurvivesSixBlocks()
        {
            Struct0x06 send = new Struct0x06 { JokenChien = 1, JokenInput = 5, KeizokuTime = 7200, KaijoChienTime = 4000, InputJisaMin = 30, InputJisaMax = 3000 };
            send.History[0].Now = 1;
            send.History[43].Before1 = 1;   // ブロック2の最後
            send.History[44].Now = 1;       // ブロック3の最初
            send.History[255].Before7 = 1;  // ブロック6の最後

            Struct0x06 recv = Transfer(send, Struct0x06.BLOCK_NUM);

            Assert.Equal((1, 5, 7200, 4000, 30, 3000), (recv.JokenChien, recv.JokenInput, (int)recv.KeizokuTime, (int)recv.KaijoChienTime, (int)recv.InputJisaMin, (int)recv.InputJisaMax));
            for (int i = 0; i < Struct0x06.MAX_KOJIKUSU; i++)
            {
                Assert.Equal(send.History[i].GetData(), recv.History[i].GetData());
            }
        }

        [Fact]
        public void Struct0x22_MutingWrite_SentBlockByBlock_GivesSameValues()
        {
            Struct0x22 send = new Struct0x22 { HaichizuInfo = 4, JokenChien = 1, JokenInput = 6, KeizokuTime = 0xFFFF, KaijoChienTime = 4000, InputJisaMin = 0, InputJisaMax = 3000 };
            for (int i = 0; i < 256; i += 3)
            {
                send.Setting[i] = 1;
            }

            // SendStructUtil.SetStruct0x22 と同じく、ブロック番号を付けた別インスタンスに SetData(byte[]) してから送る
            Struct0x22 recv = new Struct0x22();
            for (byte block = 1; block <= Struct0x22.BLOCK_NUM; block++)
            {
                Struct0x22 detail = new Struct0x22 { BlockNumber = block };
                detail.SetData(send.GetData(block));
                recv.SetData(detail.GetData(), block);
            }

            Assert.Equal((4, 1, 6, 0xFFFF, 4000, 3000), (recv.HaichizuInfo, recv.JokenChien, recv.JokenInput, (int)recv.KeizokuTime, (int)recv.KaijoChienTime, (int)recv.InputJisaMax));
            Assert.Equal(send.Setting, recv.Setting);
        }

        [Fact]
        public void Struct0x20_BeamSlicesOfBlockSize_FillAll256Beams()
        {
            // SendStructUtil.SetStruct0x20: ブロックごとに BlockSize 本分の有効フラグを SetData する
            byte[] beams = new byte[256];
            for (int i = 0; i < beams.Length; i++)
            {
                beams[i] = (byte)(i % 2);
            }
            Struct0x20 send = new Struct0x20();
            int index = 0;
            for (byte block = 1; block <= Struct0x20.BLOCK_NUM; block++)
            {
                send.BlockNumber = block;
                send.SetData(beams.AsSpan(index, send.BlockSize).ToArray());
                index += send.BlockSize;
            }

            Assert.Equal(256, index);
            Assert.Equal(beams, Transfer(send, Struct0x20.BLOCK_NUM).FixBlankingEnabledArray);
        }

        [Fact]
        public void Struct0x51_OperationMonitor_InputsTravelInBlockFive()
        {
            Struct0x51 send = new Struct0x51 { MutingInputA = 1, TestInput = 1, OsddOutput = 1, UnstableLight = 1 };
            send.Status[0].Nyushako = 1;
            send.Status[255].Nyukoryo = 0x1F;
            send.Status[255].Gairanko = 2;

            Struct0x51 recv = Transfer(send, Struct0x51.BLOCK_NUM);

            Assert.Equal(216, Struct0x51.GetBlockSizeSum(4));
            Assert.Equal(0, Struct0x51.GetBlockSizeSum(0));
            Assert.Equal((1, 0x1F, 2), (recv.Status[0].Nyushako, recv.Status[255].Nyukoryo, recv.Status[255].Gairanko));
            Assert.Equal((1, 0, 1, 1, 1), (recv.MutingInputA, recv.MutingInputB, recv.TestInput, recv.OsddOutput, recv.UnstableLight));
        }

        [Fact]
        public void Struct0x21_FloatingBlanking_PacksMaxMinAsNibbles()
        {
            Struct0x21 send = new Struct0x21 { KojikuMax = 3, KojikuMin = 1, Edge = 1, RenFuren = 1 };
            send.FloatingBlankingEnabledArray[43] = 1;
            send.FloatingBlankingEnabledArray[44] = 1;

            Assert.Equal(0x31, send.GetData(1)[0]);
            Struct0x21 recv = Transfer(send, Struct0x21.BLOCK_NUM);
            Assert.Equal((3, 1, 1, 1), (recv.KojikuMax, recv.KojikuMin, recv.Edge, recv.RenFuren));
            Assert.Equal(send.FloatingBlankingEnabledArray, recv.FloatingBlankingEnabledArray);
        }

        [Fact]
        public void Struct0x02_IfStatus_StringsAndPowerOnTimeRoundTrip()
        {
            Struct0x02 send = new Struct0x02 { IFVer = "1.02", IFSerialNo = "A12345", CopyProtectCode = null, ConStatus = 3, TokoAllCH = 2, JukoAllCH = 2 };
            send.TokoTimeInfo.Date = DateTime.MinValue + new TimeSpan(400, 23, 59, 58);

            Struct0x02 recv = Transfer(send, 1);

            Assert.Equal(("1.02", "A12345", "", 3), (recv.IFVer, recv.IFSerialNo, recv.CopyProtectCode, (int)recv.ConStatus));
            Assert.Equal(send.TokoTimeInfo.Date, recv.TokoTimeInfo.Date);
            Assert.Equal(ConstUtil.TStruct.ConStatus.BOTH, (ConstUtil.TStruct.ConStatus)recv.ConStatus);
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

            Assert.Equal(0x05, send.GetData(1)[0]);
        }
    }
}
