/*
 * Code-behind for the small warehouse-picking dialog. A list tap is passed to the bound view
 * model's select command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    /// <summary>
    /// 选择盘点仓库小窗口
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePanDianLibView : ContentView
    {
        public ChoosePanDianLibView()
        {
            InitializeComponent();
        }

        void listview_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            ((ChoosePanDianLibViewModel)BindingContext).SelectLib_Command.Execute(e.SelectedItem);
            // Clearing the selection lets the same warehouse be tapped again. The null selection
            // event this raises is ignored above.
            listview.SelectedItem = null;
        }
    }
}
