namespace Common.Xml.File
{
    /// <summary>
    /// 名前空間 Common.Xml.File を定義するための型（using でのみ参照され、型は使われない）
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
