/*
 * Builds the page's visual tree from its XAML markup at runtime, then copies each named element
 * from that markup into a field of this partial class so the rest of the class can use them
 * directly. The lookups depend on the load having run first, because the names only enter the
 * page's name scope while the markup is parsed.
 */
namespace Stock
{
	using System.CodeDom.Compiler;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;
	
	
	[XamlFilePathAttribute("D销售面板\\OrderSelectGoodsView.xaml")]
	[XamlCompilationAttribute(XamlCompilationOptions.Compile)]
	public partial class OrderSelectGoodsView : global::Frame.BaseContentPage
	{
		
		private void __InitComponentRuntime() {
			// Fills this existing instance from the markup tied to the OrderSelectGoodsView type
			// instead of creating a new page.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(OrderSelectGoodsView));
			// The name is looked up as OrderSelectGoodsView, so the element called thislayout is
			// the page itself.
			thislayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Stock.OrderSelectGoodsView>(this, "thislayout");
			backlayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.RelativeLayout>(this, "backlayout");
			serchView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Frame.SearchView>(this, "serchView");
			goodstypeScroll = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView>(this, "goodstypeScroll");
			GoodsTypeLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "GoodsTypeLayout");
			lv_Goods = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Frame.CustomListView>(this, "lv_Goods");
			goodslayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "goodslayout");
			txt_尚无 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "txt_尚无");
			// Each string must match a name given in the markup exactly.
			goodslist = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Frame.CustomListView>(this, "goodslist");
			transLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "transLayout");
			btn_购物车 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Button>(this, "btn_购物车");
			animations = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView>(this, "animations");
			TopTitleBtnView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Frame.TopTitleButtonView>(this, "TopTitleBtnView");
		}
	}
}
