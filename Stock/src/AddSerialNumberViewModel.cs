/*
 * Collects serial numbers for one line item, either by typing, scanning or batch entry into
 * SerialAddItems, or by ticking rows of a prefilled SerialSelectItems list. InitializeAsync reads
 * an AddXLHParameter, seeds SerialAddItems from a comma-separated string, picks which panel is
 * shown from Type_开票方式, and subscribes to batch-add results. The confirm commands publish the
 * chosen collection under "AddSerialNumber" through MessagingCenter and close the window. 合计 keeps
 * the running count in step with the expected quantity, and OnEvent_关闭页 removes the subscription.
 */
using Frame;
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Stock
{
	public class AddSerialNumberViewModel : ViewModelBase
	{
		/// <summary>
		/// Passed as navigationData to InitializeAsync; SerialNumber carries serials as one
		/// comma-separated string, PiaoOutSerialList the candidates for the selection panel.
		/// </summary>
		public class AddXLHParameter
		{
			public string SerialNumber { get; set; }
			public decimal dec_数量 { get; set; }
			public Type_开票方式 type_开票方式 { get; set; }
			public List<string> PiaoOutSerialList { get; set; }


			public AddXLHParameter()
			{
			}
			public AddXLHParameter(string SerialNumber, decimal dec_数量, Type_开票方式 type_开票方式)
			{
				this.SerialNumber = SerialNumber;
				this.dec_数量 = dec_数量;
				this.type_开票方式 = type_开票方式;
			}
			/// <summary>
			/// With three arguments C# prefers the three-parameter constructor, so this one runs
			/// only when a list is actually passed.
			/// </summary>
			public AddXLHParameter(string SerialNumber, decimal dec_数量, Type_开票方式 type_开票方式,List<string> PiaoOutSerialList = null)
			{
				this.SerialNumber = SerialNumber;
				this.dec_数量 = dec_数量;
				this.type_开票方式 = type_开票方式;
				this.PiaoOutSerialList = PiaoOutSerialList;
			}

		}
		/// <summary>
		/// The two return modes negate the expected quantity, 销售出库 and 采购退货 switch to the selection
		/// panel, and 采购入库 adds the batch-add menu button.
		/// </summary>
		public enum Type_开票方式
		{
			采购入库,
			采购退货,
			销售出库,
			销售退货
		}
		
		/// <summary>
		/// Setters raise change notifications so bound text and checkboxes refresh when rows are
		/// edited in code.
		/// </summary>
		public class SerialListData : BindableObject
		{
			string _SerialNumber;
			public string SerialNumber
			{
				get { return _SerialNumber; }
				set
				{
					_SerialNumber = value;
					OnPropertyChanged("SerialNumber");
				}
			}
			bool _Is选中;
			public bool Is选中
			{
				get { return _Is选中; }
				set
				{
					_Is选中 = value;
					OnPropertyChanged("Is选中");
				}
			}
			public SerialListData()
			{
			}

			public SerialListData(string SerialNumber, bool Is选中 = false)
			{
				this.SerialNumber = SerialNumber;
				this.Is选中 = Is选中;
			}
		}

		System.Collections.ObjectModel.ObservableCollection<SerialListData> _SerialAddItems;
		public System.Collections.ObjectModel.ObservableCollection<SerialListData> SerialAddItems
		{
			get { return _SerialAddItems; }
			set { _SerialAddItems = value; OnPropertyChanged("SerialAddItems"); }
		}
		System.Collections.ObjectModel.ObservableCollection<SerialListData> _SerialSelectItems;

		public System.Collections.ObjectModel.ObservableCollection<SerialListData> SerialSelectItems
		{
			get { return _SerialSelectItems; }
			set { _SerialSelectItems = value; OnPropertyChanged("SerialSelectItems"); }
		}


		decimal _dec入库数量;
		public decimal dec入库数量
		{
			get { return _dec入库数量; }
			set { _dec入库数量 = value; OnPropertyChanged(nameof(dec入库数量)); }
		}
		decimal _dec合计;
		public decimal dec合计
		{
			get { return _dec合计; }
			set { _dec合计 = value; OnPropertyChanged(nameof(dec合计)); }
		}

		string _InputSerialNumber;
		public string InputSerialNumber
		{
			get { return _InputSerialNumber; }
			set { _InputSerialNumber = value; OnPropertyChanged(nameof(InputSerialNumber)); }
		}
		bool _IsShowSelectSerialNumber;
		public bool IsShowSelectSerialNumber
		{
			get { return _IsShowSelectSerialNumber; }
			set { _IsShowSelectSerialNumber = value; OnPropertyChanged(nameof(IsShowSelectSerialNumber)); }
		}
		bool _IsShowAddSerialNumber;
		public bool IsShowAddSerialNumber
		{
			get { return _IsShowAddSerialNumber; }
			set { _IsShowAddSerialNumber = value; OnPropertyChanged(nameof(IsShowAddSerialNumber)); }
		}
		bool _IsShowError;

		public bool IsShowError
		{
			get { return _IsShowError; }
			set { _IsShowError = value; OnPropertyChanged(nameof(IsShowError)); }
		}
		bool _IsShowGouXuan;
		public bool IsShowGouXuan
		{
			get { return _IsShowGouXuan; }
			set { _IsShowGouXuan = value; OnPropertyChanged(nameof(IsShowGouXuan)); }
		}


		CustomScanPage scanPage;
		/// <summary>
		/// Goes through AddSerialNumber, so scanned codes get the same duplicate check as typed
		/// ones.
		/// </summary>
		async void ScanPage_MyOnScanResult(string code)
		{
            Service_对话框.Toast("扫码返回值:" + code); ;
            InputSerialNumber = code;
			Service_音频.Play_StreamVoice(typeof(AddSerialNumberView).GetTypeInfo().Assembly.GetManifestResourceStream("Stock.Resources.scan.mp3"));
			AddSerialNumber();
		}

        // 扫描条码事件
        public System.Windows.Input.ICommand Scan_Command
		{
			get
			{
				return new Xamarin.Forms.Command(async obj =>
				{
					// Returns silently when no IDevice instance is resolved; without camera
					// permission the scan page is never opened.
					IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
                    if (device == null)
                    {
                        return;
                    }
                    if (!device.GrantedCamera())
                    {
                        Service_对话框.Toast("缺少摄像头权限，请打开权限");
                        return;
                    }
                    // A new page is created for each scan, with the handler attached to that
                    // instance.
                    scanPage = new CustomScanPage(true);
					scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
					await Service_界面跳转.ShowWindows(scanPage);
				});
			}
		}
		//添加序列号
		public System.Windows.Input.ICommand AddSerialNumber_Command
		{
			get
			{
				return new Xamarin.Forms.Command(async obj =>
				{
					// Only this command rejects empty input; AddSerialNumber itself does not.
					if (InputSerialNumber == null || InputSerialNumber == "")
					{
						Toast("请输入序列号后进行添加");
						return;
					}
					AddSerialNumber();
				});
			}
		}
		//批量添加
		public System.Windows.Input.ICommand PiLiangAdd_Command
		{
			get
			{
				return new Xamarin.Forms.Command(async obj =>
				{
					// Results come back through the PiLiangAddSerialNumber subscription set up in
					// InitializeAsync.
					Service_界面跳转.ShowDialog(this.TitleView, typeof(PiLiangAddSerialViewModel),null, "批量添加");
					
				});
			}
		}
		//选择完序列号点击确定
		public System.Windows.Input.ICommand ConfirmSelect_Command
		{
			get
			{
				return new Xamarin.Forms.Command(async obj =>
				{
					// Only ticked rows are copied into a new collection, so the selection list
					// itself is not handed to the receiver.
					System.Collections.ObjectModel.ObservableCollection<SerialListData> oc = new System.Collections.ObjectModel.ObservableCollection<SerialListData>();
					foreach (var item in SerialSelectItems)
					{
						if (item.Is选中)
						{
							oc.Add(item);
						}
					}
					MessagingCenter.Send(this, "AddSerialNumber", oc);
					await Service_界面跳转.CloseWindows();
				});
			}
		}
		//清空序列号
		public System.Windows.Input.ICommand ClearSerialNumber_Command
		{
			get
			{
				return new Xamarin.Forms.Command(async obj =>
				{
					SerialAddItems.Clear();
					合计();
				});
			}
		}
		//确定添加
		public System.Windows.Input.ICommand ConfirmAdd_Command
		{
			get
			{
				return new Xamarin.Forms.Command(async obj =>
				{
					// Sends the live SerialAddItems collection rather than a copy.
					MessagingCenter.Send(this, "AddSerialNumber", SerialAddItems);
					await Service_界面跳转.CloseWindows();
				});
			}
		}
		public override void InitializeAsync(object navigationData)
		{
			SerialAddItems = new System.Collections.ObjectModel.ObservableCollection<SerialListData>();
			SerialSelectItems = new System.Collections.ObjectModel.ObservableCollection<SerialListData>();
			AddXLHParameter dict = navigationData as AddXLHParameter;

            string temp序列号 = dict.SerialNumber;

			IsShowAddSerialNumber = true;
			dec入库数量 = dict.dec_数量;

			// Example: dec_数量 of -3 becomes 3, so it can be compared with the row count in 合计.
			if (dict.type_开票方式 == Type_开票方式.采购退货 || dict.type_开票方式 == Type_开票方式.销售退货)
			{
				dec入库数量 *= -1;
			}

			if (dict.type_开票方式 == Type_开票方式.采购入库)
			{
				MenubtnLists.Add(new Menubtn("piliangadd.png", true, PiLiangAdd_Command));
			}
			//批量添加序列号完成
			MessagingCenter.Subscribe<PiLiangAddSerialViewModel, List<string>>
						(this, "PiLiangAddSerialNumber", async (sender, arg) =>
						{
							// Null and empty entries are skipped, but unlike AddSerialNumber there
							// is no duplicate check.
							foreach (var item in arg)
							{
								if (item != null && item != "")
								{
									SerialAddItems.Add(new SerialListData(item));
								}
							}
							合计();
						});
			// Parsed only when a comma is present, so a single serial without a comma is not
			// added. Example: ",A,,B" loses its leading comma, splits into A, empty and B, and
			// yields two rows.
			if (temp序列号 != null && temp序列号 != "" && temp序列号.Contains(","))
			{
				if (temp序列号[0].ToString() == ",")
				{
					temp序列号 = temp序列号.Substring(1, temp序列号.Length - 1);
				}
				List<string> ss =new List<string>(temp序列号.Split(','));
				for (int i = 0; i< ss.Count; i++)
				{
					if (ss[i] != "")
					{
						SerialAddItems.Add(new SerialListData(ss[i]));
					}
				}
			}
			// Each candidate becomes a row, pre-ticked when an exact, case-sensitive string match
			// already exists in SerialAddItems.
			if ((dict.type_开票方式 == Type_开票方式.销售出库 || dict.type_开票方式 == Type_开票方式.采购退货))
			{
				IsShowSelectSerialNumber = true;
				IsShowAddSerialNumber = false;
				IsShowGouXuan = true;
				if (dict.PiaoOutSerialList != null && dict.PiaoOutSerialList.Count > 0)
				{
					foreach (string item in dict.PiaoOutSerialList)
					{
						SerialListData a = new SerialListData(item);
						foreach (var item2 in SerialAddItems)
						{
							if ((item2.SerialNumber).Equals(item))
							{
								a.Is选中 = true;
							}
						}
						SerialSelectItems.Add(a);
					}
                }
            }
			// Recomputes the count after seeding so the error flag reflects the initial rows.
			合计();
		}
		public override bool OnEvent_关闭页()
		{
			// Stops batch results from reaching this view model after the page closes.
			MessagingCenter.Unsubscribe<PiLiangAddSerialViewModel, List<string>>(this, "PiLiangAddSerialNumber");
			return base.OnEvent_关闭页();
		}
		public void AddSerialNumber()
		{
			// On a duplicate it returns before the input is cleared, so the text stays for
			// correction.
			foreach (var item in SerialAddItems)
			{
				if (item.SerialNumber == InputSerialNumber)
				{
					Toast("序列号不能重复");
					return;
				}
			}
			SerialAddItems.Add(new SerialListData(InputSerialNumber));
			InputSerialNumber = "";
			合计();
		}
		public void 合计()
		{
			// Counts SerialAddItems even in selection mode. Example: expected 3 with two rows sets
			// IsShowError to true; three rows clears it.
			dec合计 = SerialAddItems.Count;
			IsShowError = dec合计 == dec入库数量 ? false : true; ;
		}
	}
}
