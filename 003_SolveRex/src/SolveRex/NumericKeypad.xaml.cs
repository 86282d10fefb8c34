/*
 * NumericKeypad is a WPF keypad control whose brush-valued dependency properties drive its button
 * colors and hover animations. While iniFlag is still true, before the Loaded event, changing the
 * background or foreground property writes the new color into the control's resources. On Loaded,
 * SetButtonStyle builds one button style from the current brush colors, and each Button that is a
 * direct child of grid receives it. The constructor also sets btnPeriod to show the current
 * culture's decimal separator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Globalization;
using System.Windows.Media.Animation;

namespace SolveRex
{
    /// <summary>
    /// NumericKeypad.xaml 的交互逻辑
    /// </summary>
    public partial class NumericKeypad : NumericKeypadBase
    {
        /// <summary>
        /// Changes to this property run ColorBackgroundPropertyChanged, which copies the brush's
        /// Color into the "ColorKeypadButtonA" resource.
        /// </summary>
        private static readonly DependencyProperty ColorBackgroundProperty = 
            DependencyProperty.Register("ColorBackground",
                typeof(SolidColorBrush),
                typeof(NumericKeypadBase),
                new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0xE0, 0xE0, 0xE0)),
                    ColorBackgroundPropertyChanged));
        private static readonly DependencyProperty ColorForegroundProperty =
            DependencyProperty.Register("ColorForeground",
                typeof(SolidColorBrush),
                typeof(NumericKeypadBase),
                new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xFF, 0x34, 0x34, 0x3F)),
                    ColorForegroundPropertyChanged));
        private static readonly DependencyProperty ColorMouseEnterProperty =
            DependencyProperty.Register("ColorMouseEnter",
                typeof(SolidColorBrush),
                typeof(NumericKeypadBase),
                new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0x88, 0x00, 0xDC, 0xFB))));
        /// <summary>
        /// These hold the property values read in the constructor, just after InitializeComponent.
        /// The change callbacks compare new values against them by reference, so a value that is
        /// the same brush object does not rewrite the resources.
        /// </summary>
        private SolidColorBrush colorBackground, colorForeground, colorMouseEnter;
        /// <summary>
        /// This stays true until root_Loaded runs. After that the change callbacks do nothing, so
        /// color changes made later reach neither the resources nor the style that has already been
        /// built.
        /// </summary>
        private Boolean iniFlag = true;
        public SolidColorBrush ColorBackground
        {
            get { return (SolidColorBrush)GetValue(ColorBackgroundProperty); }
            set { SetValue(ColorBackgroundProperty, value); }
        }
        public SolidColorBrush ColorForeground
        {
            get { return (SolidColorBrush)GetValue(ColorForegroundProperty); }
            set { SetValue(ColorForegroundProperty, value); }
        }
        public SolidColorBrush ColorMouseEnter
        {
            get { return (SolidColorBrush)GetValue(ColorMouseEnterProperty); }
            set { SetValue(ColorMouseEnterProperty, value); }
        }
        public NumericKeypad()
        {
            InitializeComponent();
            colorBackground = ColorBackground;
            colorForeground = ColorForeground;
            colorMouseEnter = ColorMouseEnter;
            // The text follows the current culture: for example "." under en-US and "," under
            // de-DE.
            btnPeriod.Content = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        }
        private static void ColorBackgroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericKeypad nk = d as NumericKeypad;
            // The != here compares object references, not colors, so a different brush with the
            // same color still passes.
            if (nk != null && nk.iniFlag && e.NewValue != nk.colorBackground)
            {
                SolidColorBrush newBrush = e.NewValue as SolidColorBrush;
                // This stores a Color value, not a brush, and replaces whatever entry the key held
                // before.
                nk.Resources["ColorKeypadButtonA"] = newBrush.Color;
            }
        }
        private static void ColorForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericKeypad nk = d as NumericKeypad;
            // Unlike the background callback, this changes the Color of the brush already stored
            // in the resources. Anything that refers to that brush object picks up the new color.
            if (nk != null && nk.iniFlag && e.NewValue != nk.colorForeground)
            {
                ((SolidColorBrush)nk.Resources["ColorKeypadFont"]).Color = ((SolidColorBrush)e.NewValue).Color;
            }
        }
        private void root_Loaded(object sender, RoutedEventArgs e)
        {
            SetButtonStyle();
            // The flag is cleared only after the style is built, so any color set before loading
            // is captured in the animations.
            iniFlag = false;
        }
        private void SetButtonStyle()
        {
            Storyboard story = new Storyboard();
            ColorAnimation colorAnimeMouseEnter = new ColorAnimation();
            // Each animation targets Background.Color on the button the style is applied to.
            Storyboard.SetTargetProperty(colorAnimeMouseEnter, new PropertyPath("Background.Color"));
            // No From is given, so the animation starts from whatever color the background has at
            // that moment.
            colorAnimeMouseEnter.To = ColorMouseEnter.Color;
            // "0:0:0.2" parses as 0 hours, 0 minutes and 0.2 seconds, which is 200 ms.
            colorAnimeMouseEnter.Duration = TimeSpan.Parse("0:0:0.2");
            story.Children.Add(colorAnimeMouseEnter);
            EventTrigger eventMouseEnter = new EventTrigger { RoutedEvent = UIElement.MouseEnterEvent };
            BeginStoryboard beginMouseEnter = new BeginStoryboard { Storyboard = story };
            eventMouseEnter.Actions.Add(beginMouseEnter);

            Storyboard storyBack = new Storyboard();
            ColorAnimation colorAnimeMouseLeave = new ColorAnimation();
            Storyboard.SetTargetProperty(colorAnimeMouseLeave, new PropertyPath("Background.Color"));
            // The target is the background color as it was when the control loaded, not a later
            // value.
            colorAnimeMouseLeave.To = ColorBackground.Color;
            colorAnimeMouseLeave.Duration = TimeSpan.Parse("0:0:0.2");
            storyBack.Children.Add(colorAnimeMouseLeave);
            EventTrigger eventMouseLeave = new EventTrigger { RoutedEvent = UIElement.MouseLeaveEvent };
            BeginStoryboard beginMouseLeave = new BeginStoryboard { Storyboard = storyBack, Name = "ButtonMouseLeaveAnimation" };
            eventMouseLeave.Actions.Add(beginMouseLeave);

            Storyboard storyClick = new Storyboard();
            ColorAnimation colorAnimeClick = new ColorAnimation();
            Storyboard.SetTargetProperty(colorAnimeClick, new PropertyPath("Background.Color"));
            // From and To are the same, so a click snaps the background to the hover color and
            // holds it there for 200 ms.
            colorAnimeClick.From = colorAnimeClick.To = ColorMouseEnter.Color;
            colorAnimeClick.Duration = TimeSpan.Parse("0:0:0.2");
            storyClick.Children.Add(colorAnimeClick);
            EventTrigger eventClick = new EventTrigger { RoutedEvent = Button.ClickEvent };
            BeginStoryboard beginClick = new BeginStoryboard { Storyboard = storyClick, Name = "ButtonButtonClickAnimation" };
            eventClick.Actions.Add(beginClick);

            Style style = new Style(typeof(Button));
            // BasedOn keeps the setters of the "KeypadButton" resource and only adds the three
            // triggers.
            style.BasedOn = Resources["KeypadButton"] as Style;
            style.Triggers.Add(eventMouseEnter);
            style.Triggers.Add(eventMouseLeave);
            style.Triggers.Add(eventClick);

            // Only the direct children of grid are checked, so a button nested inside another
            // panel keeps its own style.
            foreach (Object obj in grid.Children)
            {
                if (obj is Button)
                {
                    (obj as Button).Style = style;
                }
            }
        }
    }
}
