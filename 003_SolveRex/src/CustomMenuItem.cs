/*
 * Wraps an existing MenuItem as a new menu entry that copies its header and icon, runs the given
 * command and carries a bindable selected flag that defaults to false.
 */
using System.Windows.Controls;
using System.Windows;

namespace SolveRex
{
    public class CustomMenuItem : MenuItem
    {
        public CustomMenuItem(MenuItem menuItem, bool isSelected, DelegateCommand clickCommand)
        {
            Header = menuItem.Header;
            Icon = menuItem.Icon;
            Command = clickCommand;
            // The source item, not this copy, is the command parameter, so the command's handler
            // can match entries by header.
            CommandParameter = menuItem;
            IsSelected = isSelected;
            HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            VerticalContentAlignment = System.Windows.VerticalAlignment.Top;
        }

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool),
            typeof(CustomMenuItem), new PropertyMetadata(false));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
    }
}
