/*
 * Dialog that puts one DataRowView into ExpressionEditor and, when its button is clicked, sets
 * DialogResult to true and closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Data;
using Telerik.Windows.Controls;

namespace i_ZamDD_WPF.Views
{
    /// <summary>
    /// Interaction logic for OknoEdycjiWyrazenia.xaml
    /// </summary>
    public partial class OknoEdycjiWyrazenia : RadWindow
    {
        public OknoEdycjiWyrazenia(DataRowView wiersz)
        {
            this.InitializeComponent();
            this.ExpressionEditor.Item = wiersz;
        }
        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
