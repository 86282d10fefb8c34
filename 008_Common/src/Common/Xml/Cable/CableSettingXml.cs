/*
 * Loads CableSetting.xml into two static lists, cable groups and cable settings, and looks
 * settings up by number. Read maps each Group and Cable element through the converter methods,
 * nesting the wire and auxiliary-output converters inside each cable. Only after every element has
 * converted does it replace both public lists. GetCableSettingOf searches whatever list the last
 * Read installed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Common.Xml.Cable
{
    /// <summary>
    /// ケーブル設定ファイル（CableSetting.xml、読み取り専用）の読込みクラス
    /// </summary>
    /// <remarks>
    /// &lt;Cables&gt;
    ///   &lt;Group Name=".."&gt;&lt;CableId&gt;1&lt;/CableId&gt;…&lt;/Group&gt;
    ///   &lt;Cable No Name Description Polarity Synchro ProjectorCableCoreNum ReceiverCableCoreNum
    ///          ProjectorLamp ReceiverLamp MutingEnabled InterLockEnabled EdmEnabled&gt;
    ///     &lt;ProjectorWire PinNo Color1 Color2 ColorName FunctionName FunctionVisible FunctionCode/&gt;×12
    ///     &lt;ReceiverWire …/&gt;×12
    ///     &lt;ProjectorAux No Name/&gt; &lt;ReceiverAux No Name/&gt;
    ///   &lt;/Cable&gt;
    /// &lt;/Cables&gt;
    /// </remarks>
    public static class CableSettingXml
    {
        #region 定数

        /// <summary>ファイル名（実行ファイルのフォルダのData配下）</summary>
        private const string FILE_NAME = "CableSetting.xml";

        #endregion

        #region プロパティ

        /// <summary>ケーブルグループ一覧</summary>
        public static List<CableGroup> CableGroups { get; private set; } = new List<CableGroup>();

        /// <summary>ケーブル設定一覧</summary>
        public static List<CableSetting> CableSettings { get; private set; } = new List<CableSetting>();

        #endregion

        #region メソッド

        /// <summary>
        /// ケーブル設定ファイルを読み込みます。ファイルが無い場合は一覧が空になります。
        /// </summary>
        public static void Read()
        {
            // 読み終えてから差し替える（読込み中も他のスレッドが前の一覧を参照できるように）
            List<CableGroup> groups = new List<CableGroup>();
            List<CableSetting> settings = new List<CableSetting>();

            // When LoadRoot returns null, empty lists are installed and earlier ones are dropped.
            XElement root = DataFile.LoadRoot(FILE_NAME);
            if (root != null)
            {
                // ToList converts every element here, so a conversion that throws aborts Read
                // before the swap and the previous lists remain.
                groups = root.Elements("Group").Select(ToCableGroup).ToList();
                // Group CableIds are not checked against these cable numbers.
                settings = root.Elements("Cable").Select(ToCableSetting).ToList();
            }

            // Replacing references rather than filling the old lists leaves any list a caller
            // already holds unchanged.
            CableGroups = groups;
            CableSettings = settings;
        }

        /// <summary>
        /// 指定したケーブルNoのケーブル設定を取得します。
        /// </summary>
        /// <param name="cableId">ケーブルNo</param>
        /// <returns>ケーブル設定。該当が無い場合はnull</returns>
        public static CableSetting GetCableSettingOf(int cableId)
        {
            // This is a linear search in file order: with duplicate No values the first one wins,
            // and no match returns null.
            return CableSettings.Find(cable => cable.No == cableId);
        }

        /// <summary>
        /// ケーブルグループの要素をケーブルグループに変換します。
        /// </summary>
        private static CableGroup ToCableGroup(XElement group)
        {
            // A missing Name becomes null; each CableId element's text is parsed as an int, and a
            // non-integer value throws.
            return new CableGroup
            {
                Name = (string)group.Attribute("Name"),
                CableIds = group.Elements("CableId").Select(id => (int)id).ToList(),
            };
        }

        /// <summary>
        /// ケーブルの要素をケーブル設定に変換します。
        /// </summary>
        private static CableSetting ToCableSetting(XElement cable)
        {
            // The integer and boolean casts throw when the attribute is missing or malformed, and
            // booleans accept true, false, 1 or 0. Polarity must match an OutputPolaritySet name
            // exactly. The wire and aux lists take as many child elements as exist, in document
            // order.
            return new CableSetting
            {
                No = (int)cable.Attribute("No"),
                Name = (string)cable.Attribute("Name"),
                Description = (string)cable.Attribute("Description"),
                Polarity = Enum.Parse<CableSetting.OutputPolaritySet>((string)cable.Attribute("Polarity")),
                Synchro = (int)cable.Attribute("Synchro"),
                ProjectorCableCoreNum = (int)cable.Attribute("ProjectorCableCoreNum"),
                ReceiverCableCoreNum = (int)cable.Attribute("ReceiverCableCoreNum"),
                ProjectorLamp = (int)cable.Attribute("ProjectorLamp"),
                ReceiverLamp = (int)cable.Attribute("ReceiverLamp"),
                MutingEnabled = (bool)cable.Attribute("MutingEnabled"),
                InterLockEnabled = (bool)cable.Attribute("InterLockEnabled"),
                EdmEnabled = (bool)cable.Attribute("EdmEnabled"),
                ProjectorWireSettings = cable.Elements("ProjectorWire").Select(ToWireSetting).ToList(),
                ReceiverWireSettings = cable.Elements("ReceiverWire").Select(ToWireSetting).ToList(),
                ProjectorAuxOutputs = cable.Elements("ProjectorAux").Select(ToAuxOutput).ToList(),
                ReceiverAuxOutputs = cable.Elements("ReceiverAux").Select(ToAuxOutput).ToList(),
            };
        }

        /// <summary>
        /// 線設定の要素を線設定に変換します。
        /// </summary>
        private static WireSetting ToWireSetting(XElement wire)
        {
            // Missing string attributes become null, while FunctionVisible and FunctionCode must
            // be present. FunctionCode is read as an int and then narrowed to byte.
            return new WireSetting
            {
                PinNo = (string)wire.Attribute("PinNo"),
                Color1 = (string)wire.Attribute("Color1"),
                Color2 = (string)wire.Attribute("Color2"),
                ColorName = (string)wire.Attribute("ColorName"),
                FunctionName = (string)wire.Attribute("FunctionName"),
                FunctionVisible = (bool)wire.Attribute("FunctionVisible"),
                FunctionCode = (byte)(int)wire.Attribute("FunctionCode"),
            };
        }

        /// <summary>
        /// 補助出力の要素を補助出力に変換します。
        /// </summary>
        private static AuxOutput ToAuxOutput(XElement aux)
        {
            // No must be an integer attribute; Name may be absent and become null.
            return new AuxOutput
            {
                No = (int)aux.Attribute("No"),
                Name = (string)aux.Attribute("Name"),
            };
        }

        #endregion
    }
}
