/*
 * Backs a paged goods list screen whose filters are a status text, a brand, a category and a
 * keyword. RefreshGoods_Command turns these filters into one page query through
 * Biz_所有业务.doc_商品.Query_商品资料, appends the rows and advances 页号. InitializeAsync registers message
 * subscriptions, sets up column settings, fills the status and brand lists, and then posts the
 * first load to the main thread under a loading dialog. Replies from the category picker, the edit
 * screen and the column selector, and scan results, update the filters or columns and trigger
 * reloads. Column choices are persisted under this type's name and drive the list row height.
 */
using Acr.UserDialogs;
using Business;
using Frame;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Stock
{
    public class GoodsManagerViewModel : ListViewModelBase
    {
        /// <summary>
        /// Replaced on every scan, with ScanPage_MyOnScanResult attached to the new instance.
        /// </summary>
        private CustomScanPage scanPage;

        /// <summary>
        /// Static, so the value is shared by all instances; it holds comma-separated column names.
        /// </summary>
        public static string AllColumnNames { get; set; } = "";
        /// <summary>
        /// Static subset of AllColumnNames, loaded from Base_GlobalSet under this type's name and
        /// falling back to all columns.
        /// </summary>
        public static string SelectedColumnNames { get; set; } = "";

        #region 界面属性

        private System.Collections.ObjectModel.ObservableCollection<GoodsQuery> _goodsQueries;
        public System.Collections.ObjectModel.ObservableCollection<GoodsQuery> GoodsQueries
        {
            set
            {
                _goodsQueries = value;
                OnPropertyChanged("GoodsQueries");
            }
            get { return _goodsQueries; }
        }

        /// <summary>
        /// Set true when a query returns no rows and false when rows are appended; errors leave it
        /// unchanged.
        /// </summary>
        private bool _IsLoadAll;
        public bool IsLoadAll
        {
            set
            {
                this._IsLoadAll = value;
                this.OnPropertyChanged("IsLoadAll");
            }
            get
            {
                return _IsLoadAll;
            }
        }


        private ObservableCollection<string> _商品状态List;
        public ObservableCollection<string> 商品状态List
        {
            set
            {
                this._商品状态List = value;
                this.OnPropertyChanged("商品状态List");
            }
            get
            {
                return _商品状态List;
            }
        }

        /// <summary>
        /// RefreshGoods_Command matches this text against the status names; text that matches none
        /// leaves 商品状态 as it was.
        /// </summary>
        private string _商品状态List_Now;
        public string 商品状态List_Now
        {
            set
            {
                this._商品状态List_Now = value;
                this.OnPropertyChanged("商品状态List_Now");
            }
            get
            {
                return _商品状态List_Now;
            }
        }

        private ObservableCollection<SmallItems> _品牌List;
        public ObservableCollection<SmallItems> 品牌List
        {
            set
            {
                this._品牌List = value;
                this.OnPropertyChanged("品牌List");
            }
            get
            {
                return _品牌List;
            }
        }

        private SmallItems _品牌List_Now;
        public SmallItems 品牌List_Now
        {
            set
            {
                this._品牌List_Now = value;
                this.OnPropertyChanged("品牌List_Now");
            }
            get
            {
                return _品牌List_Now;
            }
        }

        private GoodsType _商品分类_Now;
        public GoodsType 商品分类_Now
        {
            set
            {
                this._商品分类_Now = value;
                this.OnPropertyChanged("商品分类_Now");
            }
            get
            {
                return _商品分类_Now;
            }
        }

        private string _关键字;
        public string 关键字
        {
            set
            {
                this._关键字 = value;
                this.OnPropertyChanged("关键字");
            }
            get
            {
                return _关键字;
            }

        }

        /// <summary>
        /// Next page to request: it is reset to 1 on a fresh load and incremented after each
        /// non-empty page.
        /// </summary>
        private int _页号;
        public int 页号
        {
            get { return _页号; }
            set { _页号 = value;
                this.OnPropertyChanged("页号");
            }
        }

        private GoodsState _商品状态;

        public GoodsState 商品状态
        {
            get { return _商品状态; }
            set
            {
                _商品状态 = value;
                OnPropertyChanged("商品状态");
            }
        }

        #endregion

        #region 界面命令

        /// <summary>
        /// The item is passed on unchanged; PictureViewModel only shows an image for a GoodsQuery
        /// or GoodsChoose.
        /// </summary>
        public ICommand QueryPicture_Command => new Command<object>(async (obj) =>
        {
            if (obj == null)
            {
                Toast("该商品暂时没有图片!");
                return;
            }
            Service_界面跳转.ShowDialog(this.TitleView, typeof(PictureViewModel), obj);
        });

        //获取目录数据
        public ICommand RefreshGoods_Command => new Command<bool>(async (bool is追加数据) =>
          {
              // False means a fresh load, which resets to page 1 with an empty list; true appends
              // to whatever list and page already exist.
              if (!is追加数据)
              {
                  页号 = 1;
                  GoodsQueries = new ObservableCollection<GoodsQuery>();
              }

              // The page number sent to the query is the one in effect before this load increments
              // it.
              int 页号_当时 = this.页号;
              switch (商品状态List_Now)
              {
                  case "全部商品":
                      商品状态 = GoodsState.全部商品;
                      break;
                  case "停用商品":
                      商品状态 = GoodsState.停用商品;
                      break;
                  case "特价商品":
                      商品状态 = GoodsState.特价商品;
                      break;
                  case "非特价商品":
                      商品状态 = GoodsState.非特价商品;
                      break;
                  case "非停用商品":
                      商品状态 = GoodsState.非停用商品;
                      break;
                  default:
                      break;
              }
              // Empty placeholders keep the later reads of 名称 and 分类编号 from failing on null
              // selections.
              if (品牌List_Now == null)
              {

                  品牌List_Now = new SmallItems();
              }
              if (商品分类_Now == null)
              {
                  商品分类_Now = new GoodsType();
              }
              // At page 2, a first page shorter than 页长 means no more rows exist, so no query is
              // made. For example, with 页长 20 and 12 rows loaded, 12 < 20 stops here. Later pages
              // get no such check and rely on an empty result.
              if (页号 == 2)
              {
                  {
                      if (GoodsQueries != null)
                      {
                          if (GoodsQueries.Count < global_Set.Instance.页长)
                          {
                              return;
                          }
                      }
                  }
              }

              BizResult<System.Collections.Generic.IList<GoodsQuery>> resultInfo =
                Biz_所有业务.doc_商品
            .Query_商品资料(
                关键字,
                (GoodsState)商品状态, 页号_当时, global_Set.Instance.页长,
                品牌List_Now.名称, 商品分类_Now.分类编号);

              // On error the page number and list stay as they were, so a retry asks for the same
              // page.
              if (!string.IsNullOrEmpty(resultInfo.ErrorMessage))
              {
                  Toast(resultInfo.ErrorMessage);
                  return;
              }
              if (GoodsQueries == null)
              {
                  GoodsQueries = new ObservableCollection<GoodsQuery>();
              }
              // A non-empty page is appended and advances 页号; an empty or null result marks the
              // list as fully loaded.
              if (resultInfo.Result_Data != null && resultInfo.Result_Data.Count > 0)
              {
                  GoodsQueries.AddRange(resultInfo.Result_Data);
                  页号++;
                  IsLoadAll = false;
              }
              else
              {
                  IsLoadAll = (true);
              }
          });

        /// <summary>
        /// Loads the full record by 商品ID before opening the editor, because the list row is only a
        /// query result.
        /// </summary>
        public ICommand EditGoods_Command => new Command<object>(async obj =>
        {
            if (obj == null) return;
            GoodsQuery temp = obj as GoodsQuery;
            {
                var goodsInfo = Biz_所有业务.doc_商品.Query_商品资料(temp.商品ID);
                if (!string.IsNullOrEmpty(goodsInfo.ErrorMessage))
                {
                    Toast(goodsInfo.ErrorMessage);
                    return;
                }
                if (goodsInfo != null && goodsInfo.Result_Data != null)
                {
                    await Service_界面跳转.ShowWindows(typeof(EditGoodsViewModel), goodsInfo.Result_Data, false, "商品编辑");
                }

            }
        });

        /// <summary>
        /// Only broadcasts "search" with this view model as sender; what happens next depends on
        /// the subscribers.
        /// </summary>
        public ICommand SearchGoods_Command => new Command<object>(async (obj) =>
        {
            Xamarin.Forms.MessagingCenter.Send<GoodsManagerViewModel>(this, "search");
        });
        /// <summary>
        /// Opens the same editor as EditGoods_Command but with no goods data.
        /// </summary>
        public ICommand AddGoods_Command => new Command<object>(async (obj) =>
        {
            await Service_界面跳转.ShowWindows(typeof(EditGoodsViewModel), null, false, "商品编辑");
        });
        /// <summary>
        /// The "SelectGoodsClassInManage" key matches the subscription in do_注册消息, which receives
        /// the chosen category.
        /// </summary>
        public ICommand SelectGoodsClass_Command => new Command<object>(async obj =>
        {
            Service_界面跳转.ShowDialog(this.TitleView, typeof(SelectGoodsClassViewModel), "SelectGoodsClassInManage", "选择商品分类");
        });

        public ICommand ScanGoods_Command => new Command<object>(async obj =>
        {
            // When no IDevice implementation is found, the permission check is skipped and
            // scanning proceeds.
            IDevice device = ToolHepler.Get_接口对应的实例<IDevice>();
            if (device != null)
            {
                if (!device.GrantedCamera())
                {
                    Service_对话框.Toast("缺少摄像头权限，请打开权限");
                    return;
                }
            }

            scanPage = new CustomScanPage(false);
            scanPage.MyOnScanResult += ScanPage_MyOnScanResult;
            await Service_界面跳转.ShowWindows(scanPage);
        });

        public ICommand OpenDialog_SetDgv_Command => new Command<object>(async (info) =>
        {
            // The saved selection is re-read before the dialog opens; passing this.GetType() lets
            // the "SelectDgvColumn" reply be matched to this screen.
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            await Service_界面跳转.ShowdgvDialog(this.TitleView, new SelectedColumn(AllColumnNames, SelectedColumnNames, this.GetType()));
        });

        //因考虑到缓冲区的商品会跳转至界面需要更新图片,所以重新更改图片显示
        public ICommand QueryImage_Command => new Command<object>(async (info) =>
        {
            // Every row with the same 商品ID gets the cached thumbnail path, built from this row's
            // 图片ID and 图片长度; a null or empty result leaves the rows untouched.
            GoodsQuery model = (GoodsQuery)info;
            var resultInfo = Biz_所有业务.doc_商品.Query_商品图片(model.商品ID, true);
            if (!string.IsNullOrEmpty(resultInfo.ErrorMessage))
            {
                Toast(resultInfo.ErrorMessage);
                return;
            }
            if (resultInfo.Result_Data == null || resultInfo.Result_Data.Equals(""))
                return;
            for (int i = 0; i < GoodsQueries.Count; i++)
            {
                if (((GoodsQuery)info).商品ID == GoodsQueries[i].商品ID)
                {
                    GoodsQueries[i].图片 = Xamarin.Forms.ImageSource.FromFile(Business.Biz_缓存资料.Get_商品图片保存路径(model.商品ID, model.图片ID, model.图片长度, isThumbnail: true));
                }
            }
        });


        #endregion

        #region   界面初始化
        /// <summary>
        /// Adds two menu buttons, one for adding goods and one for the column settings dialog.
        /// </summary>
        public GoodsManagerViewModel()
        {

            MenubtnLists.Add(new Menubtn("jiahao.png", true, AddGoods_Command));
            MenubtnLists.Add(new Menubtn("liebiao.png", true, OpenDialog_SetDgv_Command));


        }

        public override void InitializeAsync(object obj)
        {
            do_注册消息();

            AllColumnNames = "分类,单位,售价,商品折扣,特价,商家编码,积分金额,是否特价商品,是否计算库存,预警下限,库存数量,最低限价,普通限价,默认进价,品牌,拼音码,条码,是否已停用,是否启用序列号,备注,分类编号";

            if (!global_Set.Instance.NoFirstOpenGoods)
            {
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), "单位,品牌,售价,库存数量");
            }
            SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(this.GetType().ToString(), AllColumnNames);
            // The Base* properties are what SetListViewRowHeight reads, so they must be set before
            // it runs.
            BaseAllColumnNames = AllColumnNames;
            BaseSelectedColumnNames = SelectedColumnNames;
            AllColumnNames = BaseAllColumnNames;
            SelectedColumnNames = BaseSelectedColumnNames;
            SetListViewRowHeight();
            global_Set.Instance.NoFirstOpenGoods = true;

            this.IsShowCreate = true;

            商品状态List = new ObservableCollection<string>()
            {
                GoodsState.全部商品.ToString(),
                GoodsState.停用商品.ToString(),
                GoodsState.非停用商品.ToString(),
                GoodsState.特价商品.ToString(),
                GoodsState.非特价商品.ToString()
            };
            // Index 2 in the list above is 非停用商品, which is the default filter.
            商品状态List_Now = 商品状态List[2];

            品牌List = new ObservableCollection<SmallItems>();
            品牌List.Add(new SmallItems("所有品牌", ""));
            BizResult<IList<SmallItems>> resultInfo = Biz_所有业务.doc_小资料.Query_小资料(SmallItemsType.品牌, "");

            // A brand-load error returns from the method, so the list is not created and the first
            // load never runs.
            if (!string.IsNullOrEmpty(resultInfo.ErrorMessage))
            {
                Toast(resultInfo.ErrorMessage);
                return;
            }

            if (resultInfo.Result_Data != null && resultInfo.Result_Data.Count > 0)
                品牌List.AddRange(resultInfo.Result_Data);
            品牌List_Now = 品牌List[0];

            this.IsShowMenu = true;
            GoodsQueries = new ObservableCollection<GoodsQuery>();
            // Sets the field directly, so no 页号 change notification is raised.
            _页号 = 1;
            if (obj != null)
            {
                // A non-string argument gives a null keyword.
                关键字 = obj as string;
            }

            // The using block disposes the loading dialog once Execute returns on the main thread.
            var progress = UserDialogs.Instance.Loading("加载中···");
            // The first load is posted to the UI thread while the loading
            // dialog shows; the using block disposes the dialog once Execute returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                using (progress)
                {
                    // Passes true to append, because the list and page were already reset above.
                    RefreshGoods_Command.Execute(true);
                }
            });


        }


        /// <summary>
        /// Called from InitializeAsync, so each initialization subscribes again with this instance
        /// as the subscriber.
        /// </summary>
        public void do_注册消息()
        {
            // Copies the picked tree node into a GoodsType, which only takes effect on the next
            // refresh.
            MessagingCenter.Subscribe<Stock.SelectGoodsClassViewModel, GoodsTypeQuery>(this, "SelectGoodsClassInManage", async (sender, arg) =>
            {
                //传入的是底层的树形结构GoodsTypeQuery
                商品分类_Now = new GoodsType()
                {
                    上级ID = arg.上级ID,
                    分类ID = arg.分类ID,
                    分类编号 = arg.分类编号,
                    名称 = arg.名称,
                    序号 = arg.序号,
                };
            });
            // A "RefreshGoods" message from the edit screen reloads from page 1.
            MessagingCenter.Subscribe<EditGoodsViewModel>(this, "RefreshGoods", async (sender) =>
            {
                RefreshGoods_Command.Execute(false);
                return;
            });
            MessagingCenter.Subscribe<SelectedColumn, string>(this, "SelectDgvColumn", (sender, arg) =>
            {

                // Column dialogs opened by other view model types send the same message, so those
                // replies are ignored here.
                if (sender.parentWindowType != this.GetType())
                {
                    return;
                }
                // The selection is applied, the row height recomputed, the choice persisted, the
                // list scrolled to the top and then reloaded from page 1.
                SelectedColumnNames = arg;
                BaseAllColumnNames = AllColumnNames;
                BaseSelectedColumnNames = SelectedColumnNames;
                SetListViewRowHeight();
                Base_GlobalSet._instant.AddOrUpdateValue(this.GetType().ToString(), arg);
                MessagingCenter.Send(this, "ScrollTop");
                RefreshGoods_Command.Execute(false);
            });
        }

        #endregion

        #region   界面事件

        /// <summary>
        /// Routes the framework's create action to the add-goods editor.
        /// </summary>
        public override void OnEvent_执行新增命令()
        {
            base.OnEvent_执行新增命令();
            AddGoods_Command.Execute(null);
        }

        /// <summary>
        /// The action sheet offers a single option, "自定义列", which opens the column dialog.
        /// </summary>
        public override void OnEvent_请求弹出菜单列表()
        {
            List<ActionSheetOption> list = new List<ActionSheetOption>();
            list.Add(new ActionSheetOption("自定义列", () => { OpenDialog_SetDgv_Command.Execute(SelectedColumnNames); }));
            Service_对话框.ActionSheet(this.GetType(), "", list.ToArray());
        }


        #endregion

        #region 方法

        /// <summary>
        /// Row height is 28 per non-blank column plus 40, with a minimum of 152. Dividing by 1f and
        /// rounding up leaves the count unchanged. For example, 4 columns give 152, 2 columns give
        /// 96 and are raised to 152, and 6 columns give 208.
        /// </summary>
        public override void SetListViewRowHeight()
        {
            List<string> selectColumn = new List<string>();
            string[] selectColumns = BaseSelectedColumnNames.Split(',');
            foreach (var item in selectColumns)
            {
                if (!item.Trim().Equals(""))
                {
                    selectColumn.Add(item);
                }
            }
            rowHeight = Math.Ceiling(selectColumn.Count / 1f) * 28 + 40;
            if (rowHeight < 152)
            {
                rowHeight = 152;
            }
        }

        /// <summary>
        /// A scan result replaces the keyword and reloads from page 1 with the current filters.
        /// </summary>
        private async void ScanPage_MyOnScanResult(string code)
        {
            关键字 = code;
            RefreshGoods_Command.Execute(false);
        }
        #endregion
    }
}
