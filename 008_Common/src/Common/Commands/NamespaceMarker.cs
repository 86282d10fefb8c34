namespace Common.Commands
{
    /// <summary>
    /// 名前空間 Common.Commands を定義するための型（using でのみ参照され、型は使われない）
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
