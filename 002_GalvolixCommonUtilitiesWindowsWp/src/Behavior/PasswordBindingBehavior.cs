/*
 * Gives a PasswordBox a bindable Password dependency property and keeps it in step with the box in
 * both directions. Typing raises PasswordChanged, which copies the box's text into the property.
 * Setting the property, for example through a binding, runs the change callback, which writes the
 * value into the box unless the box already holds it.
 */
#nullable disable

using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior
{
    public class PasswordBindingBehavior : Microsoft.Xaml.Behaviors.Behavior<PasswordBox>
    {
        /// <summary>
        /// Defaults to an empty string, matching an empty PasswordBox.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string),
                typeof(PasswordBindingBehavior),
                new PropertyMetadata("", PasswordPropertyChanged));

        private static void PasswordPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not PasswordBindingBehavior instance)
            {
                return;
            }

            PasswordBox passwordBox = instance.AssociatedObject;
            if (passwordBox == null)
            {
                return;
            }

            // A null new value is ignored, so the box keeps its text when the property is cleared
            // to null.
            if (e.NewValue is not string newPassword)
            {
                return;
            }

            var oldValue = e.OldValue as string;
            if (newPassword.Equals(oldValue))
            {
                return;
            }

            // This stops the round trip: when the property was just set from PasswordChanged, the
            // box already holds the value and nothing is written back.
            if (passwordBox.Password == newPassword)
            {
                return;
            }

            passwordBox.Password = newPassword;
        }

        public string Password
        {
            get => (string)GetValue(PasswordProperty);
            set => SetValue(PasswordProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PasswordChanged += PasswordBox_PasswordChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PasswordChanged -= PasswordBox_PasswordChanged;
            base.OnDetaching();
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            Password = AssociatedObject.Password;
        }
    }
}
