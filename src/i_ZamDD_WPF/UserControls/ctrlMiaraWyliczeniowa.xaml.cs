/*
 * Holds a calculated-measure formula in a text box and lets the user edit it in a dialog. ToJson
 * and FromJson pass the raw formula text in and out. UstawExpression builds a one-row table of
 * column names, which the editor button hands to the expression window. Text the user accepts
 * there is written back to the box.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using i_ZamDD_WPF.Views;
using i_ZamDD_WPF.Wspolne;



namespace i_ZamDD_WPF.UserControls
{
    /// <summary>
    /// Interaction logic for ctrlMiaraWyliczeniowa.xaml
    /// </summary>
    public partial class ctrlMiaraWyliczeniowa : UserControl
    {
        /// <summary>
        /// One-row table whose string columns are the grid's column names; it stays null until
        /// UstawExpression runs.
        /// </summary>
        DataTable tabelaKolumn = null;

        public ctrlMiaraWyliczeniowa()
        {
            InitializeComponent();
           
            
        }

        /// <summary>
        /// Returns a fixed subquery whatever the formula holds.
        /// </summary>
        public string ToSQL()
        {
            return "(Select 1)";
        }

        /// <summary>
        /// The stored form is the plain formula text, which FromJson writes straight back.
        /// </summary>
        public string ToJson()
        {
            return radTbFormula.Text;
        }

        public void FromJson(string x)
        {
            this.radTbFormula.Text = x;
        }

        private void btnEdytor_Click(object sender, RoutedEventArgs e)
        {

            
            // UstawExpression must have run first so tabelaKolumn holds that row.
            OknoEdycjiWyrazenia ok = new OknoEdycjiWyrazenia(tabelaKolumn.DefaultView[0]);

            ok.MinHeight = 450;
            ok.MinWidth = 450;

            ok.ExpressionEditor.ExpressionText = radTbFormula.Text;

            ok.Owner = this;

            // Only an explicit true from the dialog copies the edited expression back; cancelling
            // or closing keeps the old text.
            var wynik = ok.ShowDialog();
            if (wynik == true)
            {
                radTbFormula.Text = ok.ExpressionEditor.ExpressionText;
            }


        }

        internal void UstawExpression(__i_ZamDD_Zapytanie wybranyWiersz, ObservableCollection<__i_ZamDD_Zapytanie> radGVKolumny, RadGridView radGV)
        {
            DataTable NowaTabela = new DataTable();

            // Each _Nazwa value becomes a string column, so a repeated name makes Columns.Add
            // throw.
            foreach (var x in radGVKolumny.Select(x => x._Nazwa))
            {
               NowaTabela.Columns.Add(x, typeof(string));

            }
            
            // The single empty row gives the editor a row view to read column names from.
            DataRow dr = NowaTabela.NewRow();

            NowaTabela.Rows.Add(dr);
            // The whole table is replaced, so each call drops the columns from the previous one.
            tabelaKolumn = NowaTabela;      
           
        }

        internal void UstawTextBox(__i_ZamDD_Zapytanie wybranyWiersz)
        {
            try
            {
                // If wybranyWiersz is null, the exception is swallowed and the text stays
                // unchanged.
                radTbFormula.Text = wybranyWiersz._Kryteria;
            }
            catch { }
        }

        private void RadPathButton_Click(object sender, RoutedEventArgs e)
        {
            // The help text tells users to write column names in square brackets, for example
            // [MojaKolumna].
            MessageBox.Show("W wyrażeniu nazwy kolumn podawaj w nawiasach \"[]\" np. [MojaKolumna]\nJeżeli potrzebujesz pomocy w napisaniu formuły wyliczeniowej skontaktuj się z nami pod adresem:\n\nkontakt@producent.example", "Edytor pomoc");
        }
    }
}
