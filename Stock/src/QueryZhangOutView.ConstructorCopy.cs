/*
 * Builds the page from its compiled XAML, then binds it to a view model that holds this page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QueryZhangOutView : Frame.BaseContentPage {
		public QueryZhangOutView() {
			InitializeComponent();
			// Set after InitializeComponent so the bindings the XAML declares already exist to
			// receive this context.
			this.BindingContext = new Stock.QueryZhangOutViewModel(this);
		}
	}
}
