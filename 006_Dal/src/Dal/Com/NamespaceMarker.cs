namespace Dal.Com
{
    /// <summary>
    /// 名前空間 Dal.Com を定義するための型（using でのみ参照され、型は使われない）
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
