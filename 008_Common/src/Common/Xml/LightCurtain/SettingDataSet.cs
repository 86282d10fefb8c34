/*
 * Groups every part of one stored configuration into a single object: connection state, header,
 * base config, cable, muting, blanking, interlock, device monitor and lamp. SettingDataXml keeps
 * one per data type and writes it to, or reads it from, a .slc file. The constructor creates each
 * part empty so no property starts null, and Copy duplicates the set part by part.
 */
using Common.Util;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 設定データ一式（SettingDataXml の1つの格納先の内容、.slcファイル1つ分）
    /// </summary>
    internal class SettingDataSet
    {
        /// <summary>
        /// コンストラクタ（CHなしの空の設定データ）
        /// </summary>
        public SettingDataSet()
        {
            this.ConStatus = ConstUtil.TStruct.ConStatus.OFF;
            this.Header = new HeaderInfo();
            this.Config = new ConfigInfo();
            this.Cable = new CableInfo();
            this.Muting = new MutingInfo();
            this.Blanking = new BlankingInfo();
            this.Interlock = new InterlockInfo();
            this.Monitor = new MonitorInfo();
            this.Lamp = new LampInfo();
        }

        /// <summary>接続状態</summary>
        public ConstUtil.TStruct.ConStatus ConStatus { get; set; }

        /// <summary>ヘッダ情報</summary>
        public HeaderInfo Header { get; set; }

        /// <summary>光カーテン基本情報</summary>
        public ConfigInfo Config { get; set; }

        /// <summary>ケーブル情報</summary>
        public CableInfo Cable { get; set; }

        /// <summary>ミューティング情報</summary>
        public MutingInfo Muting { get; set; }

        /// <summary>ブランキング情報</summary>
        public BlankingInfo Blanking { get; set; }

        /// <summary>インターロック情報</summary>
        public InterlockInfo Interlock { get; set; }

        /// <summary>外部デバイスモニタ情報</summary>
        public MonitorInfo Monitor { get; set; }

        /// <summary>表示灯情報</summary>
        public LampInfo Lamp { get; set; }

        /// <summary>
        /// 複製する
        /// </summary>
        public SettingDataSet Copy()
        {
            // Starts from a fresh instance and replaces every part with the result of that part's
            // own Copy. Copy is called on each part, so none of this set's parts may be null here.
            SettingDataSet copy = new SettingDataSet();
            // ConStatus is an enum value, so plain assignment copies it.
            copy.ConStatus = this.ConStatus;
            copy.Header = this.Header.Copy();
            copy.Config = this.Config.Copy();
            copy.Cable = this.Cable.Copy();
            copy.Muting = this.Muting.Copy();
            copy.Blanking = this.Blanking.Copy();
            copy.Interlock = this.Interlock.Copy();
            copy.Monitor = this.Monitor.Copy();
            copy.Lamp = this.Lamp.Copy();
            return copy;
        }
    }
}
