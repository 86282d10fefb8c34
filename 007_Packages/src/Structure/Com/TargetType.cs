/*
 * Names the device a message targets with a single byte: 0x00 for the light curtain unit itself,
 * 0x40 for the IF unit, and 0x50 and 0x51 for the two TM variants. Most members are aliases of
 * 0x00 or 0x40, so comparing by value cannot tell them apart.
 */
namespace Structure.Com
{
    /// <summary>
    /// 装置タイプ
    /// </summary>
    public enum TargetType : byte
    {
        /// <summary>
        /// This is the zero value, so a default TargetType or an unset field reads as SF4D.
        /// </summary>
        SF4D = 0x00,    //0000 0000 ：SF4D(CIとの通信なし)
        /// <summary>光カーテン本体</summary>
        _NULL_ = SF4D,
        /// <summary>光カーテン本体（全CH）</summary>
        AllCH = SF4D,
        /// <summary>光カーテン本体</summary>
        Sf4d = SF4D,
        /// <summary>光カーテン本体</summary>
        Document = SF4D,
        /// <summary>光カーテン本体</summary>
        Loader = SF4D,
        /// <summary>光カーテン本体</summary>
        LightCurtain = SF4D,
        /// <summary>光カーテン本体（定周期通信）</summary>
        PERIODIC_COMMUNICATION = SF4D,
        /// <summary>光カーテン本体</summary>
        RESET = SF4D,
        /// <summary>光カーテン本体（保護用）</summary>
        保護用 = SF4D,
        /// <summary>光カーテン本体（投光器、シリアルチェックなし）</summary>
        ProjectorNoCheck = SF4D,
        SF4D_IF = 0x40, //0100 0000 ：SF4D－IF
        /// <summary>IFユニット（記憶データ）</summary>
        IF_Unit = SF4D_IF,
        /// <summary>IFユニットの記憶データ（投受光器の設定、WriteLightCurtainBC の IF ユニット書込み）</summary>
        ProjectorAndReceiver = SF4D_IF,
        /// <summary>IFユニット</summary>
        IF_UNIT = SF4D_IF,
        /// <summary>IFユニット（記憶データ、保護用）</summary>
        メモリデータ_保護用 = SF4D_IF,
        /// <summary>IFユニット（コピープロテクト）</summary>
        COPY_PROTECT = SF4D_IF,
        /// <summary>
        /// Differs from SF4D_TM1 only in bit 0 and from SF4D_IF only in bit 4.
        /// </summary>
        SF4D_TM = 0x50, //0101 0000 ：SF4D－TM
        SF4D_TM1 = 0x51 //0101 0001 ：SF4D－TM1

    }
}
