/*
 * Trigger action that opens its bindable Url through Process.Start when triggered.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interactivity;

namespace SnagitLite.TriggerActions
{
    internal class OpenUrlAction : TriggerAction<DependencyObject>
    {
        public static readonly DependencyProperty UrlProperty =
            DependencyProperty.Register("Url", typeof(string), typeof(OpenUrlAction), new PropertyMetadata(string.Empty));

        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            // Only absolute http or https values pass, so the default empty Url, relative paths,
            // file paths and other schemes such as mailto open nothing.
            if (Uri.TryCreate(Url, UriKind.Absolute, out var uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                    Process.Start(Url);
            }
        }
    }
}
