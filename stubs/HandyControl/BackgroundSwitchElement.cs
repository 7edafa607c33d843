// Replacement for HandyControl's BackgroundSwitchElement: MouseHoverBackground is the background a
// control takes while the mouse is over it.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace HandyControl.Controls
{
    public static class BackgroundSwitchElement
    {
        public static readonly DependencyProperty MouseHoverBackgroundProperty = DependencyProperty.RegisterAttached(
            "MouseHoverBackground", typeof(Brush), typeof(BackgroundSwitchElement), new PropertyMetadata(null, OnMouseHoverBackgroundChanged));

        private static readonly DependencyProperty NormalBackgroundProperty = DependencyProperty.RegisterAttached(
            "NormalBackground", typeof(Brush), typeof(BackgroundSwitchElement));

        public static void SetMouseHoverBackground(DependencyObject element, Brush value) => element.SetValue(MouseHoverBackgroundProperty, value);

        public static Brush GetMouseHoverBackground(DependencyObject element) => (Brush)element.GetValue(MouseHoverBackgroundProperty);

        private static void OnMouseHoverBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Control control && e.OldValue == null)
            {
                control.MouseEnter += OnMouseEnter;
                control.MouseLeave += OnMouseLeave;
            }
        }

        private static void OnMouseEnter(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            control.SetValue(NormalBackgroundProperty, control.Background);
            control.Background = GetMouseHoverBackground(control);
        }

        private static void OnMouseLeave(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            control.Background = (Brush)control.GetValue(NormalBackgroundProperty);
        }
    }
}
