/*
 * Code-behind for a page whose list drops each selection at once and whose scan button runs the
 * bound view model's scan command.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class XuLieHaoQueryView : Frame.BaseContentPage
    {

        public XuLieHaoQueryView ()
		{
			InitializeComponent ();
		}

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting to null lets the same row be tapped again.
            listview.SelectedItem = null;
        }

        /// <summary>
        /// BindingContext must be an XuLieHaoQueryViewModel, or the cast throws.
        /// </summary>
        private void Scan_Clicked(object sender, EventArgs e)
        {
            ((XuLieHaoQueryViewModel)this.BindingContext).Scan_Command.Execute(null);
        }
    }

}
