/*
 * Saves one data type's setting set to a .slc XML file and loads it back, with separate checks for
 * the file identifier and for the SHA-256 value stored beside the data. Write snapshots the
 * in-memory set under lockObject, turns it into a Data element with ToXml, and saves it inside the
 * root element with the hash of that element's unformatted text. Read parses the Data element with
 * FromXml into a new SettingDataSet and swaps it into dataSets only when parsing succeeds.
 * CheckFile and CheckDataPassword only inspect the file. Numbers are written and parsed with the
 * invariant culture, so a file reads the same under any locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Common.Util;

namespace Common.Xml.LightCurtain
{
    /// <summary>
    /// 設定データ管理クラス（.slcファイルの読み書き）
    /// <para>.slcファイルは設定データ一式を1つのXML文書にしたもの。</para>
    /// <para>ルート要素 SettingDataFile の識別子属性で設定データファイルであることを示し、
    /// Data 要素（改行・インデントなしの文字列）のSHA-256を DataPassword 要素に持つ。</para>
    /// </summary>
    public static partial class SettingDataXml
    {
        #region 定数
        /// <summary>ルート要素名</summary>
        private const string ELEMENT_ROOT = "SettingDataFile";
        /// <summary>識別子の属性名</summary>
        private const string ATTRIBUTE_IDENTIFIER = "Identifier";
        /// <summary>識別子</summary>
        private const string FILE_IDENTIFIER = "SF4D-SLC";
        /// <summary>ファイル形式のバージョンの属性名</summary>
        private const string ATTRIBUTE_VERSION = "Version";
        /// <summary>ファイル形式のバージョン</summary>
        private const string FILE_VERSION = "1";
        /// <summary>設定データの要素名</summary>
        private const string ELEMENT_DATA = "Data";
        /// <summary>改ざん検出値の要素名</summary>
        private const string ELEMENT_PASSWORD = "DataPassword";
        #endregion

        #region 公開メソッド
        /// <summary>
        /// 設定データ一式を.slcファイルに書込む
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <param name="type">書込む設定データ種別</param>
        /// <returns>書込めたらtrue</returns>
        public static bool Write(string path, SettingDataType type)
        {
            XElement data;
            lock (lockObject)
            {
                // ToXml builds the whole tree here, including the Select sequences, because
                // XElement enumerates its content when constructed. The element is therefore a
                // snapshot, and the file I/O below runs outside the lock.
                data = ToXml(GetDataSet(type));
            }
            // The root name and Identifier attribute are what CheckFile looks for. DataPassword is
            // computed from the same data element that is written next to it.
            XDocument document = new XDocument(
                new XDeclaration("1.0", "utf-8", null),
                new XElement(ELEMENT_ROOT,
                    new XAttribute(ATTRIBUTE_IDENTIFIER, FILE_IDENTIFIER),
                    new XAttribute(ATTRIBUTE_VERSION, FILE_VERSION),
                    data,
                    new XElement(ELEMENT_PASSWORD, ComputeDataPassword(data))));
            try
            {
                // Save writes indented XML. LoadRoot drops that whitespace again, so it does not
                // change the hash recomputed from a reloaded file.
                document.Save(path);
            }
            catch (IOException)
            {
                // Only I/O and access errors become false; any other exception propagates to the
                // caller.
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// .slcファイルを読込み、設定データ種別に格納する
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <param name="type">格納先の設定データ種別</param>
        /// <returns>読込めたらtrue（読込めなければ格納先は変更しない）</returns>
        public static bool Read(string path, SettingDataType type)
        {
            SettingDataSet set;
            try
            {
                // Only the Data element is used here. CheckFile and CheckDataPassword are the
                // separate identifier and hash checks, and a missing Data element returns false
                // before any store is touched.
                XElement data = LoadRoot(path).Element(ELEMENT_DATA);
                if (data == null) return false;
                // FromXml throws FormatException for a missing element or attribute, and
                // FormatException or OverflowException for a bad number. All of these are caught
                // below, so the stored set stays as it was.
                set = FromXml(data);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException
                                       || ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                return false;
            }
            // The Data element holds no header, so the new set's header is a freshly constructed
            // HeaderInfo plus this file name without its directory.
            set.Header.FileName = Path.GetFileName(path);
            lock (lockObject)
            {
                // The whole set for this type is replaced in one assignment under the lock, so no
                // reader sees a partly loaded set.
                dataSets[type] = set;
            }
            return true;
        }

        /// <summary>
        /// 設定データファイル（識別子を持つ.slcファイル）かどうかを確認する
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <returns>設定データファイルならtrue</returns>
        public static bool CheckFile(string path)
        {
            try
            {
                XElement root = LoadRoot(path);
                // A root with a different name, or without the identifier, returns false. Casting
                // a missing attribute to string gives null, which does not equal FILE_IDENTIFIER.
                return root.Name == ELEMENT_ROOT && (string)root.Attribute(ATTRIBUTE_IDENTIFIER) == FILE_IDENTIFIER;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException || ex is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// 設定データファイルが改ざんされているかを確認する
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <returns>改ざんされている（改ざん検出値が一致しない、または確認できない）場合true</returns>
        public static bool CheckDataPassword(string path)
        {
            try
            {
                XElement root = LoadRoot(path);
                XElement data = root.Element(ELEMENT_DATA);
                XElement password = root.Element(ELEMENT_PASSWORD);
                // A file missing either element counts as altered, as do the load errors caught
                // below.
                if (data == null || password == null) return true;
                // Compares the stored text with a hash recomputed from the loaded Data using
                // ordinal string comparison. Convert.ToHexString gives uppercase, so a lowercase
                // stored value also counts as altered.
                return password.Value != ComputeDataPassword(data);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException || ex is ArgumentException)
            {
                return true;
            }
        }
        #endregion

        #region ファイル プライベートメソッド
        /// <summary>
        /// ファイルを読込んでルート要素を取得する（書式の空白は除く）
        /// </summary>
        private static XElement LoadRoot(string path)
        {
            // LoadOptions.None drops whitespace-only text between elements, so the Data element
            // loaded here serializes to the same unformatted text as when it was written.
            return XDocument.Load(path, LoadOptions.None).Root;
        }

        /// <summary>
        /// 改ざん検出値（Data要素を改行・インデントなしにした文字列のSHA-256）を求める
        /// </summary>
        private static string ComputeDataPassword(XElement data)
        {
            // The hash covers the element's full markup in UTF-8, including names and attribute
            // order. Any changed value, reordered attribute, or added or removed element inside
            // Data changes it.
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(data.ToString(SaveOptions.DisableFormatting)));
            // The 32-byte digest becomes 64 uppercase hex characters.
            return Convert.ToHexString(hash);
        }

        /// <summary>
        /// 設定データ一式をXML要素にする
        /// </summary>
        private static XElement ToXml(SettingDataSet set)
        {
            // Children are written in a fixed order, but FromXml looks each one up by name, so
            // extra elements are ignored while a missing one fails the read. Doubles go through
            // ToText, enums are written as their integer values, null strings become empty
            // attributes, and each area or detail list becomes a container element with one child
            // per entry, empty when the list is empty.
            return new XElement(ELEMENT_DATA,
                new XElement("ConStatus", (int)set.ConStatus),
                new XElement("Config",
                    set.Config.Settings.Select(s => new XElement("Setting",
                        new XAttribute("SeriesName", s.SeriesName ?? string.Empty),
                        new XAttribute("PitchType", s.PitchType ?? string.Empty),
                        new XAttribute("BeamCount", s.BeamCount),
                        new XAttribute("Special", s.Special ?? string.Empty)))),
                new XElement("Cable",
                    new XAttribute("CableId", set.Cable.CableId),
                    new XAttribute("ProjectorAuxId", set.Cable.ProjectorAuxId),
                    new XAttribute("ReceiverAuxId", set.Cable.ReceiverAuxId)),
                new XElement("Muting",
                    new XAttribute("BreakWireDetection", (int)set.Muting.BreakWireDetection),
                    new XAttribute("OverrideSetting", (int)set.Muting.OverrideSetting),
                    new XAttribute("OverrideTime", ToText(set.Muting.OverrideTime)),
                    set.Muting.Settings.Select(s => new XElement("Setting",
                        new XAttribute("MutingMode", (int)s.MutingMode),
                        new XAttribute("SensorType", (int)s.SensorType),
                        new XAttribute("InputOrder", (int)s.InputOrder),
                        new XAttribute("CommonIndividual", (int)s.CommonIndividual),
                        new XAttribute("MutingInputTimeMin", ToText(s.MutingInputTimeMin)),
                        new XAttribute("MutingInputTimeMax", ToText(s.MutingInputTimeMax)),
                        new XAttribute("MutingMaxTime", s.MutingMaxTime),
                        new XAttribute("ExitOnlySetting", s.ExitOnlySetting),
                        new XAttribute("ExitOnlyTime", ToText(s.ExitOnlyTime)),
                        new XAttribute("BeamCount", s.BeamCount),
                        new XElement("AreaAtoB", s.AreaAtoB.Select(ToXml)),
                        new XElement("AreaBtoA", s.AreaBtoA.Select(ToXml))))),
                new XElement("Blanking",
                    set.Blanking.Settings.Select(s => new XElement("Setting",
                        new XAttribute("BeamCount", s.BeamCount),
                        new XAttribute("UseBothEnds", s.UseBothEnds),
                        new XElement("FixArea", s.FixBlankingAreaList.Select(ToXml)),
                        new XElement("FloatingArea", s.FloatingArea.Select(ToXml))))),
                new XElement("Interlock",
                    new XAttribute("LockSet", (int)set.Interlock.LockSet),
                    new XAttribute("LockJoken", (int)set.Interlock.LockJoken)),
                new XElement("Monitor",
                    new XAttribute("EdmSetting", (int)set.Monitor.EdmSetting),
                    new XAttribute("LagAllow", ToText(set.Monitor.LagAllow))),
                new XElement("Lamp",
                    set.Lamp.Settings.Select(s => new XElement("Setting",
                        new XElement("Projector", s.Projector.Select(ToXml)),
                        new XElement("Receiver", s.Receiver.Select(ToXml))))));
        }

        /// <summary>ミューティングエリアをXML要素にする</summary>
        private static XElement ToXml(MutingArea area)
        {
            // No is saved along with the range, even though MutingArea.ValueEquals does not
            // compare it.
            return new XElement("Area",
                new XAttribute("No", area.No),
                new XAttribute("Start", area.Start),
                new XAttribute("End", area.End));
        }

        /// <summary>ブランキングエリアをXML要素にする</summary>
        private static XElement ToXml(BlankingArea area)
        {
            return new XElement("Area",
                new XAttribute("StartBeamAxis", area.StartBeamAxis),
                new XAttribute("EndBeamAxis", area.EndBeamAxis),
                new XAttribute("SettingNo", area.SettingNo),
                new XAttribute("MinBeamAxis", area.MinBeamAxis),
                new XAttribute("MaxBeamAxis", area.MaxBeamAxis),
                new XAttribute("Mode", area.Mode));
        }

        /// <summary>表示灯の点灯条件をXML要素にする</summary>
        private static XElement ToXml(LampDetail detail)
        {
            return new XElement("Detail",
                new XAttribute("State", detail.State),
                new XAttribute("Color", detail.Color),
                new XAttribute("Light", detail.Light));
        }

        /// <summary>
        /// XML要素から設定データ一式を作成する
        /// </summary>
        private static SettingDataSet FromXml(XElement data)
        {
            SettingDataSet set = new SettingDataSet();
            // ConStatus is read from the element text, not from an attribute, and is cast to the
            // enum without a range check.
            set.ConStatus = (ConstUtil.TStruct.ConStatus)ToInt(Child(data, "ConStatus").Value);

            foreach (XElement e in Child(data, "Config").Elements("Setting"))
            {
                // The four attributes are passed in the order ToXml wrote them: series name, pitch
                // type, beam count and special.
                set.Config.Settings.Add(new ConfigSetting(
                    Attr(e, "SeriesName"), Attr(e, "PitchType"), ToInt(Attr(e, "BeamCount")), Attr(e, "Special")));
            }

            XElement cable = Child(data, "Cable");
            set.Cable.CableId = ToInt(Attr(cable, "CableId"));
            set.Cable.ProjectorAuxId = ToInt(Attr(cable, "ProjectorAuxId"));
            set.Cable.ReceiverAuxId = ToInt(Attr(cable, "ReceiverAuxId"));

            XElement muting = Child(data, "Muting");
            // Enum values are cast from the stored integers as they are; a number with no named
            // member is kept as a plain value.
            set.Muting.BreakWireDetection = (MutingInfo.BreakWireDetections)ToInt(Attr(muting, "BreakWireDetection"));
            set.Muting.OverrideSetting = (MutingInfo.OverrideSettings)ToInt(Attr(muting, "OverrideSetting"));
            set.Muting.OverrideTime = ToDouble(Attr(muting, "OverrideTime"));
            // Settings are added in document order, so each channel index matches the position it
            // was written at.
            foreach (XElement e in muting.Elements("Setting"))
            {
                MutingSetting s = new MutingSetting();
                s.MutingMode = (MutingSetting.MutingModes)ToInt(Attr(e, "MutingMode"));
                s.SensorType = (MutingSetting.SensorTypes)ToInt(Attr(e, "SensorType"));
                s.InputOrder = (MutingSetting.InputOrders)ToInt(Attr(e, "InputOrder"));
                s.CommonIndividual = (MutingSetting.CommonIndividuals)ToInt(Attr(e, "CommonIndividual"));
                s.MutingInputTimeMin = ToDouble(Attr(e, "MutingInputTimeMin"));
                s.MutingInputTimeMax = ToDouble(Attr(e, "MutingInputTimeMax"));
                // MutingMaxTime is parsed as ushort, so a value above 65535 throws
                // OverflowException and fails the whole read.
                s.MutingMaxTime = ushort.Parse(Attr(e, "MutingMaxTime"), CultureInfo.InvariantCulture);
                s.ExitOnlySetting = ToInt(Attr(e, "ExitOnlySetting"));
                s.ExitOnlyTime = ToDouble(Attr(e, "ExitOnlyTime"));
                s.BeamCount = ToInt(Attr(e, "BeamCount"));
                // A Setting without AreaAtoB or AreaBtoA makes Child throw FormatException, while
                // an empty container gives an empty list.
                s.AreaAtoB = Child(e, "AreaAtoB").Elements("Area").Select(ToMutingArea).ToList();
                s.AreaBtoA = Child(e, "AreaBtoA").Elements("Area").Select(ToMutingArea).ToList();
                set.Muting.Settings.Add(s);
            }

            foreach (XElement e in Child(data, "Blanking").Elements("Setting"))
            {
                BlankingSetting s = new BlankingSetting();
                s.BeamCount = ToInt(Attr(e, "BeamCount"));
                // byte.Parse accepts only 0..255; a larger value throws OverflowException.
                s.UseBothEnds = byte.Parse(Attr(e, "UseBothEnds"), CultureInfo.InvariantCulture);
                s.FixBlankingAreaList = Child(e, "FixArea").Elements("Area").Select(ToBlankingArea).ToList();
                s.FloatingArea = Child(e, "FloatingArea").Elements("Area").Select(ToBlankingArea).ToList();
                set.Blanking.Settings.Add(s);
            }

            XElement interlock = Child(data, "Interlock");
            set.Interlock.LockSet = (ConstUtil.TStruct.InterLockSet)ToInt(Attr(interlock, "LockSet"));
            set.Interlock.LockJoken = (ConstUtil.TStruct.InterLockJoken)ToInt(Attr(interlock, "LockJoken"));

            XElement monitor = Child(data, "Monitor");
            set.Monitor.EdmSetting = (MonitorInfo.EdmSettings)ToInt(Attr(monitor, "EdmSetting"));
            set.Monitor.LagAllow = ToDouble(Attr(monitor, "LagAllow"));

            foreach (XElement e in Child(data, "Lamp").Elements("Setting"))
            {
                LampSetting s = new LampSetting();
                s.Projector = Child(e, "Projector").Elements("Detail").Select(ToLampDetail).ToList();
                s.Receiver = Child(e, "Receiver").Elements("Detail").Select(ToLampDetail).ToList();
                set.Lamp.Settings.Add(s);
            }
            return set;
        }

        /// <summary>XML要素からミューティングエリアを作成する</summary>
        private static MutingArea ToMutingArea(XElement e)
        {
            // Areas are taken exactly as stored, without checking Start <= End and without
            // renumbering.
            return new MutingArea { No = ToInt(Attr(e, "No")), Start = ToInt(Attr(e, "Start")), End = ToInt(Attr(e, "End")) };
        }

        /// <summary>XML要素からブランキングエリアを作成する</summary>
        private static BlankingArea ToBlankingArea(XElement e)
        {
            return new BlankingArea
            {
                StartBeamAxis = ToInt(Attr(e, "StartBeamAxis")),
                EndBeamAxis = ToInt(Attr(e, "EndBeamAxis")),
                SettingNo = ToInt(Attr(e, "SettingNo")),
                MinBeamAxis = ToInt(Attr(e, "MinBeamAxis")),
                MaxBeamAxis = ToInt(Attr(e, "MaxBeamAxis")),
                Mode = ToInt(Attr(e, "Mode")),
            };
        }

        /// <summary>XML要素から表示灯の点灯条件を作成する</summary>
        private static LampDetail ToLampDetail(XElement e)
        {
            return new LampDetail(ToInt(Attr(e, "State")), ToInt(Attr(e, "Color")), ToInt(Attr(e, "Light")));
        }

        /// <summary>子要素を取得する（なければFormatException）</summary>
        private static XElement Child(XElement parent, string name)
        {
            XElement child = parent.Element(name);
            // FormatException is one of the exceptions Read catches, so a missing element ends in
            // a false return.
            if (child == null) throw new FormatException(name);
            return child;
        }

        /// <summary>属性値を取得する（なければFormatException）</summary>
        private static string Attr(XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            if (attribute == null) throw new FormatException(name);
            return attribute.Value;
        }

        /// <summary>文字列を整数にする</summary>
        private static int ToInt(string text)
        {
            // Uses the invariant culture, so text with group separators or locale-specific signs
            // fails with FormatException.
            return int.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>文字列を実数にする</summary>
        private static double ToDouble(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>実数を文字列にする（往復で同じ値になる形式）</summary>
        private static string ToText(double value)
        {
            // "R" keeps every significant digit, e.g. 0.1 is written as 0.1 and 1/3 as
            // 0.3333333333333333. Parsing gives back the same double, so the exact comparisons in
            // Equals still hold after a save and load.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
