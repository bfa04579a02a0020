// Stand-in for Telerik UI for WPF (RadGridView and its columns), written from this project's
// callers only, not from the vendor's code.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Grid on <see cref="DataGrid"/>. Columns are GridView columns, found by UniqueName too;
    /// generated columns are GridViewDataColumn (GridViewCheckBoxColumn for bool). No row can be
    /// added or deleted through the grid itself.
    /// </summary>
    public class RadGridView : DataGrid
    {
        private readonly GridViewColumnCollection kolumny;

        public RadGridView()
        {
            kolumny = new GridViewColumnCollection(base.Columns);
            CanUserAddRows = false;
            CanUserDeleteRows = false;
        }

        public new GridViewColumnCollection Columns
        {
            get { return kolumny; }
        }

        /// <summary>The stand-in has no group panel; the grid is the same either way.</summary>
        public bool ShowGroupPanel { get; set; }

        /// <summary>A cell is about to enter edit mode.</summary>
        public new event EventHandler<GridViewBeginningEditRoutedEventArgs> BeginningEdit;

        /// <summary>A cell edit was committed to the row's item.</summary>
        public event EventHandler<GridViewCellEditEndedEventArgs> CellEditEnded;

        /// <summary>Focus leaving the grid commits a pending edit, so a button outside it sees the value.</summary>
        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (!(bool)e.NewValue)
                CommitEdit(DataGridEditingUnit.Row, true);
        }

        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            GridViewBoundColumnBase kolumna = e.PropertyType == typeof(bool) || e.PropertyType == typeof(bool?) ? (GridViewBoundColumnBase)new GridViewCheckBoxColumn() : new GridViewDataColumn();
            kolumna.Header = e.PropertyName;
            kolumna.DataMemberBinding = new Binding(e.PropertyName);
            kolumna.IsReadOnly = e.Column.IsReadOnly;
            e.Column = kolumna;
            base.OnAutoGeneratingColumn(e);
        }

        protected override void OnBeginningEdit(DataGridBeginningEditEventArgs e)
        {
            // A check box ticked with one click writes straight to the item: no edit mode.
            GridViewCheckBoxColumn pole = e.Column as GridViewCheckBoxColumn;
            if (pole != null && pole.EditTriggers == GridViewEditTriggers.CurrentCellClick)
                e.Cancel = true;
            base.OnBeginningEdit(e);
            if (!e.Cancel)
                BeginningEdit?.Invoke(this, new GridViewBeginningEditRoutedEventArgs());
        }

        internal void ZakonczonoEdycje(object staraWartosc)
        {
            CellEditEnded?.Invoke(this, new GridViewCellEditEndedEventArgs(staraWartosc));
        }
    }

    /// <summary>The grid's columns; the string indexer finds one by UniqueName (and throws if none).</summary>
    public class GridViewColumnCollection : Collection<DataGridColumn>
    {
        internal GridViewColumnCollection(IList<DataGridColumn> kolumny) : base(kolumny)
        {
        }

        public GridViewColumn this[string uniqueName]
        {
            get { return this.OfType<GridViewColumn>().First(k => k.UniqueName == uniqueName); }
        }
    }

    /// <summary>
    /// Column on <see cref="DataGridColumn"/>; on its own it shows CellTemplate for the row's item.
    /// A CellStyle aimed at GridViewCell is applied to the grid's cells, whose
    /// HorizontalContentAlignment places the content.
    /// </summary>
    public class GridViewColumn : DataGridColumn
    {
        private string uniqueName;

        public virtual string UniqueName
        {
            get { return uniqueName; }
            set { uniqueName = value; }
        }

        public string Name { get; set; }

        public object DataContext { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public bool IsVisible
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public new Style CellStyle
        {
            get { return base.CellStyle; }
            set
            {
                if (value != null && value.TargetType != null && !value.TargetType.IsAssignableFrom(typeof(DataGridCell)))
                {
                    Style styl = new Style(typeof(DataGridCell));
                    foreach (Setter ustawienie in value.Setters.OfType<Setter>())
                        styl.Setters.Add(new Setter(ustawienie.Property, ustawienie.Value));
                    value = styl;
                }
                base.CellStyle = value;
            }
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            ContentPresenter tresc = new ContentPresenter { ContentTemplate = CellTemplate };
            tresc.SetBinding(ContentPresenter.ContentProperty, new Binding());
            return Wyrownaj(tresc, cell);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return GenerateElement(cell, dataItem);
        }

        internal static FrameworkElement Wyrownaj(FrameworkElement element, DataGridCell cell)
        {
            element.SetBinding(FrameworkElement.HorizontalAlignmentProperty, new Binding("HorizontalContentAlignment") { Source = cell });
            element.VerticalAlignment = VerticalAlignment.Center;
            return element;
        }
    }

    /// <summary>
    /// Column bound to a member of the row's item: DataMemberBinding, or else the member named
    /// UniqueName; UniqueName defaults to the bound member. Edits reach the item when the cell
    /// edit is committed, and the grid then raises CellEditEnded with the value before the edit.
    /// </summary>
    public abstract class GridViewBoundColumnBase : GridViewColumn
    {
        private Binding dataMemberBinding;
        protected object StaraWartosc;

        public Binding DataMemberBinding
        {
            get { return dataMemberBinding; }
            set
            {
                dataMemberBinding = value;
                SortMemberPath = Sciezka;
            }
        }

        public override string UniqueName
        {
            get { return base.UniqueName ?? dataMemberBinding?.Path?.Path; }
            set
            {
                base.UniqueName = value;
                SortMemberPath = Sciezka;
            }
        }

        public string DataFormatString { get; set; }

        private string Sciezka
        {
            get { return dataMemberBinding?.Path?.Path ?? base.UniqueName; }
        }

        protected void Powiaz(FrameworkElement element, DependencyProperty wlasciwosc, BindingMode tryb, UpdateSourceTrigger kiedy, string format)
        {
            if (Sciezka == null)
                return;
            element.SetBinding(wlasciwosc, new Binding
            {
                Path = dataMemberBinding?.Path ?? new PropertyPath(Sciezka),
                Converter = dataMemberBinding?.Converter,
                ConverterParameter = dataMemberBinding?.ConverterParameter,
                Mode = tryb,
                UpdateSourceTrigger = kiedy,
                StringFormat = format,
                // The row's own binding group would hold the value back until the row is committed.
                BindingGroupName = "RadGridView"
            });
        }

        protected override bool CommitCellEdit(FrameworkElement editingElement)
        {
            foreach (BindingExpression wyrazenie in new[] { TextBox.TextProperty, ToggleButton.IsCheckedProperty }.Select(w => editingElement.GetBindingExpression(w)).Where(w => w != null))
                wyrazenie.UpdateSource();
            bool poprawne = base.CommitCellEdit(editingElement);
            if (poprawne)
                (DataGridOwner as RadGridView)?.ZakonczonoEdycje(StaraWartosc);
            return poprawne;
        }
    }

    /// <summary>Text column: shows the value formatted by DataFormatString, edits it in a text box.</summary>
    public class GridViewDataColumn : GridViewBoundColumnBase
    {
        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            TextBlock tekst = new TextBlock { Margin = new Thickness(2, 0, 2, 0) };
            Powiaz(tekst, TextBlock.TextProperty, BindingMode.OneWay, UpdateSourceTrigger.Default, DataFormatString);
            return Wyrownaj(tekst, cell);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            TextBox pole = new TextBox { BorderThickness = new Thickness(0), Padding = new Thickness(0) };
            Powiaz(pole, TextBox.TextProperty, BindingMode.TwoWay, UpdateSourceTrigger.Explicit, null);
            return pole;
        }

        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            TextBox pole = (TextBox)editingElement;
            StaraWartosc = pole.Text;
            pole.Focus();
            pole.SelectAll();
            return StaraWartosc;
        }
    }

    public enum GridViewEditTriggers
    {
        Default,
        CurrentCellClick
    }

    /// <summary>
    /// Check box column. With EditTriggers CurrentCellClick one click on the box ticks it and
    /// writes to the item at once (unless the column is read-only); otherwise it is edited like
    /// any cell.
    /// </summary>
    public class GridViewCheckBoxColumn : GridViewBoundColumnBase
    {
        public GridViewEditTriggers EditTriggers { get; set; }

        public bool AutoSelectOnEdit { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            bool odRazu = EditTriggers == GridViewEditTriggers.CurrentCellClick;
            CheckBox pole = new CheckBox { Focusable = false, IsHitTestVisible = odRazu };
            pole.PreviewMouseLeftButtonDown += (s, e) => e.Handled = cell.IsReadOnly;
            Powiaz(pole, ToggleButton.IsCheckedProperty, odRazu ? BindingMode.TwoWay : BindingMode.OneWay, UpdateSourceTrigger.PropertyChanged, null);
            return Wyrownaj(pole, cell);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            CheckBox pole = new CheckBox();
            Powiaz(pole, ToggleButton.IsCheckedProperty, BindingMode.TwoWay, UpdateSourceTrigger.Explicit, null);
            return Wyrownaj(pole, cell);
        }

        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            CheckBox pole = (CheckBox)editingElement;
            StaraWartosc = pole.IsChecked;
            // The click that opened the edit also ticks the box.
            if (editingEventArgs is MouseButtonEventArgs)
                pole.IsChecked = pole.IsChecked != true;
            pole.Focus();
            return StaraWartosc;
        }
    }

    public class GridViewBeginningEditRoutedEventArgs : RoutedEventArgs
    {
    }

    public class GridViewCellEditEndedEventArgs : RoutedEventArgs
    {
        internal GridViewCellEditEndedEventArgs(object oldData)
        {
            OldData = oldData;
        }

        /// <summary>The cell's value before the edit.</summary>
        public object OldData { get; private set; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>A cell of the grid; the type that cell styles are aimed at.</summary>
    public class GridViewCell : DataGridCell
    {
    }

    /// <summary>A row of the grid as OknoProfilu.Walidacja names it; the grid makes plain DataGridRow rows.</summary>
    public class GridViewRowItem : DataGridRow
    {
        /// <summary>The row's cells in display order.</summary>
        public IList<DataGridCell> Cells
        {
            get { return Komorki(this).OrderBy(k => k.Column.DisplayIndex).ToList(); }
        }

        private static IEnumerable<DataGridCell> Komorki(DependencyObject element)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                DependencyObject dziecko = VisualTreeHelper.GetChild(element, i);
                if (dziecko is DataGridCell)
                    yield return (DataGridCell)dziecko;
                else
                    foreach (DataGridCell komorka in Komorki(dziecko))
                        yield return komorka;
            }
        }
    }
}
