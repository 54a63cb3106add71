/*
 * Builds a page from its compiled XAML, then sizes its layout to the screen height.
 */
using Frame;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangePassView : BaseContentPage
	{
		public ChangePassView ()
		{
			InitializeComponent();
            // Must follow InitializeComponent, which assigns thislayout; the layout leaves 60
            // units of height unused.
            thislayout.HeightRequest = App.ScreenHeight - 60;

        }
    }
}
