/*
 * Declares three WPF attached properties that any DependencyObject can carry, so styles and
 * templates can read extra flags and content without subclassing a control. Each property is
 * registered once on this static class and reached through a matching Get/Set pair, which XAML
 * attribute syntax needs. An element that never sets a value reads the metadata default: true for
 * IsDisplayPropriety, false for IsNew and null for SubContent.
 */
using System.Windows;

namespace SolveRex.AttachedProperty
{
    /// <summary>
    /// コントロールに付加する添付プロパティ群
    /// </summary>
    public static class AttachedProperty
    {
        #region static member

        /// <summary>
        /// IsDisplayPropriety添付プロパティ (付加情報・削除ボタン等を表示するか)
        /// </summary>
        public static readonly DependencyProperty IsDisplayProprietyProperty
            = DependencyProperty.RegisterAttached("IsDisplayPropriety",
                                                  typeof(bool),
                                                  typeof(AttachedProperty),
                                                  new FrameworkPropertyMetadata(true));

        /// <summary>
        /// IsNew添付プロパティ (新規であることを示すか)
        /// </summary>
        public static readonly DependencyProperty IsNewProperty
            = DependencyProperty.RegisterAttached("IsNew",
                                                  typeof(bool),
                                                  typeof(AttachedProperty),
                                                  new FrameworkPropertyMetadata(false));

        /// <summary>
        /// SubContent添付プロパティ (Content の下に表示する補助内容)
        /// </summary>
        public static readonly DependencyProperty SubContentProperty
            = DependencyProperty.RegisterAttached("SubContent",
                                                  typeof(object),
                                                  typeof(AttachedProperty),
                                                  new FrameworkPropertyMetadata(null));

        #endregion

        #region methods

        /// <summary>
        /// IsDisplayPropriety を取得します。
        /// </summary>
        public static bool GetIsDisplayPropriety(DependencyObject obj)
        {
            // The bool cast relies on the registration's type and default, so an element that
            // never set the value returns true here.
            return (bool)obj.GetValue(IsDisplayProprietyProperty);
        }

        /// <summary>
        /// IsDisplayPropriety を設定します。
        /// </summary>
        public static void SetIsDisplayPropriety(DependencyObject obj, bool value)
        {
            // The value is stored on obj alone, so hiding the extra parts of one element leaves
            // every other element at its own value.
            obj.SetValue(IsDisplayProprietyProperty, value);
        }

        /// <summary>
        /// IsNew を取得します。
        /// </summary>
        public static bool GetIsNew(DependencyObject obj)
        {
            // Returns false for elements that never set IsNew, from the metadata default.
            return (bool)obj.GetValue(IsNewProperty);
        }

        /// <summary>
        /// IsNew を設定します。
        /// </summary>
        public static void SetIsNew(DependencyObject obj, bool value)
        {
            obj.SetValue(IsNewProperty, value);
        }

        /// <summary>
        /// SubContent を取得します。
        /// </summary>
        public static object GetSubContent(DependencyObject obj)
        {
            // Returns null when nothing was set, so code that shows this value must allow for an
            // absent sub-content.
            return obj.GetValue(SubContentProperty);
        }

        /// <summary>
        /// SubContent を設定します。
        /// </summary>
        public static void SetSubContent(DependencyObject obj, object value)
        {
            // Any object is accepted because the property is registered as object.
            obj.SetValue(SubContentProperty, value);
        }

        #endregion
    }
}
