// Stand-in for Telerik UI for WPF (RadWindow and its helpers), written from this project's
// callers only, not from the vendor's code.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Window of the program, built on <see cref="Window"/>. Header is the title. DialogResult may
    /// be set at any time, even after Close or while closing; ShowDialog returns it. Close called
    /// while the window is already closing (e.g. from PreviewClosed) does nothing.
    /// </summary>
    public class RadWindow : Window
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(RadWindow),
            new PropertyMetadata(null, (d, e) => ((Window)d).Title = Convert.ToString(e.NewValue)));

        private bool? wynik;
        private bool jakoDialog, zamykanie, zamkniete;

        public RadWindow()
        {
            StyleManager.Zastosuj(this, StyleManager.ApplicationTheme);
        }

        /// <summary>Title of the window.</summary>
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        /// <summary>Template of the title bar's icon; the stand-in shows the window's Icon.</summary>
        public DataTemplate IconTemplate { get; set; }

        /// <summary>
        /// Raised on every close, by the user or by Close, before the window goes; a handler that
        /// sets Cancel to true keeps the window open.
        /// </summary>
        public event EventHandler<WindowPreviewClosedEventArgs> PreviewClosed;

        /// <summary>Any control: the window that holds it becomes the owner.</summary>
        public new ContentControl Owner
        {
            get { return base.Owner; }
            set
            {
                Window okno = value as Window ?? (value == null ? null : Window.GetWindow(value));
                if (okno != this)
                    base.Owner = okno;
            }
        }

        public new bool? DialogResult
        {
            get { return wynik; }
            set
            {
                wynik = value;
                if (jakoDialog)
                    Close();
            }
        }

        public new bool? ShowDialog()
        {
            wynik = null;
            jakoDialog = true;
            try
            {
                base.ShowDialog();
            }
            finally
            {
                jakoDialog = false;
            }
            return wynik;
        }

        public new void Close()
        {
            if (!zamykanie && !zamkniete)
                base.Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            zamykanie = true;
            try
            {
                WindowPreviewClosedEventArgs args = new WindowPreviewClosedEventArgs();
                PreviewClosed?.Invoke(this, args);
                e.Cancel = args.Cancel == true;
                base.OnClosing(e);
            }
            finally
            {
                zamykanie = false;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            zamkniete = true;
            base.OnClosed(e);
        }

        /// <summary>Shows a message with an OK button; callable from any thread.</summary>
        public static void Alert(DialogParameters dialogParameters)
        {
            MessageBox.Show(Convert.ToString(dialogParameters.Content), Convert.ToString(dialogParameters.Header), MessageBoxButton.OK);
        }
    }

    /// <summary>What RadWindow.Alert shows: Header as the title, Content as the text.</summary>
    public class DialogParameters
    {
        public object Content { get; set; }
        public object Header { get; set; }
    }

    public class WindowPreviewClosedEventArgs : EventArgs
    {
        public bool? Cancel { get; set; }
    }

    public static class ParentOfTypeExtensions
    {
        /// <summary>
        /// The nearest ancestor of type T, along the visual tree and, where it ends, the logical
        /// tree. A RadWindow here is its own host window, so for a RadWindow the search starts at
        /// the window itself.
        /// </summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject biezacy = element is RadWindow ? element : Rodzic(element);
            while (biezacy != null && !(biezacy is T))
                biezacy = Rodzic(biezacy);
            return biezacy as T;
        }

        private static DependencyObject Rodzic(DependencyObject element)
        {
            DependencyObject rodzic = element is Visual || element is Visual3D ? VisualTreeHelper.GetParent(element) : null;
            return rodzic ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
