using System.Collections.Generic;

namespace Common.Xml.Cable
{
    /// <summary>
    /// ケーブル設定クラス（CableSetting.xmlの1ケーブル分）
    /// </summary>
    public class CableSetting
    {
        #region 列挙体

        /// <summary>
        /// 出力極性（値は0x16伝送の極性設定値）
        /// </summary>
        public enum OutputPolaritySet
        {
            /// <summary>無し</summary>
            None = 0,
            /// <summary>PULL</summary>
            Off = 1,
            /// <summary>PNP OFF / PNP ON / PNP点滅（初期化時の極性）</summary>
            Pnp_Off_Pnp_On_Pnp_Blinking = 2,
            /// <summary>PUSH-PULL</summary>
            Both = 3,
        }

        /// <summary>
        /// 光軸同期の側（Synchroの値。1 = 投光器側 = 同期有り）
        /// </summary>
        public static class Side
        {
            /// <summary>受光器側（同期無し）</summary>
            public const int Receiver = 0;
            /// <summary>投光器側（同期有り）</summary>
            public const int Projector = 1;
        }

        #endregion

        #region プロパティ

        /// <summary>ケーブルNo（ケーブルID）</summary>
        public int No { get; set; }

        /// <summary>ケーブル名</summary>
        public string Name { get; set; }

        /// <summary>説明</summary>
        public string Description { get; set; }

        /// <summary>出力極性</summary>
        public OutputPolaritySet Polarity { get; set; }

        /// <summary>光軸同期（<see cref="Side"/>の値）</summary>
        public int Synchro { get; set; }

        /// <summary>投光器ケーブル芯数</summary>
        public int ProjectorCableCoreNum { get; set; }

        /// <summary>受光器ケーブル芯数</summary>
        public int ReceiverCableCoreNum { get; set; }

        /// <summary>投光器の線設定（12本）</summary>
        public List<WireSetting> ProjectorWireSettings { get; set; } = new List<WireSetting>();

        /// <summary>受光器の線設定（12本）</summary>
        public List<WireSetting> ReceiverWireSettings { get; set; } = new List<WireSetting>();

        /// <summary>投光器の補助出力の選択肢</summary>
        public List<AuxOutput> ProjectorAuxOutputs { get; set; } = new List<AuxOutput>();

        /// <summary>受光器の補助出力の選択肢</summary>
        public List<AuxOutput> ReceiverAuxOutputs { get; set; } = new List<AuxOutput>();

        /// <summary>投光器ランプステータス（1：有り、2：未定義、3：表示なし）</summary>
        public int ProjectorLamp { get; set; }

        /// <summary>受光器ランプステータス（1：有り、2：未定義、3：表示なし）</summary>
        public int ReceiverLamp { get; set; }

        /// <summary>ミューティング機能が使えるか</summary>
        public bool MutingEnabled { get; set; }

        /// <summary>インターロック機能が使えるか</summary>
        public bool InterLockEnabled { get; set; }

        /// <summary>外部デバイスモニタ機能が使えるか</summary>
        public bool EdmEnabled { get; set; }

        #endregion
    }
}
