// Stand-in for Telerik UI for WPF (RadAutoCompleteBox and its filtering), written from this
// project's callers only, not from the vendor's code.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    public enum AutoCompleteSelectionMode
    {
        /// <summary>
        /// Telerik also offers Single, where a pick replaces the selection. This stub has only
        /// Multiple, and SelectionMode is never read, so every pick is added.
        /// </summary>
        Multiple
    }

    public enum TextSearchMode
    {
        Contains
    }

    /// <summary>Decides which items the auto-complete box offers for the text typed.</summary>
    public class FilteringBehavior
    {
        /// <summary>
        /// Items whose text (the value at textSearchPath, or the item itself) contains searchText,
        /// ignoring case, in their order, leaving out escapedItems. Empty text matches nothing.
        /// </summary>
        public virtual IEnumerable<object> FindMatchingItems(string searchText, IList items, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            if (string.IsNullOrEmpty(searchText))
                return Enumerable.Empty<object>();
            CompareInfo porownanie = CultureInfo.CurrentCulture.CompareInfo;
            // This stub ignores textSearchMode and always matches text anywhere, ignoring case.
            // Telerik's FilteringBehavior matches according to the mode passed, for example
            // StartsWith.
            return items.OfType<object>().Where(x => !escapedItems.Contains(x))
                .Where(x => porownanie.IndexOf(Tekst(x, textSearchPath), searchText, CompareOptions.IgnoreCase) >= 0);
        }

        internal static string Tekst(object element, string sciezka)
        {
            object wartosc = element;
            if (!string.IsNullOrEmpty(sciezka))
                foreach (string czesc in sciezka.Split('.'))
                    wartosc = wartosc == null ? null : TypeDescriptor.GetProperties(wartosc)[czesc]?.GetValue(wartosc);
            return System.Convert.ToString(wartosc, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Text box that offers, in a drop-down, the items of ItemsSource matching the text typed (as
    /// FilteringBehavior decides); picking one selects it. Every pick is added to SelectedItems
    /// and shown as a token with a remove button, and setting SelectedItem adds too. The selection
    /// stays when ItemsSource is replaced; setting SelectedItems (null clears) replaces it.
    /// Template in Themes/Generic.xaml.
    /// </summary>
    [TemplatePart(Name = "PART_Tekst", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_Podpowiedzi", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_Lista", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_Wybrane", Type = typeof(ItemsControl))]
    public class RadAutoCompleteBox : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(RadAutoCompleteBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadAutoCompleteBox)d).Wybrano(e.NewValue)));
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(nameof(SelectionMode), typeof(AutoCompleteSelectionMode), typeof(RadAutoCompleteBox),
            new PropertyMetadata(AutoCompleteSelectionMode.Multiple));
        public static readonly DependencyProperty TextSearchPathProperty = DependencyProperty.Register(nameof(TextSearchPath), typeof(string), typeof(RadAutoCompleteBox));
        public static readonly DependencyProperty FilteringBehaviorProperty = DependencyProperty.Register(nameof(FilteringBehavior), typeof(FilteringBehavior), typeof(RadAutoCompleteBox),
            new PropertyMetadata(new FilteringBehavior()));
        public static readonly RoutedEvent SelectionChangedEvent = Selector.SelectionChangedEvent.AddOwner(typeof(RadAutoCompleteBox));

        private readonly ObservableCollection<object> wybrane = new ObservableCollection<object>();
        private bool synchronizacja;
        private TextBox tekst;
        private Popup podpowiedzi;
        private ListBox lista;
        private ItemsControl zetony;

        static RadAutoCompleteBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadAutoCompleteBox), new FrameworkPropertyMetadata(typeof(RadAutoCompleteBox)));
        }

        public RadAutoCompleteBox()
        {
            wybrane.CollectionChanged += (s, e) => PokazZetony();
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public IEnumerable SelectedItems
        {
            get { return wybrane; }
            set
            {
                List<object> stare = wybrane.ToList();
                List<object> nowe = value == null ? new List<object>() : value.Cast<object>().ToList();
                wybrane.Clear();
                nowe.ForEach(wybrane.Add);
                Zglos(stare.Except(nowe).ToList(), nowe.Except(stare).ToList());
            }
        }

        public AutoCompleteSelectionMode SelectionMode
        {
            get { return (AutoCompleteSelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public string TextSearchPath
        {
            get { return (string)GetValue(TextSearchPathProperty); }
            set { SetValue(TextSearchPathProperty, value); }
        }

        public FilteringBehavior FilteringBehavior
        {
            get { return (FilteringBehavior)GetValue(FilteringBehaviorProperty); }
            set { SetValue(FilteringBehaviorProperty, value); }
        }

        public event SelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            tekst = GetTemplateChild("PART_Tekst") as TextBox;
            podpowiedzi = GetTemplateChild("PART_Podpowiedzi") as Popup;
            lista = GetTemplateChild("PART_Lista") as ListBox;
            zetony = GetTemplateChild("PART_Wybrane") as ItemsControl;
            if (tekst != null)
            {
                tekst.TextChanged += (s, e) => Filtruj();
                tekst.GotKeyboardFocus += (s, e) => Filtruj();
                tekst.PreviewKeyDown += Klawisz;
            }
            if (lista != null)
            {
                lista.PreviewMouseLeftButtonUp += (s, e) =>
                {
                    ListBoxItem pozycja = ItemsControl.ContainerFromElement(lista, (DependencyObject)e.OriginalSource) as ListBoxItem;
                    if (pozycja != null)
                        Wybierz(pozycja.DataContext);
                };
                lista.PreviewKeyDown += (s, e) =>
                {
                    if (e.Key == Key.Enter && lista.SelectedItem != null)
                        Wybierz(lista.SelectedItem);
                };
            }
            if (zetony != null)
                zetony.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
                {
                    Zeton zeton = (e.OriginalSource as FrameworkElement)?.DataContext as Zeton;
                    if (zeton != null)
                        Usun(zeton.Element);
                }));
            PokazZetony();
        }

        private void Klawisz(object sender, KeyEventArgs e)
        {
            bool otwarte = podpowiedzi != null && podpowiedzi.IsOpen && lista != null && lista.Items.Count > 0;
            if (e.Key == Key.Down && otwarte)
            {
                lista.SelectedIndex = 0;
                (lista.ItemContainerGenerator.ContainerFromIndex(0) as UIElement)?.Focus();
                e.Handled = true;
            }
            else if (e.Key == Key.Enter && otwarte)
            {
                Wybierz(lista.Items[0]);
                e.Handled = true;
            }
            else if (e.Key == Key.Escape && podpowiedzi != null)
                podpowiedzi.IsOpen = false;
            else if (e.Key == Key.Back && tekst.Text.Length == 0 && wybrane.Count > 0)
                Usun(wybrane[wybrane.Count - 1]);
        }

        private void Filtruj()
        {
            if (tekst == null || podpowiedzi == null || lista == null)
                return;
            List<object> pasujace = FilteringBehavior.FindMatchingItems(tekst.Text, Items.Cast<object>().ToList(), wybrane, TextSearchPath ?? DisplayMemberPath, TextSearchMode.Contains).ToList();
            lista.ItemsSource = pasujace;
            podpowiedzi.IsOpen = pasujace.Count > 0 && tekst.IsKeyboardFocusWithin;
        }

        private void Wybierz(object element)
        {
            if (Equals(SelectedItem, element))
                Wybrano(element);
            else
                SelectedItem = element;
            tekst.Focus();
            tekst.Text = "";
        }

        /// <summary>Adds the item to the selection (null adds nothing).</summary>
        private void Wybrano(object element)
        {
            if (synchronizacja)
                return;
            List<object> dodane = element != null && !wybrane.Contains(element) ? new List<object> { element } : new List<object>();
            dodane.ForEach(wybrane.Add);
            Zglos(new List<object>(), dodane);
        }

        private void Usun(object element)
        {
            wybrane.Remove(element);
            Zglos(new List<object> { element }, new List<object>());
        }

        /// <summary>Keeps SelectedItem on the last selected item and raises SelectionChanged.</summary>
        private void Zglos(IList usuniete, IList dodane)
        {
            synchronizacja = true;
            if (!wybrane.Contains(SelectedItem))
                SetCurrentValue(SelectedItemProperty, wybrane.LastOrDefault());
            synchronizacja = false;
            if (usuniete.Count + dodane.Count > 0)
                RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, usuniete, dodane));
        }

        private void PokazZetony()
        {
            if (zetony != null)
                zetony.ItemsSource = wybrane.Select(x => new Zeton(x, FilteringBehavior.Tekst(x, DisplayMemberPath ?? TextSearchPath))).ToList();
        }

        /// <summary>One selected item as shown in the box.</summary>
        internal class Zeton
        {
            public Zeton(object element, string tekst)
            {
                Element = element;
                Tekst = tekst;
            }

            public object Element { get; private set; }
            public string Tekst { get; private set; }
        }
    }
}
