/*
 * Lists four outcome values a dialog can report; Non is the default value, since it is the first
 * member.
 */
namespace SF4D
{
    //对话框结果枚举类
    public enum DialogResult
    {
        Non,
        OK,
        Cancel,
        Close
    }
}
