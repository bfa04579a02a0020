/*
 * Hosts a ctrlParametryZD control built from the connection string and any settings passed in,
 * inside the Stack panel. When the button is clicked, the control's JsonDataClassToSend is copied
 * onto this window's own JsonDataClassToSend, DialogResult is set to true, and the window closes.
 */
using i_ZamDD_WPF.Wspolne;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace i_ZamDD_WPF.Views
{
    /// <summary>
    /// Logika interakcji dla klasy ParametryZD.xaml
    /// </summary>
    public partial class ParametryZD : RadWindow
    {
        public MyJsonDataClass JsonDataClassToSend { get; set; }
        public MyJsonDataClass JsonDataClassLoad { get; internal set; }

        public ParametryZD(string sConStr, MyJsonDataClass myJsonDataClass)
        {
            InitializeComponent();
            try
            {
                if (myJsonDataClass != null)
                {
                    // A null argument leaves JsonDataClassLoad null, so the control below is built
                    // with null settings.
                    JsonDataClassLoad = myJsonDataClass;
                }
                UserControls.ctrlParametryZD ctrlParametryZD = new UserControls.ctrlParametryZD(sConStr, JsonDataClassLoad);
                if (JsonDataClassLoad != null)
                {
                    // Controls are filled from the settings only when settings were supplied;
                    // otherwise the control keeps its initial state.
                    ctrlParametryZD.UstawKontrolki();
                }

                Stack.Children.Add(ctrlParametryZD);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void RadWindow_PreviewClosed(object sender, WindowPreviewClosedEventArgs e)
        {
        }

        private void RadButton_Click(object sender, RoutedEventArgs e)
        {
            // This relies on the control added in the constructor being the first child of Stack;
            // any other first child makes the cast null.
            JsonDataClassToSend = (Stack.Children[0] as UserControls.ctrlParametryZD).JsonDataClassToSend;
            DialogResult = true;
            this.Close();
        }
    }
}
