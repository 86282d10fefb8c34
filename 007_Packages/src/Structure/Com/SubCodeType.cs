/*
 * Lists the byte sub-codes sent with a command and gives many names to a few values: 0x00, the
 * operation codes 0x01 and 0x02 in the low nibble, and the selectors 0x10 to 0x50 in the high
 * nibble. Because the two groups use separate nibbles, they can be ORed into one byte, for example
 * AtoB | Write = 0x20 | 0x02 = 0x22. Aliases are the same constant, so a switch cannot list two of
 * them as separate cases, and converting a value to text may return any name that shares it.
 */
namespace Structure.Com
{
    /// <summary>
    /// サブコードタイプ
    /// </summary>
    public enum SubCodeType : byte
    {
        /// <summary>
        /// Zero adds nothing when ORed, so Non, Docment, KyouseiFlash and AuxChange leave a
        /// combined byte unchanged. They cannot be told apart by value, only by the name used in
        /// code.
        /// </summary>
        Non = 0x00,
        /// <summary>指定なし（選択子をORして使う）</summary>
        Docment = Non,
        /// <summary>強制Flash起動・更新</summary>
        KyouseiFlash = Non,
        /// <summary>AUX切替</summary>
        AuxChange = Non,
        /// <summary>読出</summary>
        Read = 0x01,
        /// <summary>読出（定周期）</summary>
        SubCode_01 = Read,
        /// <summary>書込</summary>
        Write = 0x02,

        /// <summary>同時</summary>
        Doji = 0x10,
        /// <summary>同時（ミューティング制御・入力）</summary>
        Kaizu = Doji,
        /// <summary>同時</summary>
        SUB_CODE_1X = Doji,
        /// <summary>ミューティング設定</summary>
        Mute_Settei = Doji,
        /// <summary>ミューティング制御入力・最大時間</summary>
        MUTING_SEIGYO_NYUURYOKU_MAX = Doji,
        /// <summary>受光器状態</summary>
        RECIEVER_STATE = Doji,
        /// <summary>設定履歴出力（同時）</summary>
        SettingHistoryOutput_DOJI = Doji,
        /// <summary>A⇒B</summary>
        AtoB = 0x20,
        /// <summary>A⇒B</summary>
        Cable = AtoB,
        /// <summary>A⇒B</summary>
        SUB_CODE_2X = AtoB,
        /// <summary>ミューティング A⇒B</summary>
        Mute_AtoB = AtoB,
        /// <summary>ミューティング専用 A⇒B 履歴</summary>
        MUTING_SENYO_A2B_HIST1_8 = AtoB,
        /// <summary>受光器エラーログ1</summary>
        RECIEVER_ERR_LOG1 = AtoB,
        /// <summary>0x20（32）</summary>
        Cnd32 = AtoB,
        /// <summary>設定履歴出力（A⇒B）</summary>
        SettingHistoryOutput_A_TO_B = AtoB,
        /// <summary>B⇒A</summary>
        BtoA = 0x30,
        /// <summary>B⇒A</summary>
        Reset = BtoA,
        /// <summary>B⇒A</summary>
        SUB_CODE_3X = BtoA,
        /// <summary>ミューティング B⇒A</summary>
        Mute_BtoA = BtoA,
        /// <summary>ミューティング専用 B⇒A 履歴</summary>
        MUTING_SENYO_B2A_HIST1_8 = BtoA,
        /// <summary>受光器エラーログ2</summary>
        RECIEVER_ERR_LOG2 = BtoA,
        /// <summary>0x30（48）</summary>
        Cnd48 = BtoA,
        /// <summary>設定履歴出力（B⇒A）</summary>
        SettingHistoryOutput_B_TO_A = BtoA,
        /// <summary>画面1</summary>
        Area1 = 0x40,
        /// <summary>浮動ブランキング（エリア1）</summary>
        Huyou = Area1,
        /// <summary>浮動ブランキング（エリア1）</summary>
        BlankingGamma = Area1,
        /// <summary>浮動ブランキング（エリア1）</summary>
        TEXT1 = Area1,
        /// <summary>浮動ブランキング エッジ（エリア1）</summary>
        HUKUIMU_EDGE = Area1,
        /// <summary>浮動ブランキング（エリア1）</summary>
        RECIEVER_TIME = Area1,
        /// <summary>画面2</summary>
        Area2 = 0x50,
        /// <summary>浮動ブランキング（エリア2、分割）</summary>
        FuyouFuDougou = Area2,
        /// <summary>分割ブランキング初期化（エリア2）</summary>
        DivBlankingInitialize = Area2,
    }
}
