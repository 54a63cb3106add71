/*
 * Code-behind that forwards a chosen supplier to SelectedSupplier_Command, then clears the
 * selection. The null selection that this clearing raises is ignored.
 */
using Xamarin.Forms;

namespace Stock
{
    public partial class SelectSupplierView : ContentView
    {
        public SelectSupplierView()
        {
            InitializeComponent();
        }

        void listview_Supplier_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((SelectSupplierViewModel)BindingContext).SelectedSupplier_Command.Execute(e.SelectedItem);
            listview_Supplier.SelectedItem = null;
        }
    }
}
