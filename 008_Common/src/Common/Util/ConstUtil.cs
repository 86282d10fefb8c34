namespace Common.Util
{
    /// <summary>
    /// 定数定義クラス
    /// </summary>
    public static class ConstUtil
    {
        /// <summary>
        /// 伝送構造体で使用する定数
        /// </summary>
        public static class TStruct
        {
            #region 接続状態

            /// <summary>
            /// 接続状態（0x02 ConStatus の値: 0=接続なし、1=投光のみ、2=受光のみ、3=投受光）
            /// </summary>
            public enum ConStatus : byte
            {
                /// <summary>接続なし</summary>
                OFF = 0,
                /// <summary>接続なし</summary>
                Non = OFF,
                /// <summary>不明（未取得）</summary>
                Unknown = OFF,
                /// <summary>終了状態</summary>
                NoConn = OFF,

                /// <summary>投光器のみ</summary>
                PROJECTOR = 1,
                /// <summary>投光器のみ</summary>
                OnlyToko = PROJECTOR,
                /// <summary>投光器のみ</summary>
                Toko = PROJECTOR,
                /// <summary>投光器のみ</summary>
                ToKo = PROJECTOR,
                /// <summary>投光器のみ</summary>
                PROJECTER_ONLY = PROJECTOR,
                /// <summary>投光器のみ</summary>
                PRJ_ONLY = PROJECTOR,
                /// <summary>投光器のみ</summary>
                Standard = PROJECTOR,
                /// <summary>投光器のみ</summary>
                CONNECTION_CH = PROJECTOR,
                /// <summary>投光器のみ（受光不可）</summary>
                ReceiveDisabled = PROJECTOR,
                /// <summary>投光器のみ（受光不可）</summary>
                Broken = PROJECTOR,
                /// <summary>片側のみ接続（縮退状態）</summary>
                DowngradeConn = PROJECTOR,

                /// <summary>受光器のみ</summary>
                RECEIVER = 2,
                /// <summary>受光器のみ</summary>
                OnlyJuko = RECEIVER,
                /// <summary>受光器のみ</summary>
                Juko = RECEIVER,
                /// <summary>受光器のみ</summary>
                RECEIVER_ONLY = RECEIVER,
                /// <summary>受光器のみ</summary>
                RCV_ONLY = RECEIVER,
                /// <summary>受光器のみ</summary>
                Signal = RECEIVER,
                /// <summary>受光器のみ</summary>
                CONNECTION_DO = RECEIVER,
                /// <summary>受光器のみ</summary>
                Receiving = RECEIVER,
                /// <summary>受光器のみ</summary>
                Controller = RECEIVER,

                /// <summary>投受光器</summary>
                BOTH = 3,
                /// <summary>投受光器</summary>
                Both = BOTH,
                /// <summary>投受光器</summary>
                TokoJuko = BOTH,
                /// <summary>投受光器</summary>
                PROJECTER_RECEIVER = BOTH,
                /// <summary>投受光器</summary>
                PRJ_RCV = BOTH,
                /// <summary>投受光器</summary>
                CONNECTION_CHDO = BOTH,
                /// <summary>投受光器</summary>
                Connected = BOTH,
                /// <summary>投受光器</summary>
                Monitoring = BOTH,
                /// <summary>正常状態（投受光器接続）</summary>
                RegularConn = BOTH,

                /// <summary>機器状態: 設定なし</summary>
                NonSetup = 0x10,
                /// <summary>機器状態: 機能設定</summary>
                FuncSetup = 0x11,
                /// <summary>機器状態: ファーム更新</summary>
                FirmUpdata = 0x12,
                /// <summary>機器状態: データ設定</summary>
                DataSetup = 0x13,
                /// <summary>ファイルデータ表示（機器と接続しない）</summary>
                FileDataDisplay = 0x14,
            }

            #endregion

            #region プロテクト

            /// <summary>
            /// プロテクト（操作禁止）設定
            /// <para>0x13 の各ビットへは (byte) & 0x01 で書き込まれる: Off=0、On=1、Unlimited=2（ビット0 = 制限なし）</para>
            /// </summary>
            public enum ProtectModes : byte
            {
                /// <summary>プロテクトなし</summary>
                Off = 0,
                /// <summary>プロテクトなし</summary>
                OFF = Off,
                /// <summary>プロテクトなし</summary>
                NonProtect = Off,
                /// <summary>プロテクトなし</summary>
                NONE = Off,
                /// <summary>プロテクトなし（パスワード未登録）</summary>
                NO_PROTECT_NO_REGIST = Off,

                /// <summary>プロテクトあり</summary>
                On = 1,
                /// <summary>プロテクトあり</summary>
                Protect = On,
                /// <summary>プロテクトあり</summary>
                PROTECTED = On,
                /// <summary>パスワードによるプロテクト</summary>
                PROTECT_BY_PASSWORD = On,
                /// <summary>パスワードによるプロテクト</summary>
                Mode1 = On,

                /// <summary>制限なし</summary>
                Unlimited = 2,
                /// <summary>制限なし</summary>
                VALID = Unlimited,
                /// <summary>制限なし</summary>
                None = Unlimited,
            }

            #endregion

            #region AUX

            /// <summary>
            /// AUX出力・表示灯出力状態（0x40）
            /// </summary>
            public enum AuxStatus : byte
            {
                /// <summary>OFF</summary>
                Off = 0,
                /// <summary>ON</summary>
                On = 1,
                /// <summary>未定義（出力なし）</summary>
                Undefine = 0xFF,
            }

            #endregion

            #region インターロック

            /// <summary>
            /// インターロック設定（0x01/0x24 InterLock のビット0-1）
            /// </summary>
            public enum InterLockSet : byte
            {
                /// <summary>自動</summary>
                Auto = 0,
                /// <summary>手動</summary>
                Manual = 1,
                /// <summary>ケーブル選択（自動・手動両方）</summary>
                Both = 2,
                /// <summary>ケーブル選択（自動・手動両方）</summary>
                All = Both,
                /// <summary>無効</summary>
                Invalidity = 3,
            }

            /// <summary>
            /// インターロック条件（0x01/0x24 InterLock のビット4-5）
            /// </summary>
            public enum InterLockJoken : byte
            {
                /// <summary>スタート・リスタート</summary>
                None = 0,
                /// <summary>スタート</summary>
                Start = 1,
                /// <summary>リスタート</summary>
                ReStart = 2,
                /// <summary>ブランキング同期</summary>
                BlankingSync = 3,
            }

            #endregion

            #region 履歴

            /// <summary>
            /// 設定履歴の世代
            /// </summary>
            public enum History
            {
                /// <summary>1つ前</summary>
                Before1 = 1,
                /// <summary>2つ前</summary>
                Before2 = 2,
                /// <summary>3つ前</summary>
                Before3 = 3,
                /// <summary>4つ前</summary>
                Before4 = 4,
                /// <summary>5つ前</summary>
                Before5 = 5,
            }

            #endregion

            #region 設定一覧

            /// <summary>
            /// 設定一覧の小分類
            /// </summary>
            public enum PatternSmallCategory
            {
                /// <summary>ミューティング</summary>
                Muting = 1,
                /// <summary>ケーブル</summary>
                Cable = 2,
                /// <summary>表示灯</summary>
                Lamp = 3,
                /// <summary>ブランキング</summary>
                Blanking = 4,
                /// <summary>インターロック</summary>
                Interlock = 5,
                /// <summary>外部デバイスモニタ</summary>
                Monitor = 6,
                /// <summary>品番</summary>
                PartNo = 7,
            }

            #endregion

            #region 初期化・更新対象

            /// <summary>
            /// 初期化対象（0x30 InitTarget）・更新対象（0x34 UpdateTarget）
            /// </summary>
            public enum TargetBlock : byte
            {
                /// <summary>指定なし（通常）</summary>
                None = 0x00,
                /// <summary>指定なし（通常）</summary>
                DEFAULT = None,
                /// <summary>全ブロック</summary>
                ALL = 0xFF,
                /// <summary>全ブロック</summary>
                All = ALL,
            }

            #endregion

            #region ミューティング

            /// <summary>
            /// ミューティング制御入力条件（0x06/0x22 JokenInput のビット0-2）
            /// <para>A/B/C: 操作部入力（A⇒B、B⇒A、同時）、E/F/G: センサ入力（A⇒B、B⇒A、同時）</para>
            /// <para>SendStructUtil.SetStruct0x22 の書込値（通常 0/1/2、それ以外 4/5/6）に合わせる</para>
            /// </summary>
            public enum ControlSyouken : byte
            {
                /// <summary>操作部入力 同時</summary>
                C = 0,
                /// <summary>操作部入力 A⇒B</summary>
                A = 1,
                /// <summary>操作部入力 B⇒A</summary>
                B = 2,
                /// <summary>センサ入力 同時</summary>
                G = 4,
                /// <summary>センサ入力 A⇒B</summary>
                E = 5,
                /// <summary>センサ入力 B⇒A</summary>
                F = 6,
            }

            #endregion

            #region 運転モニタ

            /// <summary>
            /// OSSD出力状態（0x51 OsddOutput）
            /// </summary>
            public enum OsddOutput : byte
            {
                /// <summary>OFF</summary>
                off = 0,
            }

            /// <summary>
            /// 不安定入光状態（0x51 UnstableLight）
            /// </summary>
            public enum UnstableLight : byte
            {
                /// <summary>不安定</summary>
                unstable = 1,
            }

            #endregion
        }
    }
}
