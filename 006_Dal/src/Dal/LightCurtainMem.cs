/*
 * Holds the latest data received from light curtain projector (TOKO) and receiver (JUKO) units as
 * process-wide static state, kept per channel in fixed five-slot arrays. Refresh methods either
 * fetch fresh structures through SendStructUtil or merge pushed data (Update0x02/0x03/0x51/0x90)
 * into the stored objects, filing each result under its reported channel and projector/receiver
 * side. Struct0x02 is the hub: its connection status and channel counts drive every channel loop,
 * the can-transmit checks and the choice of which side to refresh. The full and shortened channel
 * counts must stay at or below five, because every loop indexes the arrays directly. Several
 * refreshes bracket their work with PeriodicProc pause/restart calls, and restart runs in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using Structure.Com;
using Common.Util;
using Common.Xml.LightCurtain;
using ConStatus = Common.Util.ConstUtil.TStruct.ConStatus;

namespace Dal
{
    /// <summary>
    /// 光線式ディスプレイメモリクラス
    /// </summary>
    public class LightCurtainMem
    {
        // 共通で持ち続けるデータ
        private static bool isPolling;
        /// <summary>
        /// Serial numbers saved by SaveWriteProcessTarget, per channel and side. They start as
        /// empty strings until the first save.
        /// </summary>
        private static Dictionary<SendTarget, string>[] writeProcessTarget;
        /// <summary>
        /// Latest 0x01 structure per channel and side. The structure carries the ProtectSet and
        /// ProtectCode values that IsPassword compares.
        /// </summary>
        private static Dictionary<SendTarget, Structure.Com.Struct0x01>[] struct0x01;
        /// <summary>
        /// Connection status and channel counts. Almost every other method reads this object, so it
        /// should be refreshed before the per-channel data.
        /// </summary>
        private static Structure.Com.Struct0x02 struct0x02;
        /// <summary>
        /// Latest 0x03 structure per channel and side: model code, pitch type, beam count, lockout
        /// code and serial number.
        /// </summary>
        private static Dictionary<SendTarget, Structure.Com.Struct0x03>[] struct0x03;
        /// <summary>
        /// Status blocks merged piecewise by Update0x51, plus input and output flags taken from
        /// block 5.
        /// </summary>
        private static Structure.Com.Struct0x51 struct0x51;
        /// <summary>
        /// Input and switch states copied field by field by Update0x90.
        /// </summary>
        private static Structure.Com.Struct0x90 struct0x90; 

        // 渡し用の一時データ
        private static Dictionary<SendTarget, Structure.Com.Struct0x08>[] struct0x08;
        /// <summary>
        /// The 0x0A, 0x09, 0x04, 0x05 and 0x07 lists are replaced as a whole on each successful
        /// refresh; their getters hand out the stored list instance itself.
        /// </summary>
        private static List<Structure.Com.Struct0x0A> struct0x0A;
        private static List<Structure.Com.Struct0x09> struct0x09;
        private static List<Structure.Com.Struct0x04> struct0x04;
        private static List<Structure.Com.Struct0x05> struct0x05;
        /// <summary>
        /// Per-channel 0x06 data, keyed by sub-code group, so one refresh updates only the group it
        /// was asked for.
        /// </summary>
        private static Dictionary<SubCodeType, Structure.Com.Struct0x06>[] struct0x06;
        private static List<Structure.Com.Struct0x07> struct0x07;

        /// <summary>
        /// staticコンストラクタ
        /// </summary>
        static LightCurtainMem()
        {

            // Polling starts off and changes only through UpdateIsPolling.
            isPolling = false;

            // 初期化
            writeProcessTarget = new Dictionary<SendTarget, string>[5];
            // Every per-channel array has exactly five slots, one for each channel index from 0 to
            // 4; any channel index of 5 or more throws IndexOutOfRangeException.
            struct0x01 = new Dictionary<SendTarget, Structure.Com.Struct0x01>[5];
            struct0x02 = new Structure.Com.Struct0x02();
            struct0x03 = new Dictionary<SendTarget, Structure.Com.Struct0x03>[5];
            struct0x51 = new Structure.Com.Struct0x51();
            struct0x90 = new Structure.Com.Struct0x90();

            struct0x08 = new Dictionary<SendTarget, Structure.Com.Struct0x08>[5];
            struct0x0A = new List<Structure.Com.Struct0x0A>();
            struct0x09 = new List<Structure.Com.Struct0x09>();
            struct0x04 = new List<Structure.Com.Struct0x04>();
            struct0x06 = new Dictionary<SubCodeType, Structure.Com.Struct0x06>[5];
            struct0x05 = new List<Structure.Com.Struct0x05>();
            struct0x07 = new List<Structure.Com.Struct0x07>();
            // Both sides are pre-filled for every channel, so dictionary lookups by TOKO or JUKO
            // never miss a key, even before any data has been received.
            for (int i = 0; i < 5; i++)
            {
                writeProcessTarget[i] = new Dictionary<SendTarget, string>();
                // Empty strings mean no serial number has been saved yet for that slot.
                writeProcessTarget[i].Add(SendTarget.TOKO, string.Empty);
                writeProcessTarget[i].Add(SendTarget.JUKO, string.Empty);
                struct0x01[i] = new Dictionary<SendTarget, Struct0x01>();
                struct0x01[i].Add(SendTarget.TOKO, new Struct0x01());
                struct0x01[i].Add(SendTarget.JUKO, new Struct0x01());
                struct0x03[i] = new Dictionary<SendTarget, Struct0x03>();
                struct0x03[i].Add(SendTarget.TOKO, new Struct0x03());
                struct0x03[i].Add(SendTarget.JUKO, new Struct0x03());

                // 渡しメモリここから
                struct0x08[i] = new Dictionary<SendTarget, Struct0x08>();
                struct0x08[i].Add(SendTarget.TOKO, new Struct0x08());
                struct0x08[i].Add(SendTarget.JUKO, new Struct0x08());
                struct0x06[i] = new Dictionary<SubCodeType, Struct0x06>();
                // Only the three sub-code groups 1X, 2X and 3X get keys; a GetStruct0x06 or
                // UpdateStruct0x06 call with any other SubCodeType throws KeyNotFoundException.
                struct0x06[i].Add(SubCodeType.SUB_CODE_1X, new Struct0x06());
                struct0x06[i].Add(SubCodeType.SUB_CODE_2X, new Struct0x06());
                struct0x06[i].Add(SubCodeType.SUB_CODE_3X, new Struct0x06());
                // ここまで
            }
        }

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private LightCurtainMem() { }

        /// <summary>
        /// ポーリング状態プロパティ
        /// </summary>
        public static bool IsPolling
        {
            get { return isPolling; }
        }

        /// <summary>
        /// ポーリング中状態セッター
        /// </summary>
        /// <param name="status">ポーリング中状態</param>
        public static void UpdateIsPolling(bool status) { isPolling = status; }

        /// <summary>
        /// 0x02受信データ更新処理
        /// </summary>
        /// <param name="recvData">受信データ</param>
        public static void Update0x02(Struct0x02 recvData)
        {
            // The received object is stored as given and replaces the whole status at once; later
            // reads of counts and status come from it.
            struct0x02 = recvData;
        }

        /// <summary>
        /// 0x03受信データ更新処理
        /// </summary>
        /// <param name="recvData">受信データ</param>
        public static void Update0x03(Struct0x03 recvData)
        {
            // Merges the data into the existing slot for the channel and side the structure names,
            // at its block number, rather than replacing the slot. UpdateStruct0x03, by contrast,
            // swaps in whole structures.
            struct0x03[recvData.CH][recvData.TokoJuko].SetData(recvData.GetData(), recvData.BlockNumber);
        }

        /// <summary>
        /// 0x51受信データ更新処理
        /// </summary>
        /// <param name="recvData">受信データ</param>
        public static void Update0x51(Struct0x51 recvData)
        {
            // Offset of this block's first status entry: the summed sizes of all earlier blocks.
            // For block 1 it is the sum up to block 0, so entries from that point onward are
            // touched.
            int cnt = Struct0x51.GetBlockSizeSum(recvData.BlockNumber - 1);
            // Copies only the entries belonging to this block, and only three fields per entry.
            // Entries of other blocks keep their earlier values, so a full picture builds up over
            // successive blocks.
            for (int i = 0; i < Struct0x51.GetBlockSize(recvData.BlockNumber); i++)
            {
                struct0x51.Status[i + cnt].Nyushako = recvData.Status[i + cnt].Nyushako;
                struct0x51.Status[i + cnt].Gairanko = recvData.Status[i + cnt].Gairanko;
                struct0x51.Status[i + cnt].Nyukoryo = recvData.Status[i + cnt].Nyukoryo;
            }
            // Block 5 alone carries the muting, test, override, light, OSSD and stable/unstable
            // light flags, so those flags are copied only when that block arrives.
            if (recvData.BlockNumber == 5)
            {
                struct0x51.MutingInputA = recvData.MutingInputA;
                struct0x51.MutingInputB = recvData.MutingInputB;
                struct0x51.TestInput = recvData.TestInput;
                struct0x51.OverrideInput = recvData.OverrideInput;
                struct0x51.Light1Input = recvData.Light1Input;
                struct0x51.Light2Input = recvData.Light2Input;
                struct0x51.OsddOutput = recvData.OsddOutput;
                struct0x51.StableLight = recvData.StableLight;
                struct0x51.UnstableLight = recvData.UnstableLight;
            }
        }

        /// <summary>
        /// 0x90受信データ更新処理
        /// </summary>
        /// <param name="recvData">受信データ</param>
        public static void Update0x90(Struct0x90 recvData)
        {
            // Each field is copied into the existing object instead of replacing it, so callers
            // that already hold the result of GetStruct0x90 see the new values.
            struct0x90.HanyouInput1 = recvData.HanyouInput1;
            struct0x90.HanyouInput2 = recvData.HanyouInput2;
            struct0x90.HanyouInput3 = recvData.HanyouInput3;
            struct0x90.HanyouInput4 = recvData.HanyouInput4;
            struct0x90.PushButtonSWInput1 = recvData.PushButtonSWInput1;
            struct0x90.PushButtonSWInput2 = recvData.PushButtonSWInput2;
            struct0x90.PushButtonSWInput3 = recvData.PushButtonSWInput3;
            struct0x90.PushButtonSWInput4 = recvData.PushButtonSWInput4;
            struct0x90.DIPSW1Input = recvData.DIPSW1Input;
            struct0x90.DIPSW2Input = recvData.DIPSW2Input;
            struct0x90.JogSW1Input = recvData.JogSW1Input;
            struct0x90.JogSW2Input = recvData.JogSW2Input;
            struct0x90.JogSW3Input = recvData.JogSW3Input;
        }

        /// <summary>
        /// ソフト状態取得メソッド
        /// </summary>
        /// <returns>ソフト状態</returns>
        public static ConStatus GetConStatus() { return (ConStatus)struct0x02.ConStatus; }

        /// <summary>
        /// 共通コントローラ状態取得メソッド
        /// </summary>
        /// <returns>共通コントローラ接続状態</returns>
        public static ConStatus GetIfUnitConStatus() { return (ConStatus)struct0x02.MemoryData_ConStatus; }

        /// <summary>
        /// 共通コントローラの初期化状態確認
        /// </summary>
        /// <returns>初期化済みならtrueを返す</returns>
        public static bool IsIfUnitInitialized()
        {
            // 全項目すべて0ならTRUEを返す
            if (0 == struct0x02.MemoryData_ConStatus && 0 == struct0x02.MemoryData_TokoAllCH && 0 == struct0x02.MemoryData_JukoAllCH)
            {
                // Treats the common-controller memory as initialized only when its status and both
                // channel counts are all zero. Any non-zero field yields false.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 接続確認メソッド
        /// </summary>
        /// <returns>接続済みならtrueを返す</returns>
        public static bool IsConnected()
        {
            // True whenever the status-dependent channel count is positive. Status 0 or an unknown
            // status always gives a count of 0 and so false.
            if (0 < GetChCount())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 共通コントローラの接続確認メソッド
        /// </summary>
        /// <returns>接続済みならtrueを返す</returns>
        public static bool IsIfUnitConnected()
        {
            // 未接続状態なら
            if (0 == struct0x02.MemoryData_ConStatus)
            {
                // つながってないよー
                return false;
            }
            else
            {
                // Status 1 (projector) or 3 (both) needs at least one projector channel. For
                // example, status 3 with 2 projector channels and 0 receiver channels fails the
                // next check and returns false.
                if (1 == struct0x02.MemoryData_ConStatus
                    || 3 == struct0x02.MemoryData_ConStatus)
                {
                    if (0 >= struct0x02.MemoryData_TokoAllCH)
                    {
                        return false;
                    }
                }
                // Status 2 (receiver) or 3 (both) needs at least one receiver channel.
                if (2 == struct0x02.MemoryData_ConStatus
                    || 3 == struct0x02.MemoryData_ConStatus)
                {
                    if (0 >= struct0x02.MemoryData_JukoAllCH)
                    {
                        return false;
                    }
                }
                // Reached when the status is non-zero and the counts it requires are positive. A
                // non-zero status outside 1 to 3 skips both checks and also lands here.
                return true;
            } 
        }

        /// <summary>
        /// 送信可能かメソッド
        /// </summary>
        /// <param name="sendTarget">投光受光器区分</param>
        /// <returns>送信可能ならtrueを返す</returns>
        public static bool CanTransmit(SendTarget sendTarget)
        {
            // Decides from the software connection status: a projector-only status allows only
            // TOKO, a receiver-only status allows only JUKO, both allows either, and OFF or an
            // unlisted value allows neither.
            switch ((ConStatus)GetStruct0x02().ConStatus)
            {
                case ConStatus.OFF:
                    break;
                
                case ConStatus.PROJECTOR:
                    if (SendTarget.TOKO == sendTarget)
                    {
                        return true;
                    }
                    return false;

                case ConStatus.RECEIVER:
                    if (SendTarget.JUKO == sendTarget)
                    {
                        return true;
                    }
                    return false;

                case ConStatus.BOTH:
                    return true;

                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// 送信可能かメソッド(共通コントローラ判定)
        /// </summary>
        /// <param name="sendTarget">投光受光器区分</param>
        /// <returns>送信可能ならtrueを返す</returns>
        public static bool CanIfUnitTransmit(SendTarget sendTarget)
        {
            // Gives the same answers as CanTransmit, but reads the common-controller status field
            // instead of the software one.
            switch ((ConStatus)GetStruct0x02().MemoryData_ConStatus)
            {
                case ConStatus.OFF:
                    return false;
                
                case ConStatus.PROJECTOR:
                    if (SendTarget.TOKO == sendTarget)
                    {
                        return true;
                    }
                    break;

                case ConStatus.RECEIVER:
                    if (SendTarget.JUKO == sendTarget)
                    {
                        return true;
                    }
                    break;

                case ConStatus.BOTH:
                    return true;

                default:
                    return false;
            }
            return false;
        }

        /// <summary>
        /// 送信ターゲット取得メソッド
        /// </summary>
        /// <returns>投光受光器区分</returns>
        public static SendTarget GetSendTarget()
        {
            // Only status 1 selects the projector. Every other value, including 0 and 3 (both),
            // falls through to the receiver.
            if (1 == struct0x02.ConStatus)
            {
                return SendTarget.TOKO;
            }
            return SendTarget.JUKO;
        }

        /// <summary>
        /// 投光器動作モード取得メソッド
        /// </summary>
        /// <param name="ch">チャンネル</param>
        /// <returns>投光器動作モード</returns>
        public static int GetTokoMode(int ch)
        {
            // Takes the projector-side slot and the receiver-side slot respectively. The channel
            // must be 0 to 4, and the values come from the last 0x03 data stored for it.
            return struct0x03[ch][SendTarget.TOKO].TokoMode;
        }

        /// <summary>
        /// 受光器ゲイン取得メソッド
        /// </summary>
        /// <param name="ch">チャンネル</param>
        /// <returns>受光器ゲイン</returns>
        public static int GetGain(int ch)
        {
            return struct0x03[ch][SendTarget.JUKO].JukoGain;
        }

        /// <summary>
        /// 機種名取得メソッド
        /// </summary>
        /// <param name="ch">チャンネル</param>
        /// <param name="type">投光受光器区分</param>
        /// <returns>機種名</returns>
        public static string GetTypeName(int ch, SendTarget type)
        {
            string typeName = string.Empty;
            string kishu = string.Empty;
            string uragousei = string.Empty;
            string pitchType = string.Empty;
            int kojikusu = 0;
            // Splits the model code only when it has at least six characters. The first four are
            // the model and the next two the suffix. With a shorter code, both stay empty.
            if (6 <= struct0x03[ch][type].KishuCode.Length)
            {
                kishu = struct0x03[ch][type].KishuCode.Substring(0, 4);
                uragousei = struct0x03[ch][type].KishuCode.Substring(4, 2);
            }
            pitchType = struct0x03[ch][type].PitchType;
            kojikusu = struct0x03[ch][type].KojikuSu;
            // A suffix of "00" is left off. For example, code "ABCD00", pitch "P" and 8 beams give
            // "ABCD-P8", while "ABCD01" gives "ABCD-P8-01". An empty suffix is not "00", so a
            // short code yields "-P8-".
            if ("00" == uragousei)
            {
                typeName = kishu + "-" + pitchType + kojikusu;
            }
            else
            {
                typeName = kishu + "-" + pitchType + kojikusu + "-" + uragousei;
            }
            return typeName;
        }

        /// <summary>
        /// 軸数を取得
        /// </summary>
        /// <param name="ch">チャンネル</param>
        /// <param name="axis">軸数</param>
        /// <returns>チャンネルが存在していなかったらfalse</returns>
        public static bool GetBeamCount(int ch, out int axis)
        {
            // The beam count is reset to 0 first, so every false return also leaves axis at 0.
            axis = 0;
            int chLength = GetChCount();
            // Rejects a channel at or beyond the status-dependent channel count, and rejects every
            // channel when that count is 0.
            if (0 == chLength || chLength <= ch)
            {
                return false;
            }
            // Gives a beam count only when the send target is the receiver, which is every status
            // except 1. Status 1 (projector only) returns false even for a valid channel.
            if (SendTarget.JUKO == GetSendTarget())
            {
                axis = struct0x03[ch][SendTarget.JUKO].KojikuSu;
                return true;
            }
            return false;
        }

        /// <summary>
        /// コンフィグシートエクスポート用情報取得メソッド
        /// </summary>
        /// <param name="type">投光受光器区分</param>
        /// <returns>コンフィグシートエクスポート用情報</returns>
        public static List<ConfigSetting> GetConfigSettings(SendTarget type)
        {
            List<ConfigSetting> configList = new List<ConfigSetting>();
            // The loop runs over the projector or receiver channel count for the requested side,
            // so the list has one entry per connected channel of that side and is empty when the
            // count is 0.
            int chCount = SendTarget.TOKO == type ? GetProjectorChCount() : GetReceiverChCount();
            for (int ch = 0; ch < chCount; ch++)
            {
                string kishu = string.Empty;
                string uragousei = string.Empty;
                // Uses the same 4+2 split of the model code as GetTypeName. Codes shorter than six
                // characters give empty model and suffix strings in the entry.
                if (6 <= struct0x03[ch][type].KishuCode.Length)
                {
                    kishu = struct0x03[ch][type].KishuCode.Substring(0, 4);
                    uragousei = struct0x03[ch][type].KishuCode.Substring(4, 2);
                }
                string pitchType = struct0x03[ch][type].PitchType;
                byte kojiSu = struct0x03[ch][type].KojikuSu;
                configList.Add(new ConfigSetting(kishu, pitchType, kojiSu, uragousei));
            }
            return configList;
        }

        /// <summary>
        /// パスワード確認メソッド
        /// </summary>
        /// <param name="result">結果</param>
        /// <param name="different">結果が異ならTRUE</param>
        /// <returns>送信成功ならtrue</returns>
        public static bool IsPassword(out bool result, out bool different)
        {
            result = false;
            different = false;
            // This local copy hides the field of the same name; the result is the same object that
            // GetStruct0x02 returns.
            Struct0x02 struct0x02 = GetStruct0x02();
            bool istoko = false;
            bool isjuko = false;
            // Status 1 collects projector data, 2 collects receiver data and 3 collects both. Any
            // other status collects nothing, so both outputs stay false.
            if (struct0x02.ConStatus == 1)
            {
                istoko = true;
            }
            else if (struct0x02.ConStatus == 2)
            {
                isjuko = true;
            }
            else if (struct0x02.ConStatus == 3)
            {
                istoko = true;
                isjuko = true;
            }
            // Projector entries come first, then receiver entries. response[0] is therefore the
            // first projector channel whenever projectors are included, and every other entry is
            // compared with it.
            List<Struct0x01> response = new List<Struct0x01>();
            if (istoko)
            {
                for (int i = 0; i < GetProjectorChCount(); i++)
                {
                    response.Add(GetStruct0x01(i, SendTarget.TOKO));
                }
            }
            if (isjuko)
            {
                for (int i = 0; i < GetReceiverChCount(); i++)
                {
                    response.Add(GetStruct0x01(i, SendTarget.JUKO));
                }
            }
            // result becomes true as soon as any entry has ProtectSet 1. different becomes true
            // when any entry's ProtectSet differs from the first entry's, or when a protected
            // entry's ProtectCode differs from the first entry's.
            foreach (Struct0x01 res in response)
            {
                if (1 == res.ProtectSet)
                {
                    result = true;
                    // Example: three entries with ProtectSet 1 and codes A, A and B give result
                    // true and different true. With codes A, A and A, different stays false.
                    if (response[0].ProtectCode != res.ProtectCode)
                    {
                        different = true;
                    }
                }
                if (response[0].ProtectSet != res.ProtectSet)
                {
                    different = true;
                }
            }
            // The return value is true on every path, including an empty response. Callers must
            // rely on the two out values instead.
            return true;
        }

        /// <summary>
        /// ロックアウト確認（全体）メソッド
        /// </summary>
        /// <returns>ロックアウトが存在していればtrue</returns>
        public static bool IsLockout()
        {
            // チャンネル分ループする
            for (int ch = 0; ch < GetChCount(); ch++)
            {
                // ロックアウト判定
                if (IsLockout(ch))
                {
                    // ロックアウト判定がTrueになったらTrueを返して終わる
                    return true;
                }
            }
            // すべてFalseならFalseを返して終わる
            return false;
        }

        /// <summary>
        /// ロックアウト確認メソッド
        /// </summary>
        /// <returns>ロックアウトが存在していればtrue</returns>
        public static bool IsLockout(int ch)
        {
            // A lockout code of 255 counts as no lockout; any other value on either side reports a
            // lockout. Both sides are checked whatever the connection status is.
            if (255 != struct0x03[ch][SendTarget.TOKO].LockOutCode)
            {
                return true;
            }
            if (255 != struct0x03[ch][SendTarget.JUKO].LockOutCode)
            {
                return true;
            }
            return false;
        }        

        /// <summary>
        /// 0x08情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x08情報リスト</returns>
        public static List<Struct0x08> GetStruct0x08(SendTarget target, int chCount)
        {
            // Collects the stored 0x08 object for each channel from 0 to chCount-1 on the given
            // side. A chCount above 5 throws, and 0 gives an empty list.
            List<Struct0x08> dataList = new List<Struct0x08>();
            for (int ch = 0; ch < chCount; ch++)
            {
                dataList.Add(struct0x08[ch][target]);
            }
            return dataList;
        }

        /// <summary>
        /// 0x0A情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x0A情報リスト</returns>
        public static List<Struct0x0A> GetStruct0x0A() { return struct0x0A; }

        /// <summary>
        /// 0x09情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x09情報リスト</returns>
        public static List<Struct0x09> GetStruct0x09() { return struct0x09; }

        /// <summary>
        /// 0x04情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x04情報リスト</returns>
        public static List<Struct0x04> GetStruct0x04() { return struct0x04; }

        /// <summary>
        /// 0x05情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x05情報リスト</returns>
        public static List<Struct0x05> GetStruct0x05() { return struct0x05; }

        /// <summary>
        /// 0x06情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x06情報リスト</returns>
        public static List<Struct0x06> GetStruct0x06(SubCodeType codeType, int chCount)
        {
            List<Struct0x06> dataList = new List<Struct0x06>();
            for (int ch = 0; ch < chCount; ch++)
            {
                // Reads the given sub-code group for each channel, in channel order; the same
                // range limits as GetStruct0x08 apply.
                dataList.Add(struct0x06[ch][codeType]);
            }
            return dataList;
        }

        /// <summary>
        /// 0x07情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x07情報リスト</returns>
        public static List<Struct0x07> GetStruct0x07() { return struct0x07; }

        // ここからLM固有のパラメータ

        /// <summary>
        /// チャンネル総数取得メソッド
        /// </summary>
        /// <returns>接続されているチャンネル数</returns>
        public static int GetChCount()
        {
            // With status 3 (both), the larger of the two counts is used. For example, 3 projector
            // channels and 4 receiver channels give 4. Status 0 or an unlisted value gives 0.
            switch(struct0x02.ConStatus)
            {
                case 1:
                    return GetProjectorChCount();

                case 2:
                    return GetReceiverChCount();

                case 3:
                    int tokoCh = GetProjectorChCount();
                    int jukoCh = GetReceiverChCount();
                    // Because the larger count is returned, per-channel loops driven by it can
                    // reach a channel that exists on only one side; that side's slot then holds
                    // default or earlier data.
                    return tokoCh > jukoCh ? tokoCh : jukoCh;

                default:
                    break;

            }
            return 0;
        }

        /// <summary>
        /// 投光器チャンネル総数取得メソッド
        /// </summary>
        /// <returns>接続されている投光器チャンネル数</returns>
        public static int GetProjectorChCount()
        {
            // Guards against a null status object and reports 0 channels instead of throwing.
            if (null == struct0x02)
            {
                return 0;
            }
            return struct0x02.TokoAllCH;
        }

        /// <summary>
        /// 受光器チャンネル総数取得メソッド
        /// </summary>
        /// <returns>接続されている受光器チャンネル数</returns>
        public static int GetReceiverChCount()
        {
            if (null == struct0x02)
            {
                return 0;
            }
            return struct0x02.JukoAllCH;
        }

        /// <summary>
        /// 共通コントローラのチャンネル数取得メソッド
        /// </summary>
        /// <returns>接続されている共通コントローラの総チャンネル数</returns>
        public static int GetIfUnitChCount()
        {
            // Status 1 returns the projector count, while 2 and 3 both return the receiver count.
            // Unlike GetChCount, status 3 does not take the larger of the two.
            switch(struct0x02.MemoryData_ConStatus)
            {
                case 1:
                    return GetIfUnitProjectorChCount();

                case 2:
                    return GetIfUnitReceiverChCount();

                case 3:
                    return GetIfUnitReceiverChCount();

                default:
                    break;

            }
            return 0;
        }

        /// <summary>
        /// 共通コントローラの投光器チャンネル数取得メソッド
        /// </summary>
        /// <returns>接続されている共通コントローラの投光器総チャンネル数</returns>
        public static int GetIfUnitProjectorChCount()
        {
            if (null == struct0x02)
            {
                return 0;
            }
            return struct0x02.MemoryData_TokoAllCH;
        }

        /// <summary>
        /// 共通コントローラの受光器チャンネル数取得メソッド
        /// </summary>
        /// <returns>接続されている共通コントローラの受光器総チャンネル数</returns>
        public static int GetIfUnitReceiverChCount()
        {
            if (null == struct0x02)
            {
                return 0;
            }
            return struct0x02.MemoryData_JukoAllCH;
        }

        /// <summary>
        /// 共通コントローラ用送信ターゲット取得メソッド
        /// </summary>
        /// <returns>共通モジュール用ターゲット</returns>
        public static SendTarget GetIfUnitSendTarget()
        {
            // As in GetSendTarget, only status 1 maps to the projector; every other value,
            // including 0, maps to the receiver.
            if (1 == struct0x02.MemoryData_ConStatus)
            {
                return SendTarget.TOKO;
            }
            return SendTarget.JUKO;
        }

        /// <summary>
        /// 0x01情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x01情報</returns>
        public static Structure.Com.Struct0x01 GetStruct0x01(int ch, SendTarget type) { return struct0x01[ch][type]; }

        /// <summary>
        /// 0x02情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x02情報</returns>
        public static Structure.Com.Struct0x02 GetStruct0x02() { return struct0x02; }

        /// <summary>
        /// 0x03情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x03情報</returns>
        public static Structure.Com.Struct0x03 GetStruct0x03(int ch, SendTarget type) { return struct0x03[ch][type]; }

        /// <summary>
        /// 0x51情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x51情報</returns>
        public static Structure.Com.Struct0x51 GetStruct0x51()
        {
            // Returns the stored object only when its Status array exists. Otherwise a new,
            // unstored instance is returned, so changes to it never reach this memory.
            if (!(null == struct0x51.Status))
            {
                return struct0x51;
            }
            return new Structure.Com.Struct0x51();
        }

        /// <summary>
        /// 0x90情報取得メソッド
        /// </summary>
        /// <returns>受信済み0x90情報</returns>
        public static Structure.Com.Struct0x90 GetStruct0x90() { return struct0x90; }

        /// <summary>
        /// 投受光器割当て先保存メソッド
        /// </summary>
        public static void SaveWriteProcessTarget()
        {
            // Pauses periodic processing while serial numbers are copied from the 0x03 data. Loop
            // bounds come from the projector and receiver counts, each of which must not exceed 5.
            PeriodicProc.GetInstance().ProcPause(string.Empty);
            try
            {
                for (int ch = 0; ch < GetProjectorChCount(); ch++)
                {
                    writeProcessTarget[ch][SendTarget.TOKO] = struct0x03[ch][SendTarget.TOKO].SerialNo;
                }
                for (int ch = 0; ch < GetReceiverChCount(); ch++)
                {
                    writeProcessTarget[ch][SendTarget.JUKO] = struct0x03[ch][SendTarget.JUKO].SerialNo;
                }
            }
            finally
            {
                // Restarting in finally means periodic processing resumes even if an index error
                // is thrown during the copy.
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }
        }

        /// <summary>
        /// 投受光器割当て先取得メソッド
        /// </summary>
        /// <param name="target">書き込むターゲット</param>
        /// <param name="ch">対象のch</param>
        /// <returns>保存済みの対象ターゲットのシリアル番号</returns>
        public static string LoadWriteProcessTarget(SendTarget target, int ch)
        {
            return writeProcessTarget[ch][target];
        }

        /// <summary>
        /// 0x01更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x01()
        {
            if (ConStatus.PROJECTOR == GetConStatus() || ConStatus.BOTH == GetConStatus())
            {
                List<Struct0x01> resList;
                // The projector side is fetched first. If it fails, the method returns false
                // without fetching the receiver side, and projector entries stored earlier in this
                // call stay in place.
                if (!SendStructUtil.GetStruct0x01(TargetType.PERIODIC_COMMUNICATION, SendTarget.TOKO, GetProjectorChCount(), out resList))
                {
                    return false;
                }
                foreach (Struct0x01 res in resList)
                {
                    // Each result is filed under the channel and side it reports, not under its
                    // position in the list. A response for a channel of 5 or more throws.
                    struct0x01[res.CH][res.TokoJuko] = res;
                }
            }
            if (ConStatus.RECEIVER == GetConStatus() || ConStatus.BOTH == GetConStatus())
            {
                List<Struct0x01> resList;
                // Runs for status RECEIVER or BOTH. With BOTH, this second fetch happens only
                // after the projector fetch has succeeded.
                if (!SendStructUtil.GetStruct0x01(TargetType.PERIODIC_COMMUNICATION, SendTarget.JUKO, GetReceiverChCount(), out resList))
                {
                    return false;
                }
                foreach (Struct0x01 res in resList)
                {
                    struct0x01[res.CH][res.TokoJuko] = res;
                }
            }
            return true;
        }

        /// <summary>
        /// 0x01更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x01(TargetType type, SendTarget target, int sendChCount)
        {
            // The caller picks the target type, side and channel count. On failure nothing is
            // stored; on success each result replaces its own slot.
            List<Struct0x01> resList;
            if (!SendStructUtil.GetStruct0x01(type, target, sendChCount, out resList))
            {
                return false;
            }
            foreach (Struct0x01 res in resList)
            {
                struct0x01[res.CH][res.TokoJuko] = res;
            }
            return true;
        }

        /// <summary>
        /// 0x02更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x02()
        {
            // Pause and restart bracket the fetch, and the finally block also runs on the early
            // false return, so processing always resumes.
            PeriodicProc.GetInstance().ProcPause(string.Empty);
            try
            {
                Struct0x02 res;
                if (!SendStructUtil.GetStruct0x02(out res))
                {
                    return false;
                }
                struct0x02 = res;
                return true;
            }
            finally
            {
                // The status object is replaced only after a successful fetch; a failed fetch
                // keeps the previous status and counts.
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }
        }

        /// <summary>
        /// 0x03更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x03()
        {
            PeriodicProc.GetInstance().ProcPause(string.Empty);
            try
            {
                if (ConStatus.PROJECTOR == GetConStatus() || ConStatus.BOTH == GetConStatus())
                {
                    List<Struct0x03> resList;
                    // Same projector-then-receiver order and early exit as UpdateStruct0x01. Here,
                    // though, the whole sequence also runs with periodic processing paused.
                    if (!SendStructUtil.GetStruct0x03(SendTarget.TOKO, GetProjectorChCount(), out resList))
                    {
                        return false;
                    }
                    foreach (Struct0x03 res in resList)
                    {
                        struct0x03[res.CH][res.TokoJuko] = res;
                    }
                }
                if (ConStatus.RECEIVER == GetConStatus() || ConStatus.BOTH == GetConStatus())
                {
                    List<Struct0x03> resList;
                    if (!SendStructUtil.GetStruct0x03(SendTarget.JUKO, GetReceiverChCount(), out resList))
                    {
                        return false;
                    }
                    foreach (Struct0x03 res in resList)
                    {
                        struct0x03[res.CH][res.TokoJuko] = res;
                    }
                }
                return true;
            }
            finally
            {
                PeriodicProc.GetInstance().ProcRestart(string.Empty);
            }
        }

        /// <summary>
        /// 0x08更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x08()
        {
            // Fetches with TargetType.RESET. Otherwise it follows the same side order, early exit
            // and filing by reported channel as the 0x01 refresh.
            if (ConStatus.PROJECTOR == GetConStatus() || ConStatus.BOTH == GetConStatus())
            {
                List<Struct0x08> resList;
                if (!SendStructUtil.GetStruct0x08(TargetType.RESET, SendTarget.TOKO, GetProjectorChCount(), out resList))
                {
                    return false;
                }
                foreach (Struct0x08 res in resList)
                {
                    struct0x08[res.CH][res.TokoJuko] = res;
                }
            }
            if (ConStatus.RECEIVER == GetConStatus() || ConStatus.BOTH == GetConStatus())
            {
                List<Struct0x08> resList;
                if (!SendStructUtil.GetStruct0x08(TargetType.RESET, SendTarget.JUKO, GetReceiverChCount(), out resList))
                {
                    return false;
                }
                foreach (Struct0x08 res in resList)
                {
                    struct0x08[res.CH][res.TokoJuko] = res;
                }
            }
            return true;
        }

        /// <summary>
        /// 0x08更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x08(TargetType type, SendTarget sendTarget, int sendChCount)
        {
            List<Struct0x08> resList;
            if (!SendStructUtil.GetStruct0x08(type, sendTarget, sendChCount, out resList))
            {
                return false;
            }
            foreach (Struct0x08 res in resList)
            {
                struct0x08[res.CH][res.TokoJuko] = res;
            }
            return true;
        }

        /// <summary>
        /// 0x0A更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x0A()
        {
            List<Struct0x0A> resList;
            // The channel count comes from the receiver side only. The stored list is replaced
            // only on success; on failure the previous list stays available.
            if (!SendStructUtil.GetStruct0x0A(TargetType.RESET, GetReceiverChCount(), out resList))
            {
                return false;
            }
            // The fetched list itself becomes the stored list. Lists handed out earlier by the
            // getter keep referring to the old one.
            struct0x0A = resList;
            return true;
        }

        /// <summary>
        /// 0x09更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x09()
        {
            List<Struct0x09> resList;
            if (!SendStructUtil.GetStruct0x09(TargetType.RESET, GetReceiverChCount(), out resList))
            {
                return false;
            }
            struct0x09 = resList;
            return true;
        }

        /// <summary>
        /// 0x04更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x04(TargetType type, int chCnt)
        {
            List<Struct0x04> resList;
            if (!SendStructUtil.GetStruct0x04(type, chCnt, out resList))
            {
                return false;
            }
            struct0x04 = resList;
            return true;
        }

        /// <summary>
        /// 0x05更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x05(TargetType type, SubCodeType codeType, int chCnt)
        {
            List<Struct0x05> resList;
            if (!SendStructUtil.GetStruct0x05(type, codeType, chCnt, out resList))
            {
                return false;
            }
            struct0x05 = resList;
            return true;
        }

        /// <summary>
        /// 0x06更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x06(TargetType type, SubCodeType codeType, int chCnt)
        {
            List<Struct0x06> resList;
            if (!SendStructUtil.GetStruct0x06(type, codeType, chCnt, out resList))
            {
                return false;
            }
            foreach (Struct0x06 res in resList)
            {
                // The channel slot here is the result's position in the returned list, not a
                // channel number inside the result as in the other refreshes. For example, the
                // third result goes to channel 2 under the given sub-code group.
                struct0x06[resList.IndexOf(res)][codeType] = res;
            }
            return true;
        }

        /// <summary>
        /// 0x07更新メソッド
        /// </summary>
        /// <returns>送信成功ならtrue</returns>
        public static bool UpdateStruct0x07(TargetType type, int chCnt)
        {
            List<Struct0x07> resList;
            if (!SendStructUtil.GetStruct0x07(type, chCnt, out resList))
            {
                return false;
            }
            struct0x07 = resList;
            return true;
        }

        /// <summary>
        /// 0x51リセットメソッド
        /// </summary>
        public static void ResetStruct0x51()
        {
            // Replacing the whole object discards every merged block and flag. Callers holding the
            // old object do not see the reset.
            struct0x51 = new Structure.Com.Struct0x51();
        }

        /// <summary>
        /// 0x90リセットメソッド
        /// </summary>
        public static void ResetStruct0x90()
        {
            struct0x90 = new Structure.Com.Struct0x90();
        }
    }
}
