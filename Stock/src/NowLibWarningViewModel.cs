/*
 * Shows a paged list of stock warning rows and lets the user query, view totals and choose which
 * columns are shown. Initialization sets up the menu and column settings, then loads the first
 * page behind a loading dialog. The column choice is saved per view-model type, and a message from
 * the column dialog re-applies and reloads it. Column names live in static properties, so every
 * instance shares them.
 */
namespace Stock
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Runtime.CompilerServices;
	using System.Threading.Tasks;
	using System.Windows.Input;
	using Acr.UserDialogs;
	using Business;
	using Frame;
	using Xamarin.Forms;


	/// <summary>
	/// Paging state sits in 页号, the next page to fetch. Appending loads add rows to NowLibWarnings,
	/// while a reset starts again from page 1.
	/// </summary>
	public class NowLibWarningViewModel : ListViewModelBase
	{

		#region showMethod

		public override void InitializeAsync(object navigationData)
		{
			MenubtnLists.Add(new Menubtn("liebiao.png", true, Menu_Command));

			//先初始化 本界面设置数据
			AllColumnNames = "规格,单位,库存数量,预警下限,分类,品牌,商品备注,条码,拼音码";

			// The saved choice is keyed by the runtime type name; when none is stored, all columns
			// are shown.
			SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);

			// The column values are handed to the base through the Base properties and read back
			// after the base call, so whatever the base leaves there wins.
			BaseAllColumnNames = AllColumnNames;
			BaseSelectedColumnNames = SelectedColumnNames;
			base.InitializeAsync(navigationData);
			//后赋值回来
			AllColumnNames = BaseAllColumnNames;
			SelectedColumnNames = BaseSelectedColumnNames;

			SetListViewRowHeight();
			// Setting the field directly avoids a property-changed notification before the first
			// load.
			_页号 = 1;


			IsShowMenu = true;


			IProgressDialog progress = UserDialogs.Instance.Loading("加载中···", null, null, true, null);
			// Loading is queued on the UI thread behind a progress dialog; disposing the dialog
			// when the refresh returns closes it.
			Device.BeginInvokeOnMainThread(delegate
			{
				// Disposing the dialog after the synchronous refresh closes it even if the query
				// reports an error.
				using (progress)
					RefreshWarnings_Command.Execute(false);
			});



			MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (SelectedColumn sender, string arg) =>
			 {
				 // The column dialog is opened with this type as its parent, so selections made
				 // for other pages are ignored.
				 if (sender.parentWindowType != GetType())
				 {
					 return;
				 }
				 SelectedColumnNames = arg;
				 BaseAllColumnNames = AllColumnNames;
				 BaseSelectedColumnNames = SelectedColumnNames;
				 SetListViewRowHeight();
				 Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), arg);
				 MessagingCenter.Send(this, "ScrollTop");
				 RefreshWarnings_Command.Execute(false);
			 });

		}




		public override bool OnEvent_关闭页()
		{
			// Removing the subscription stops a closed page from reacting to later column
			// selections.
			MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");
			return base.OnEvent_关闭页();
		}
		#endregion


		#region  Command Menu
		public ICommand RefreshWarnings_Command
		{
			get
			{
				// Passing false clears the list and starts at page 1; passing true appends the
				// next page.
				return new Command<bool>((bool is追加数据) =>
				{

					if (is追加数据 == false)
					{
						页号 = 1;
						NowLibWarnings = new ObservableCollection<Business.NowLibYuJing>();
					}
					// Once the first page has loaded, 页号 is 2. With a page length of 20 and only
					// 15 rows on the first page, nothing more exists, so an append is skipped.
					if (页号 == 2 && NowLibWarnings != null && NowLibWarnings.Count < global_Set.Instance.页长)
					{
						return;
					}
					var result = Biz_所有业务.nowLib_查询.库存预警_查询(查询条件, 页号, global_Set.Instance.页长);
					if (!string.IsNullOrEmpty(result.ErrorMessage))
					{
						Toast(result.ErrorMessage);
						return;
					}

					if (result.Result_Data != null && result.Result_Data.Count != 0)
					{
						ToolHepler.AddRange(NowLibWarnings, result.Result_Data);
						// The page counter moves on only when rows came back, so an empty page is
						// asked for again on the next append.
						页号 += 1;
					}


				});
			}
		}

		/// <summary>
		///  打开 合计信息
		/// </summary>
		public ICommand OpenDialog_HeJi_Command
		{
			get
			{
				return new Command<Object>((Object info) =>
				{
					var result = Biz_所有业务.nowLib_查询.库存预警_查询_合计(查询条件);
					if (!string.IsNullOrEmpty(result.ErrorMessage))
					{
						Toast(result.ErrorMessage);
						return;
					}
					// With "0.##", 12.50 shows as "12.5" and 3.000 shows as "3".
					string  s1 = "总条数:" + result.Result_Data.总条数.ToString("0.##");
					string s2 = "库存数量:" + result.Result_Data.库存数量.ToString("0.##");
				
					ActionSheet(TitleView, "合计信息",
					   new ActionSheetOption(s1),
					   new ActionSheetOption(s2));
				});
			}
		}

		/// <summary>
		///  设置列表 设置单元格
		/// </summary>
		public ICommand OpenDialog_SetDgv_Command
		{
			get
			{
				return new Command<Object>(async (Object info) =>
				{
					// The stored selection is reloaded first, so the dialog opens on the saved
					// columns rather than the in-memory ones.
					SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);

					await Service_界面跳转.ShowdgvDialog(base.TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));

				});
			}
		}
		public ICommand Menu_Command
		{
			get
			{
				return new Command<Object>(async (Object info) =>
				{
					Service_对话框.ActionSheet(this.GetType(), "",
					new ActionSheetOption("查询库存", () =>
					{
						MessagingCenter.Send(this, "NowLibWarningSearch");
					}),
					  new ActionSheetOption("合计信息", () =>
					  {
						  OpenDialog_HeJi_Command.Execute(null);
					  }),
					   new ActionSheetOption("自定义列", () =>
					   {
						   OpenDialog_SetDgv_Command.Execute(SelectedColumnNames);
					   })
						  );

				});
			}
		}

		#endregion
		/// <summary>
		/// These are static, so all instances share one column setting.
		/// </summary>
		public static string AllColumnNames { get; set; } = "";
		public static string SelectedColumnNames { get; set; } = "";


		#region 属性
		private int _页号;
		public int 页号
		{
			get { return _页号; }
			set
			{
				this._页号 = value;
				this.OnPropertyChanged("页号");
			}
		}

		private string _查询条件;
		public string 查询条件
		{
			get { return _查询条件; }
			set
			{
				this._查询条件 = value;
				this.OnPropertyChanged("查询条件");
			}
		}

		private ObservableCollection<NowLibYuJing> _NowLibWarnings;
		public ObservableCollection<NowLibYuJing> NowLibWarnings
		{
			get { return _NowLibWarnings; }
			set
			{
				this._NowLibWarnings = value;
				this.OnPropertyChanged("NowLibWarnings");
			}
		}
		#endregion
	}
}
