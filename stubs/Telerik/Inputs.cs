// Stand-in for Telerik UI for WPF (buttons, combo box, date picker, numeric box, expression
// editor), written from this project's callers only, not from the vendor's code.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    public class RadPathButton : Button
    {
    }

    /// <summary>On/off switch: a toggle button shown as a check box.</summary>
    public class RadToggleSwitchButton : CheckBox
    {
    }

    public class GroupBox : System.Windows.Controls.GroupBox
    {
    }

    public class RadComboBox : ComboBox
    {
        /// <summary>The selected item as a list: empty, or the one item.</summary>
        public IList SelectedItems
        {
            get { return SelectedItem == null ? new object[0] : new[] { SelectedItem }; }
        }
    }

    /// <summary>Date picker; SelectedValue is the selected date, SelectionChanged follows it.</summary>
    public class RadDatePicker : DatePicker
    {
        public DateTime? SelectedValue
        {
            get { return SelectedDate; }
            set { SelectedDate = value; }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            SelectionChanged?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Number box on <see cref="TextBox"/>. Text typed is taken on Enter or when focus leaves,
    /// rounded to NumberDecimalDigits and kept within Minimum..Maximum; text that is not a number
    /// restores the last value, an empty box gives null.
    /// </summary>
    public class RadNumericUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double?), typeof(RadNumericUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadNumericUpDown)d).Pokaz(), Ogranicz));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(RadNumericUpDown),
            new PropertyMetadata(double.MinValue, (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(RadNumericUpDown),
            new PropertyMetadata(double.MaxValue, (d, e) => d.CoerceValue(ValueProperty)));
        public static readonly DependencyProperty NumberDecimalDigitsProperty = DependencyProperty.Register(nameof(NumberDecimalDigits), typeof(int), typeof(RadNumericUpDown),
            new PropertyMetadata(2, (d, e) => d.CoerceValue(ValueProperty)));

        public RadNumericUpDown()
        {
            HorizontalContentAlignment = HorizontalAlignment.Right;
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int NumberDecimalDigits
        {
            get { return (int)GetValue(NumberDecimalDigitsProperty); }
            set { SetValue(NumberDecimalDigitsProperty, value); }
        }

        private static object Ogranicz(DependencyObject d, object value)
        {
            RadNumericUpDown pole = (RadNumericUpDown)d;
            if (value == null)
                return null;
            double liczba = Math.Round((double)value, Math.Max(0, Math.Min(15, pole.NumberDecimalDigits)));
            return Math.Max(pole.Minimum, Math.Min(pole.Maximum, liczba));
        }

        private void Pokaz()
        {
            Text = Value.HasValue ? Value.Value.ToString("N" + Math.Max(0, NumberDecimalDigits), CultureInfo.CurrentCulture) : "";
        }

        private void Przyjmij()
        {
            string tekst = Text.Replace(" ", "").Replace("\u00A0", "");
            double liczba;
            if (tekst.Length == 0)
                SetCurrentValue(ValueProperty, null);
            else if (double.TryParse(tekst, NumberStyles.Number, CultureInfo.CurrentCulture, out liczba))
                SetCurrentValue(ValueProperty, liczba);
            Pokaz();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            Przyjmij();
            base.OnLostKeyboardFocus(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                Przyjmij();
            base.OnPreviewKeyDown(e);
        }
    }

    /// <summary>
    /// Editor of a formula on <see cref="TextBox"/>: ExpressionText is the formula. The context menu
    /// lists the fields of Item (e.g. the columns of a DataRowView); choosing one inserts it as
    /// [Name] at the caret.
    /// </summary>
    public class RadExpressionEditor : TextBox
    {
        private object item;

        public RadExpressionEditor()
        {
            AcceptsReturn = true;
            TextWrapping = TextWrapping.Wrap;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        public string ExpressionText
        {
            get { return Text; }
            set { Text = value; }
        }

        public object Item
        {
            get { return item; }
            set
            {
                item = value;
                ContextMenu menu = new ContextMenu();
                foreach (RoutedUICommand polecenie in new[] { ApplicationCommands.Cut, ApplicationCommands.Copy, ApplicationCommands.Paste })
                    menu.Items.Add(new MenuItem { Command = polecenie });
                if (item != null)
                {
                    menu.Items.Add(new Separator());
                    foreach (PropertyDescriptor pole in TypeDescriptor.GetProperties(item))
                    {
                        MenuItem pozycja = new MenuItem { Header = pole.Name };
                        string wstaw = "[" + pole.Name + "]";
                        pozycja.Click += (s, e) =>
                        {
                            SelectedText = wstaw;
                            CaretIndex = SelectionStart + SelectionLength;
                            Focus();
                        };
                        menu.Items.Add(pozycja);
                    }
                }
                ContextMenu = menu;
            }
        }
    }
}
