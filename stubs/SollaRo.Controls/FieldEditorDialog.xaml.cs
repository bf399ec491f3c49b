// Stand-in for the field editor dialog of SollaRo.Controls (the maker's shared WPF controls library).
using System.Windows;

namespace SollaRo.Controls.FieldEditor
{
    public partial class FieldEditorDialog : Window
    {
        public FieldEditorDialog()
        {
            InitializeComponent();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
