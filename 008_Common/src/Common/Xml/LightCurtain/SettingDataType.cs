namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 設定データ種別（SettingDataXml が保持する設定データ一式の格納先）
    /// <para>同じ設定データ一式を指す別名は同じ値を持つ</para>
    /// </summary>
    public enum SettingDataType
    {
        /// <summary>指定なし</summary>
        NONE = 0,

        #region 編集中の設定データ（0003）
        /// <summary>編集中の設定データ</summary>
        EDIT = 1,
        /// <summary>編集中の設定データ（新規登録）</summary>
        NEW = EDIT,
        /// <summary>編集中の設定データ</summary>
        Current = EDIT,
        /// <summary>編集中の設定データ</summary>
        StableData = EDIT,
        /// <summary>編集中の設定データ</summary>
        InspectPoint = EDIT,
        /// <summary>編集中の設定データ</summary>
        Stock = EDIT,
        /// <summary>編集中の設定データ</summary>
        LightCurtain = EDIT,
        /// <summary>編集中の設定データ</summary>
        Backup = EDIT,
        /// <summary>編集中の設定データ</summary>
        Active = EDIT,
        /// <summary>編集中の設定データ（光カーテンへの書込み元）</summary>
        Light = EDIT,
        /// <summary>編集中の設定データ</summary>
        Communication = EDIT,
        /// <summary>編集中の設定データ</summary>
        CurrentData = EDIT,
        /// <summary>編集中の設定データ（旧 教示・ファイル）</summary>
        DataNow = EDIT,
        #endregion

        #region 読込んだ設定データ（Tmp）
        /// <summary>ファイル等から読込んだ設定データ</summary>
        HandleData = 2,
        /// <summary>ファイル等から読込んだ設定データ</summary>
        DataRead = HandleData,
        /// <summary>ファイル等から読込んだ設定データ（新）</summary>
        ReadFile = HandleData,
        /// <summary>ファイル等から読込んだ設定データ（出荷設定）</summary>
        Setting = HandleData,
        /// <summary>ファイル等から読込んだ設定データ（出荷設定）</summary>
        Shipment = HandleData,
        #endregion

        #region 初期値
        /// <summary>初期値の設定データ（内部データの初期化に使う）</summary>
        Flash = 3,
        /// <summary>初期値の設定データ</summary>
        Default = Flash,
        #endregion

        #region I/Fユニット試験
        /// <summary>I/Fユニットから読込んだ設定データ</summary>
        IF_UNIT_SETTING = 4,
        /// <summary>試験用ファイル（testFile.slc）の設定データ</summary>
        DISP_SLC_FILE = 5,
        #endregion
    }
}
