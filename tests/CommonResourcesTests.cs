using Common.Properties;
using Xunit;

namespace SF4D.Tests
{
    /// <summary>
    /// Common.Properties.Resources (ビルド時に生成されるクラス) のテスト
    /// </summary>
    public class CommonResourcesTests
    {
        /// <summary>
        /// 埋め込みリソースからキーを引き、書式文字列が呼び出し側の引数で整形できること
        /// </summary>
        [Fact]
        public void FormatKeyResolvesFromEmbeddedResource()
        {
            Assert.NotNull(Resources.ResourceManager.GetString("CM0000_00_05070"));
            Assert.Equal("Total beams: 300 / 256", string.Format(Resources.CM2001_00_00020, 300, 256));
        }
    }
}
