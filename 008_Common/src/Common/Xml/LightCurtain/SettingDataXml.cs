/*
 * Keeps one SettingDataSet per SettingDataType in a static dictionary and lets callers read,
 * replace, initialize and copy its parts. Every method that touches dataSets takes lockObject.
 * Getters hand out Copy results and setters store copies of what they are given, so callers edit
 * their own objects and must store changes back. GetDataSet creates a set on first access; only
 * the Flash type starts with a default single channel. The per-channel lists in Muting, Blanking
 * and Lamp follow Config.Settings: SetConfigInfo fills them for a first config, the Initialize
 * methods rebuild or pad them, and DeleteChData removes a channel from all three.
 */
using System.Collections.Generic;
using Common.Util;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 設定データ管理クラス
    /// <para>設定データ一式（接続状態・ヘッダ・構成・ケーブル・ミューティング・ブランキング・インターロック・
    /// 外部デバイスモニタ・表示灯）を設定データ種別ごとにメモリ上に保持する。</para>
    /// <para>取得メソッドは複製を返すので、変更した内容は Set～ で格納し直すこと。</para>
    /// </summary>
    public static partial class SettingDataXml
    {
        #region 定数
        /// <summary>初期値の設定データの光軸数</summary>
        private const int DEFAULT_BEAM_COUNT = 15;
        #endregion

        #region フィールド
        /// <summary>排他用オブジェクト</summary>
        private static readonly object lockObject = new object();

        /// <summary>設定データ種別ごとの設定データ一式</summary>
        private static readonly Dictionary<SettingDataType, SettingDataSet> dataSets = new Dictionary<SettingDataType, SettingDataSet>();
        #endregion

        #region 取得
        /// <summary>
        /// 光カーテン基本情報を取得する（編集中の設定データ）
        /// </summary>
        public static ConfigInfo GetConfigInfo()
        {
            return GetConfigInfo(SettingDataType.EDIT);
        }

        /// <summary>
        /// 光カーテン基本情報を取得する
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <returns>光カーテン基本情報の複製</returns>
        public static ConfigInfo GetConfigInfo(SettingDataType type)
        {
            // The copy is taken inside the lock, so it cannot interleave with a Set call on
            // another thread.
            lock (lockObject) return GetDataSet(type).Config.Copy();
        }

        /// <summary>
        /// ミューティング情報を取得する（編集中の設定データ）
        /// </summary>
        public static MutingInfo GetMutingInfo()
        {
            return GetMutingInfo(SettingDataType.EDIT);
        }

        /// <summary>
        /// ミューティング情報を取得する
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <returns>ミューティング情報の複製</returns>
        public static MutingInfo GetMutingInfo(SettingDataType type)
        {
            lock (lockObject) return GetDataSet(type).Muting.Copy();
        }

        /// <summary>
        /// ブランキング情報を取得する
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <returns>ブランキング情報の複製</returns>
        public static BlankingInfo GetBlankingInfo(SettingDataType type)
        {
            lock (lockObject) return GetDataSet(type).Blanking.Copy();
        }

        /// <summary>
        /// ケーブル情報を取得する
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <returns>ケーブル情報の複製</returns>
        public static CableInfo GetCableInfo(SettingDataType type)
        {
            lock (lockObject) return GetDataSet(type).Cable.Copy();
        }

        /// <summary>
        /// インターロック情報を取得する
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <returns>インターロック情報の複製</returns>
        public static InterlockInfo GetInterlockInfo(SettingDataType type)
        {
            lock (lockObject) return GetDataSet(type).Interlock.Copy();
        }

        /// <summary>
        /// 外部デバイスモニタ情報を取得する
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <returns>外部デバイスモニタ情報の複製</returns>
        public static MonitorInfo GetMonitorInfo(SettingDataType type)
        {
            lock (lockObject) return GetDataSet(type).Monitor.Copy();
        }

        /// <summary>
        /// 表示灯情報を取得する
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <returns>表示灯情報の複製</returns>
        public static LampInfo GetLampInfo(SettingDataType type)
        {
            lock (lockObject) return GetDataSet(type).Lamp.Copy();
        }

        /// <summary>
        /// ヘッダ情報を取得する
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <returns>ヘッダ情報の複製</returns>
        public static HeaderInfo GetHeaderInfo(SettingDataType type)
        {
            lock (lockObject) return GetDataSet(type).Header.Copy();
        }
        #endregion

        #region 設定
        /// <summary>
        /// 接続状態を設定する
        /// </summary>
        /// <param name="conStatus">接続状態</param>
        /// <param name="type">設定データ種別</param>
        public static void SetConStatus(ConstUtil.TStruct.ConStatus conStatus, SettingDataType type)
        {
            lock (lockObject) GetDataSet(type).ConStatus = conStatus;
        }

        /// <summary>
        /// 光カーテン基本情報を設定する
        /// <para>CHのない設定データへの設定は新規登録とみなし、CH数分のミューティング・ブランキング・表示灯と
        /// 外部デバイスモニタの初期値も保存する</para>
        /// </summary>
        /// <param name="info">光カーテン基本情報（複製して格納する）</param>
        /// <param name="type">設定データ種別</param>
        public static void SetConfigInfo(ConfigInfo info, SettingDataType type)
        {
            lock (lockObject)
            {
                SettingDataSet set = GetDataSet(type);
                // isNew is read from the old Config before it is replaced; a set with no channels
                // counts as a first registration.
                bool isNew = set.Config.Settings.Count == 0;
                // Config is replaced before the initializers run because they size Muting,
                // Blanking and Lamp from set.Config.Settings. Example: an empty set given a
                // two-channel config gets two default muting settings, each with its channel's
                // beam count, plus two blanking and two lamp settings.
                set.Config = info.Copy();
                // When channels already existed, the other parts are left unchanged, whatever
                // channel count the new config has.
                if (isNew)
                {
                    InitializeMutingInfo(type);
                    InitializeBlankingInfo(type);
                    InitializeLampInfo(type);
                    InitializeMonitorInfo(type);
                }
            }
        }

        /// <summary>
        /// ミューティング情報を設定する
        /// </summary>
        /// <param name="info">ミューティング情報（複製して格納する）</param>
        /// <param name="type">設定データ種別</param>
        public static void SetMutingInfo(MutingInfo info, SettingDataType type)
        {
            lock (lockObject) GetDataSet(type).Muting = info.Copy();
        }

        /// <summary>
        /// ブランキング情報を設定する
        /// </summary>
        /// <param name="info">ブランキング情報（複製して格納する）</param>
        /// <param name="type">設定データ種別</param>
        public static void SetBlankingInfo(BlankingInfo info, SettingDataType type)
        {
            lock (lockObject) GetDataSet(type).Blanking = info.Copy();
        }

        /// <summary>
        /// ケーブル情報を設定する
        /// </summary>
        /// <param name="info">ケーブル情報（複製して格納する）</param>
        /// <param name="type">設定データ種別</param>
        public static void SetCableInfo(CableInfo info, SettingDataType type)
        {
            lock (lockObject) GetDataSet(type).Cable = info.Copy();
        }

        /// <summary>
        /// インターロック情報を設定する
        /// </summary>
        /// <param name="info">インターロック情報（複製して格納する）</param>
        /// <param name="type">設定データ種別</param>
        public static void SetInterlockInfo(InterlockInfo info, SettingDataType type)
        {
            lock (lockObject) GetDataSet(type).Interlock = info.Copy();
        }

        /// <summary>
        /// 外部デバイスモニタ情報を設定する
        /// </summary>
        /// <param name="info">外部デバイスモニタ情報（複製して格納する）</param>
        /// <param name="type">設定データ種別</param>
        public static void SetMonitorInfo(MonitorInfo info, SettingDataType type)
        {
            lock (lockObject) GetDataSet(type).Monitor = info.Copy();
        }

        /// <summary>
        /// 表示灯情報を設定する
        /// </summary>
        /// <param name="info">表示灯情報（複製して格納する）</param>
        /// <param name="type">設定データ種別</param>
        public static void SetLampInfo(LampInfo info, SettingDataType type)
        {
            lock (lockObject) GetDataSet(type).Lamp = info.Copy();
        }
        #endregion

        #region 初期化
        /// <summary>
        /// ミューティング情報を初期化する（光カーテン基本情報のCH数分の初期値にする）
        /// </summary>
        /// <param name="type">設定データ種別</param>
        public static void InitializeMutingInfo(SettingDataType type)
        {
            lock (lockObject)
            {
                SettingDataSet set = GetDataSet(type);
                // A new MutingInfo also resets the shared values (breakwire detection off,
                // override on for 60 s), not just the channel list.
                MutingInfo info = new MutingInfo();
                foreach (ConfigSetting config in set.Config.Settings)
                {
                    // One default per configured channel with that channel's beam count, so the
                    // muting areas start as the full range 1..BeamCount.
                    info.Settings.Add(CreateMutingSetting(config.BeamCount));
                }
                set.Muting = info;
            }
        }

        /// <summary>
        /// ブランキング情報を初期化する（光カーテン基本情報のCH数分の初期値にする）
        /// </summary>
        /// <param name="type">設定データ種別</param>
        public static void InitializeBlankingInfo(SettingDataType type)
        {
            lock (lockObject)
            {
                SettingDataSet set = GetDataSet(type);
                BlankingInfo info = new BlankingInfo();
                foreach (ConfigSetting config in set.Config.Settings)
                {
                    info.Settings.Add(CreateBlankingSetting(config.BeamCount));
                }
                set.Blanking = info;
            }
        }

        /// <summary>
        /// 表示灯情報を初期化する（光カーテン基本情報のCH数分の初期値にする）
        /// </summary>
        /// <param name="type">設定データ種別</param>
        public static void InitializeLampInfo(SettingDataType type)
        {
            lock (lockObject)
            {
                SettingDataSet set = GetDataSet(type);
                LampInfo info = new LampInfo();
                // Lamp defaults do not depend on beam count, so only the channel count is used.
                for (int ch = 0; ch < set.Config.Settings.Count; ch++)
                {
                    info.Settings.Add(CreateLampSetting());
                }
                set.Lamp = info;
            }
        }

        /// <summary>
        /// 外部デバイスモニタ情報を初期化する
        /// </summary>
        /// <param name="type">設定データ種別</param>
        public static void InitializeMonitorInfo(SettingDataType type)
        {
            lock (lockObject) GetDataSet(type).Monitor = new MonitorInfo();
        }

        /// <summary>
        /// 指定CHのミューティング設定を初期化する（他のCHはそのまま）
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <param name="ch">CH（0始まり）</param>
        public static void InitializeMutingSetting(SettingDataType type, int ch)
        {
            lock (lockObject)
            {
                SettingDataSet set = GetDataSet(type);
                // Changes the stored Muting in place; no copy is made.
                InitializeMutingSetting(set, ch, set.Muting);
            }
        }

        /// <summary>
        /// 指定したミューティング情報の指定CHを初期化する（他のCHはそのまま）
        /// </summary>
        /// <param name="type">光軸数を参照する設定データ種別</param>
        /// <param name="ch">CH（0始まり）</param>
        /// <param name="current">初期化するミューティング情報</param>
        /// <returns>指定CHを初期化したミューティング情報</returns>
        public static MutingInfo InitializeMutingSetting(SettingDataType type, int ch, MutingInfo current)
        {
            lock (lockObject)
            {
                // A null current starts a new MutingInfo with default shared values. The passed
                // object itself is changed and returned, not a copy; only the beam counts come
                // from the stored set of the given type.
                MutingInfo info = current ?? new MutingInfo();
                InitializeMutingSetting(GetDataSet(type), ch, info);
                return info;
            }
        }

        /// <summary>
        /// 指定CHのブランキング設定を初期化する（他のCHはそのまま）
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <param name="ch">CH（0始まり）</param>
        public static void InitializeBlankingSetting(SettingDataType type, int ch)
        {
            lock (lockObject)
            {
                SettingDataSet set = GetDataSet(type);
                List<BlankingSetting> settings = set.Blanking.Settings;
                // Pads missing channels with defaults, using each channel's configured beam count
                // (0 when Config has no such channel), then resets channel ch. Example: with one
                // stored setting and ch = 2, channels 1 and 2 are added, and channel 2 is then
                // replaced by a new default.
                while (settings.Count <= ch)
                {
                    settings.Add(CreateBlankingSetting(GetBeamCount(set, settings.Count)));
                }
                settings[ch] = CreateBlankingSetting(GetBeamCount(set, ch));
            }
        }

        /// <summary>
        /// 指定CHの表示灯設定を初期化する（他のCHはそのまま）
        /// </summary>
        /// <param name="type">設定データ種別</param>
        /// <param name="ch">CH（0始まり）</param>
        public static void InitializeLampSetting(SettingDataType type, int ch)
        {
            lock (lockObject)
            {
                // Same padding rule as for blanking; lamp defaults need no beam count.
                List<LampSetting> settings = GetDataSet(type).Lamp.Settings;
                while (settings.Count <= ch)
                {
                    settings.Add(CreateLampSetting());
                }
                settings[ch] = CreateLampSetting();
            }
        }

        /// <summary>
        /// 指定CHのミューティング・ブランキング・表示灯の設定を削除する（後ろのCHが詰まる）
        /// <para>光カーテン基本情報は呼出し元で格納し直す</para>
        /// </summary>
        /// <param name="ch">CH（0始まり）</param>
        /// <param name="type">設定データ種別</param>
        public static void DeleteChData(int ch, SettingDataType type)
        {
            lock (lockObject)
            {
                SettingDataSet set = GetDataSet(type);
                // Each list is checked on its own because their lengths can differ. An index past
                // a list's end leaves that list alone, and later channels shift down by one.
                if (ch < set.Muting.Settings.Count) set.Muting.Settings.RemoveAt(ch);
                if (ch < set.Blanking.Settings.Count) set.Blanking.Settings.RemoveAt(ch);
                if (ch < set.Lamp.Settings.Count) set.Lamp.Settings.RemoveAt(ch);
            }
        }
        #endregion

        #region 全データ操作
        /// <summary>
        /// 設定データ一式を複写する
        /// </summary>
        /// <param name="from">複写元の設定データ種別</param>
        /// <param name="to">複写先の設定データ種別</param>
        /// <param name="isKeepHeader">複写先のヘッダ情報を残す場合true</param>
        public static void CopyAllData(SettingDataType from, SettingDataType to, bool isKeepHeader)
        {
            lock (lockObject)
            {
                // The copy is taken from the source before the target is replaced, so copying a
                // type onto itself also works.
                SettingDataSet copy = GetDataSet(from).Copy();
                if (isKeepHeader)
                {
                    // The target's current header object is moved into the copy, and the old
                    // target set is replaced right after, so the header is not shared between two
                    // stored sets. If the target did not exist yet, GetDataSet creates it here and
                    // its empty header is used.
                    copy.Header = GetDataSet(to).Header;
                }
                dataSets[to] = copy;
            }
        }

        /// <summary>
        /// 設定データ一式を消去する（CHなしの空の設定データにする）
        /// </summary>
        /// <param name="type">設定データ種別</param>
        public static void ClearAllData(SettingDataType type)
        {
            // Uses the same factory as first access, so clearing Flash gives back the one-channel
            // default rather than an empty set.
            lock (lockObject) dataSets[type] = CreateEmptyDataSet(type);
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 設定データ種別の設定データ一式を取得する（なければ作成する）
        /// </summary>
        private static SettingDataSet GetDataSet(SettingDataType type)
        {
            // Callers must already hold lockObject. This method neither locks nor copies, and it
            // returns the stored set itself.
            SettingDataSet set;
            if (!dataSets.TryGetValue(type, out set))
            {
                set = CreateEmptyDataSet(type);
                dataSets[type] = set;
            }
            return set;
        }

        /// <summary>
        /// 空の設定データ一式を作成する（初期値の設定データ種別は1CHの初期値）
        /// </summary>
        private static SettingDataSet CreateEmptyDataSet(SettingDataType type)
        {
            SettingDataSet set = new SettingDataSet();
            // Only Flash gets a channel. Every other type starts with no channels, which
            // SetConfigInfo treats as a first registration.
            if (type == SettingDataType.Flash)
            {
                // The arguments are series name, pitch type, beam count and special, in the same
                // order FromXml passes them.
                set.Config.Settings.Add(new ConfigSetting("SF4D", "F", DEFAULT_BEAM_COUNT, "00"));
                set.Muting.Settings.Add(CreateMutingSetting(DEFAULT_BEAM_COUNT));
                set.Blanking.Settings.Add(CreateBlankingSetting(DEFAULT_BEAM_COUNT));
                set.Lamp.Settings.Add(CreateLampSetting());
            }
            return set;
        }

        /// <summary>
        /// 指定CHの光軸数を取得する（CHがなければ0）
        /// </summary>
        private static int GetBeamCount(SettingDataSet set, int ch)
        {
            // A channel past the end of Config gives 0, which CreateMutingSetting turns into a
            // setting with no areas.
            return ch < set.Config.Settings.Count ? set.Config.Settings[ch].BeamCount : 0;
        }

        /// <summary>
        /// ミューティング情報の指定CHを初期値にする（足りないCHは初期値で追加する）
        /// </summary>
        private static void InitializeMutingSetting(SettingDataSet set, int ch, MutingInfo info)
        {
            while (info.Settings.Count <= ch)
            {
                // Each padded channel looks up the beam count for its own index, so padding
                // matches the configured channels where they exist.
                info.Settings.Add(CreateMutingSetting(GetBeamCount(set, info.Settings.Count)));
            }
            // Channel ch is overwritten even when the loop has just added it, so the result is the
            // same whether or not the channel existed.
            info.Settings[ch] = CreateMutingSetting(GetBeamCount(set, ch));
        }

        /// <summary>
        /// ミューティング設定の初期値を作成する（SendStructUtil.InitializeStruct0x22 と同じ値。エリアは全光軸）
        /// </summary>
        private static MutingSetting CreateMutingSetting(int beamCount)
        {
            MutingSetting setting = new MutingSetting();
            // Properties not set here keep their type defaults: SensorType NO, CommonIndividual
            // Common and ExitOnlySetting 0.
            setting.BeamCount = beamCount;
            setting.MutingMode = MutingSetting.MutingModes.Both;
            setting.MutingInputTimeMin = 0.0;
            setting.MutingInputTimeMax = 3.0;
            setting.MutingMaxTime = 7200;
            setting.ExitOnlyTime = 4.0;
            setting.InputOrder = MutingSetting.InputOrders.Synchronous;
            // With beamCount 0 both area lists stay empty. Otherwise each gets one area numbered 1
            // that covers every axis, e.g. 15 axes give 1..15.
            if (beamCount > 0)
            {
                setting.AreaAtoB.Add(new MutingArea { No = 1, Start = 1, End = beamCount });
                setting.AreaBtoA.Add(new MutingArea { No = 1, Start = 1, End = beamCount });
            }
            return setting;
        }

        /// <summary>
        /// ブランキング設定の初期値を作成する（ブランキングなし）
        /// </summary>
        private static BlankingSetting CreateBlankingSetting(int beamCount)
        {
            BlankingSetting setting = new BlankingSetting();
            setting.BeamCount = beamCount;
            return setting;
        }

        /// <summary>
        /// 表示灯設定の初期値を作成する（SendStructUtil.InitializeStruct0x26 の消灯以外の条件）
        /// </summary>
        private static LampSetting CreateLampSetting()
        {
            LampSetting setting = new LampSetting();
            // The Projector side gets two conditions, state value 2 with Red and state value 1
            // with Green, both with the Lighting mode.
            setting.Projector.Add(new LampDetail(2, (int)LampDetail.Colors.Red, (int)LampDetail.Lights.Lighting));
            setting.Projector.Add(new LampDetail(1, (int)LampDetail.Colors.Green, (int)LampDetail.Lights.Lighting));
            // Receiver is taken from a copy of the setting, so it starts with the same two
            // conditions as Projector.
            setting.Receiver = setting.Copy().Projector;
            return setting;
        }
        #endregion
    }
}
