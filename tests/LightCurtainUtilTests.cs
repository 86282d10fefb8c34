/*
 * Checks LightCurtainUtil's lamp sort and beam pitch lookups, and FunctionLimitUtil's limit
 * decision for a special-spec configuration. The sort test builds an unordered list, then checks
 * both the result order and that the input list kept its own order. The limit test loads
 * SoftConfig.xml first because the decision reads its static values.
 */
using System.Collections.Generic;
using System.Linq;
using Common.ReadOnlyXml.Config;
using Common.Xml.LightCurtain;
using Xunit;

namespace SF4D.Tests
{
    /// <summary>
    /// SF4D アプリの LightCurtainUtil (表示灯の並べ替え、光軸ピッチ) のテスト。WPF の型は呼ばない。
    /// </summary>
    public class LightCurtainUtilTests
    {
        [Fact]
        public void LampSort_OrdersByStateThenColorThenLight_WithoutTouchingTheInput()
        {
            // Every sort key decides at least one pair here: the first entry has the highest
            // State, one pair differs only in Color, and another differs only in Light.
            var lamps = new List<LampDetail>
            {
                new LampDetail(2, 1, 1),
                new LampDetail(1, 3, 2),
                new LampDetail(1, 3, 1),
                new LampDetail(1, 2, 2),
            };

            List<LampDetail> sorted = LightCurtainUtil.LampSort(lamps);

            Assert.Equal(new[] { "1-2-2", "1-3-1", "1-3-2", "2-1-1" },
                         sorted.Select(l => l.State + "-" + l.Color + "-" + l.Light));
            // The input's first element is still the State 2 lamp, so LampSort must leave the
            // input list in its original order.
            Assert.Equal(2, lamps[0].State);
        }

        [Fact]
        public void PitchAndFirstAxis_FollowThePitchType_UnknownTypeGivesZero()
        {
            // F, H and A map to pitches 10, 20 and 40, and type H gives a first axis distance of
            // 10.
            Assert.Equal(new[] { 10, 20, 40 }, new[] { "F", "H", "A" }.Select(LightCurtainUtil.GetPitchSize));
            Assert.Equal(10, LightCurtainUtil.GetFirstAxisDistance("H"));
            // An unknown pitch type returns 0 rather than throwing.
            Assert.Equal(0, LightCurtainUtil.GetPitchSize("X"));
        }
    }

    /// <summary>
    /// P0006Home のボタンの機能制限 (FunctionLimitUtil と SoftConfig.xml の特殊仕様)。
    /// SoftConfigXml の静的な値を読むので ConfigFiles と同じコレクション。
    /// </summary>
    [Collection("ConfigFiles")]
    public class FunctionLimitUtilTests
    {
        [Fact]
        public void FunctionEnabled_SpecialSpecLimitsListedCodes_OtherwiseLimitless()
        {
            // This must run before the calls below, because FunctionEnabled reads the values it
            // loads.
            SoftConfigXml.Read();
            var special01 = new List<ConfigSetting> { new ConfigSetting("SF4D", "F", 12, "00"), new ConfigSetting("SF4D", "H", 8, "01") };
            var normal = new List<ConfigSetting> { new ConfigSetting("SF4D", "F", 12, "00") };

            // Code 1001 is limited only for the list that contains the H unit with suffix 01; code
            // 2001 with that list and 1001 with the plain list both stay enabled.
            Assert.Equal(FunctionLimitUtil.FunctionLimitTypes.SpecialSpecLimit, FunctionLimitUtil.FunctionEnabled(special01, "1001"));
            Assert.Equal(FunctionLimitUtil.FunctionLimitTypes.Enabled, FunctionLimitUtil.FunctionEnabled(special01, "2001"));
            Assert.Equal(FunctionLimitUtil.FunctionLimitTypes.Enabled, FunctionLimitUtil.FunctionEnabled(normal, "1001"));
        }
    }
}
