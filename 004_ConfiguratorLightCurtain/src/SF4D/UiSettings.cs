namespace SF4D
{
    /// <summary>
    /// ﾕｰｻﾞｰが決められるUIを保持しておくｸﾗｽです。
    /// 受光器一覧選択番号や、ﾒﾓﾘの単位など。
    /// </summary>
    class UiSettings
    {
        #region 列挙型
        /// <summary>
        /// (SF)ﾒﾓﾘの単位(通信に関わるのでｾｯｼｮﾝ間共有用)
        /// </summary>
        public enum MemoriUnitTypes
        {
            /// <summary>
            /// 光軸ﾋﾟｯﾁの整数値が表示されます. 初期値.
            /// </summary>
            Axis = 1,
            /// <summary>
            /// 光軸ﾋﾟｯﾁと読み換えてmmが表示されます
            /// </summary>
            Mm = 2,
            /// <summary>
            /// 光軸ﾋﾟｯﾁと読み換えてinchが表示されます
            /// </summary>
            Inch = 3,
        }
        #endregion

        /// <summary>
        /// Private: instances come only from GetInstance.
        /// </summary>
        private UiSettings()
        { }

        /// <summary>
        /// 選択されている束番号
        /// </summary>
        public int SelectedChanel { get; set; }

        /// <summary>
        /// 領域設定の単位(光軸/mm/inch)
        /// </summary>
        public MemoriUnitTypes AreaUnitType { get; set; }
        /// <summary>
        /// ﾋﾟｰｸﾎｰﾙﾄﾞ機能(true:使う false:使わない)
        /// </summary>
        public bool UsePeakHold { get; set; }
        /// <summary>
        /// 受光強度(true:使う false:使わない)
        /// </summary>
        public bool UseLightLevel { get; set; }

        /// <summary>
        /// ｼﾝｸﾞﾙﾄﾝのｲﾝｽﾀﾝｽを取得します。
        /// </summary>
        /// <returns>ｼﾝｸﾞﾙﾄﾝのｲﾝｽﾀﾝｽ</returns>
        public static UiSettings GetInstance()
        {
            // Created on first call with the unit in optical axes and peak hold on; UseLightLevel
            // starts false and SelectedChanel 0.
            if (instance == null)
            {
                instance = new UiSettings();
                // Set explicitly because the enum starts at 1, so the default 0 is not a valid
                // member.
                instance.AreaUnitType = MemoriUnitTypes.Axis;
                instance.UsePeakHold = true;
            }
            return instance;
        }
        #region プライベートメンバ

        /// <summary>
        /// ｼﾝｸﾞﾙﾄﾝのｲﾝｽﾀﾝｽ
        /// </summary>
        private static UiSettings instance = null;

        #endregion
    }
}
