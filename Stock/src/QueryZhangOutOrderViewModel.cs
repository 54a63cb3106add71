/*
 * Backs a paged, filterable list of sales order summary rows: date range, warehouse, order state
 * and keyword drive each query. InitializeAsync sets up the menu, the column settings, the filter
 * defaults and any warehouse restriction, then loads the first page and listens for
 * column-selection messages. The refresh command either appends the next page or resets to page
 * one. 页号 and IsLoadAll carry the paging state between calls. Column names are static, shared by
 * every instance, and persisted in Base_GlobalSet under this type's name. InitializeAsync must run
 * before the commands, because it fills the collections and lib_Now that the queries read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Business;
using Frame;

namespace Stock
{
     /// <summary>
     /// Each command getter builds a new Command object on every read, and each command reads the
     /// current property values only when it executes.
     /// </summary>
     public class QueryZhangOutOrderViewModel : ListViewModelBase
     {
          /// <summary>
          /// 应用到的列名
          /// </summary>
          public static string AllColumnNames { get; set; } = "";

          /// <summary>
          /// 单选框_开始日期
          /// </summary>
          private ObservableCollection<string> _DateUnits;
          private string _DateUnit_Now;

          /// <summary>
          /// 选中的列名
          /// </summary>
          public static string SelectedColumnNames { get; set; } = "";

          /// <summary>
          /// 单选框_开始日期
          /// </summary>
          public ICommand Switch时间单位_Command
          {
               get
               {
                    return new Command((object obj) => {
                         // Uses the unit selected at execution time. Example for 上月 on 15 March:
                         // start is 1 March moved back one month, which gives 1 February. End is
                         // March parsed as "yyyy-MM-01", which is 1 March, minus one day, giving
                         // the last day of February. Any unmatched unit leaves the dates as they
                         // were but still re-queries.
                         switch (DateUnit_Now)
                         {
                              case "今天":
                                   开始日期 = DateTime.Now.Date;
                                   结束日期 = DateTime.Now.Date;
                                   break;
                              case "昨天":
                                   开始日期 = DateTime.Now.AddDays(-1);
                                   结束日期 = DateTime.Now.AddDays(-1);
                                   break;
                              case "最近7天":
                                   开始日期 = DateTime.Now.AddDays(-7);
                                   结束日期 = DateTime.Now.Date;
                                   break;
                              case "本月":
                                   开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                                   结束日期 = DateTime.Now.Date;
                                   break;
                              case "上月":
                                   开始日期 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1);
                                   结束日期 = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1);
                                   break;

                         }

                         // 查询票
                         RefreshPiao_Command.Execute(false);
                    });
               }
          }

          /// <summary>
          /// 下一批单据
          /// </summary>
          public ICommand RefreshPiao_Command
          {
               get
               {
                    // The bool says whether to append: true fetches the page in 页号 into the
                    // existing list, false starts over.
                    return new Command<bool>(async (is追加) => {
                         await RefreshZhangAsync( is追加);
                    });
               }
          }

          /// <summary>
          /// 自定义列
          /// </summary>
          public ICommand RefreshCustomColumn_Command
          {
               get
               {
                    return new Command<object>(async (obj) => {
                         await RefreshCustomColumn(obj);
                    });
               }
          }

          /// <summary>
          /// 查看明细 
          /// </summary>
          public ICommand QueryDetial_Command
          {
               get
               {
                    return new Command<object>(async (obj) => {
                         await QueryDetial(obj);
                    });
               }
          }

          /// <summary>
          /// 汇总/明细查询
          /// </summary>
          public ICommand QueryLayout_Command
          {
               get
               {
                    return new Command<object>((obj) => {
                         // Only broadcasts a message; whatever subscribes to
                         // "OpenOrCloseLayoutZhangOutOrder" does the actual layout toggle.
                         MessagingCenter.Send<QueryZhangOutOrderViewModel>(this, "OpenOrCloseLayoutZhangOutOrder");
                    });
               }
          }

          /// <summary>
          /// 开始日期
          /// </summary>
          public ObservableCollection<string> DateUnits
          {
               get { return _DateUnits; }
               set { _DateUnits = value;
                    OnPropertyChanged("DateUnits");
               }
          }
          public string DateUnit_Now
          {
               get { return _DateUnit_Now; }
               set { _DateUnit_Now = value;
                    OnPropertyChanged("DateUnit_Now");
               }
          }


          /// <summary>
          /// 选择订单状态
          /// </summary>
          private ObservableCollection<string> _PiaoStates;
          public ObservableCollection<string> PiaoStates
          {
               get { return _PiaoStates; }
               set { _PiaoStates = value;
                    OnPropertyChanged("PiaoStates");
               }
          }
          private string _Now_PiaoState;
          public string Now_PiaoState
          {
               get { return _Now_PiaoState; }
               set { _Now_PiaoState = value;
                    OnPropertyChanged("Now_PiaoState");
               }
          }


          /// <summary>
          /// 页号
          /// </summary>
          private int _页号;
          /// <summary>
          /// The page number the next query will request. It starts at 1 and moves forward only
          /// after a page returns rows.
          /// </summary>
          public int 页号
          {
               get { return _页号;}
               set { _页号 = value;
                    OnPropertyChanged("页号");
               }
          }


          /// <summary>
          /// 要显示的所有单据
          /// </summary>
          private ObservableCollection<Query_ZhangOutOrder_HuiZong> _zhangOutQueries;
          public ObservableCollection<Query_ZhangOutOrder_HuiZong> zhangOutQueries
          {
               get { return _zhangOutQueries; }
               set { _zhangOutQueries = value;
                    OnPropertyChanged("zhangOutQueries");
               }
          }
          

          /// <summary>
          /// 开始日期
          /// </summary>
          private DateTime _开始日期;
          public DateTime 开始日期
          {
               get { return _开始日期; }
               set { _开始日期 = value;
                    OnPropertyChanged("开始日期");
               }
          }


          /// <summary>
          /// 结束日期
          /// </summary>
          private DateTime _结束日期;
          public DateTime 结束日期
          {
               get { return _结束日期; }
               set { _结束日期 = value;
                    OnPropertyChanged("结束日期");
               }
          }

          /// <summary>
          /// 关键字
          /// </summary>
          private string _关键字;
          public string 关键字
          {
               get { return _关键字; }
               set { _关键字 = value;
                    OnPropertyChanged("关键字");
               }
          }


          /// <summary>
          /// 加载全部
          /// </summary>
          private bool _IsLoadAll;
          /// <summary>
          /// Set to true when a query returns no rows, and back to false whenever rows arrive.
          /// </summary>
          public bool IsLoadAll
          {
               get { return _IsLoadAll; }
               set { _IsLoadAll = value;
                    OnPropertyChanged("IsLoadAll");
               }
          }


          /// <summary>
          /// 加载仓库
          /// </summary>
          private ObservableCollection<Lib> _libs; // 所有仓库
          public ObservableCollection<Lib> libs
          {
               get { return _libs; }
               set { _libs = value;
                    OnPropertyChanged("libs");
               }
          }

          private Lib _lib_Now; // 当前仓库
          public Lib lib_Now
          {
               get { return _lib_Now; }
               set { _lib_Now = value;
                    OnPropertyChanged("lib_Now");
               }
          }



          /// <summary>
          /// 是否允许选择仓库
          /// </summary>
          private bool _IsEnabled仓库;
          public bool IsEnabled仓库
          {
               get { return _IsEnabled仓库; }
               set { _IsEnabled仓库 = value;
                    OnPropertyChanged("IsEnabled仓库");
               }
          }



          /// <summary>
          /// Order matters here: the column settings are fixed before base initialization, and the
          /// filters are filled before the first query reads them.
          /// </summary>
          public override void InitializeAsync(object navigationData)
          {
               // 菜单
               MenubtnLists.Add(new Menubtn("whitequery.png", true, QueryLayout_Command));
               MenubtnLists.Add(new Menubtn("liebiao.png", true, RefreshCustomColumn_Command));

               AllColumnNames = "单位,品牌,数量,订单总额,拼音码,商家编码,条码,商品备注";

               // On the first open in this session of the global settings, the stored column
               // choice for this type is replaced by a fixed default. Later opens keep the user's
               // own choice.
               if ( !global_Set.Instance.NoFirstOpenZhangOutOrder)
               {
                    Base_GlobalSet._instant.AddOrUpdateValue(GetType().ToString(), "品牌,单位,数量,订单金额" );
               }

               IsEnabled仓库 = true;

               // Falls back to every column when nothing is stored under this type's name.
               SelectedColumnNames = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), AllColumnNames);
               
               // 把页面当前列设为base列
               BaseAllColumnNames = AllColumnNames;
               // Base initialization works on the Base* column properties, so the page values are
               // copied in before it runs and copied back afterwards.
               BaseSelectedColumnNames = SelectedColumnNames;

               base.InitializeAsync(navigationData);

               // 列名设回页面列
               AllColumnNames = BaseAllColumnNames;
               SelectedColumnNames = BaseSelectedColumnNames;

               this.SetListViewRowHeight();

               // Set only after the default is written, so the overwrite above happens only the
               // first time.
               global_Set.Instance.NoFirstOpenZhangOutOrder = true;

               IsShowMenu = true;
               IsShowQuery = true;
               页号 = 1;
               zhangOutQueries = null;
               // The state choices are the enum names. The selected string is parsed back to
               // PiaoOutOrderState each time a query or detail view needs it.
               PiaoStates = new ObservableCollection<string>(ToolHepler.GetListFromEnum( typeof( PiaoOutOrderState)));
               Now_PiaoState = PiaoOutOrderState.全部.ToString();
               开始日期 = DateTime.Now.Date.AddDays(-1);
               结束日期 = DateTime.Now.Date;
               libs = new ObservableCollection<Lib>(); 
               // A synthetic "全部" entry with 仓库ID 0 goes first. Choosing it sends warehouse ID 0
               // to the query.
               libs.Add( new Lib() { 仓库名称 = "全部", 仓库ID = 0});
               libs.AddRange( Biz_缓存资料.libList);
               lib_Now = libs[0];
               DateUnits = new ObservableCollection<string>() { "今天", "昨天", "最近7天", "本月", "上月" };
               DateUnit_Now = DateUnits[0];

               // 没有权限，或者是指定仓库模式
               if ( !Biz_所有业务.sys_操作员.isHaveRight_业务_全仓库查询权() || global_Set.Instance.ChainModeLibID != 0)
               {
                    // Without the all-warehouse right, or when a chain-mode warehouse ID is set,
                    // the picker is locked and the current warehouse is looked up by
                    // ChainModeLibID.
                    IsEnabled仓库 = false;
                    lib_Now = Biz_所有业务.doc_仓库.Query_仓库_By仓库ID( libs, global_Set.Instance.ChainModeLibID);
               }


               // Loads the first page. 页号 is already 1 and the list already null, so append mode
               // behaves like a fresh load here.
               RefreshZhangAsync(true);

               // Every page that opens a SelectedColumn dialog hears this message, so the sender's
               // parent type is checked. RefreshCustomColumn passes GetType(), which lets this
               // page recognise its own dialog.
               MessagingCenter.Subscribe<SelectedColumn, string>( this, "SelectDgvColumn", ( sender, arg) =>
               {
                    // 判断是否是本页面弹出的MessageCenter
                    if ( sender.parentWindowType != GetType())
                    {
                         return;
                    }

                    SelectedColumnNames = arg;

                    // 把页面当前列设为base列
                    BaseAllColumnNames = AllColumnNames;    // 作用是备份选中的列
                    // Keeps the Base* copies in step with the new choice, so base list code sees
                    // the same columns.
                    BaseSelectedColumnNames = SelectedColumnNames;

                    this.SetListViewRowHeight();

                    // 保存当前勾选的心，下次使用时，默认勾选
                    Base_GlobalSet._instant.AddOrUpdateValue( GetType().ToString(), arg );
                    
                    // Scrolls to the top before the reset query, so the view does not stay at an
                    // offset in a list that is about to be replaced.
                    MessagingCenter.Send<QueryZhangOutOrderViewModel>( this, "ScrollTop");

                    // 刷新列表
                    RefreshPiao_Command.Execute(false);
               });
          }


          /// <summary>
          /// 查询回来
          /// </summary>
          private async Task RefreshZhangAsync( bool is追加)
          {
               // A non-append call starts over from page one with no collection.
               if ( !is追加)
               {
                    页号 = 1;
                    zhangOutQueries = null;
               }
               PiaoOutOrderState 票状态 = ToolHepler.GetEnum<PiaoOutOrderState>( Now_PiaoState );

               // Requests a page of 20 rows using the current page number, warehouse ID (0 for
               // all), parsed state and keyword.
               BizResult<IList<Query_ZhangOutOrder_HuiZong>> result = Biz_所有业务.libOut_订单.Query_销售订单汇总( 开始日期, 结束日期, lib_Now.仓库ID, 页号, 20, 票状态, 关键字);

               // On error the message is shown and nothing changes. After a reset, the list stays
               // null and 页号 stays 1.
               if ( !string.IsNullOrEmpty(result.ErrorMessage))
               {
                    Toast(result.ErrorMessage);
                    return;
               }

               // 如果没有集合,则给这个空对象赋值
               if ( zhangOutQueries == null)
               {
                    // Creates the collection only when it is missing, so append calls add to the
                    // same instance the view is bound to.
                    zhangOutQueries = new ObservableCollection<Query_ZhangOutOrder_HuiZong>();
               }

               if ( result.Result_Data != null && result.Result_Data.Count > 0)
               {
                    zhangOutQueries.AddRange(result.Result_Data);
                    // The page number advances only when rows arrive. An empty page leaves 页号
                    // pointing at the same page.
                    页号++;
                    IsLoadAll = false;
               }
               else
               {
                    IsLoadAll = true;
               }

               // The message shows only when the whole list is empty, for example when the first
               // page returns nothing. An empty later page shows no message.
               if( zhangOutQueries.Count == 0 )
               {
                    Toast("没有更多数据");
               }
          }


          /// <summary>
          /// 查看明细
          /// </summary>
          private async Task QueryDetial(object obj)
          {
               // Ignores null and anything that is not exactly a summary row, since the type check
               // is exact rather than assignable.
               if (obj == null)
                    return;

               if( obj.GetType() == typeof(Query_ZhangOutOrder_HuiZong))
               {
                    Query_ZhangOutOrder_HuiZong m = (Query_ZhangOutOrder_HuiZong)obj;

                    PiaoOutOrderState 票状态 = ToolHepler.GetEnum<PiaoOutOrderState>( Now_PiaoState );

                    // The detail view gets the row's product ID plus the page's current filters.
                    // These are read now, so filters changed after loading are the ones passed on.
                    QueryZhangOutOrderDetailViewModel.InitParameter parameter = new QueryZhangOutOrderDetailViewModel.InitParameter();
                    parameter.商品ID = m.商品ID;
                    parameter.开始日期 = 开始日期;
                    parameter.结束日期 = 结束日期;
                    parameter.仓库ID = lib_Now.仓库ID;
                    parameter.票状态 = 票状态;

                    await Service_界面跳转.ShowWindows( typeof(QueryZhangOutOrderDetailViewModel), parameter, false, "订单明细详情");
               }
          }


          /// <summary>
          /// 自定义列
          /// </summary>
          private async Task RefreshCustomColumn(object obj)
          {
               string myColumns = Base_GlobalSet._instant.GetValueOrDefault(GetType().ToString(), QueryZhangOutOrderViewModel.AllColumnNames );

               // The dialog receives all columns, the current selection and this page's type. The
               // result comes back through the SelectDgvColumn message, not through this call.
               SelectedColumn view = new SelectedColumn( AllColumnNames, SelectedColumnNames, GetType() );
               await Service_界面跳转.ShowdgvDialog(TitleView, view);
          }


          public override void OnEvent_请求弹出菜单列表()
          {
               // The action sheet offers one option, which opens the same column dialog as the
               // menu button and passes the current selection as the command argument.
               Service_对话框.ActionSheet(GetType(), "", new Acr.UserDialogs.ActionSheetOption("自定义列", () =>
               {
                    RefreshCustomColumn_Command.Execute(SelectedColumnNames);
               }));
          }


          public override bool OnEvent_关闭页()
          {
               // Removes the subscription made in InitializeAsync, so this instance no longer
               // reacts to column choices after its page closes.
               MessagingCenter.Unsubscribe<SelectedColumn, string>(this, "SelectDgvColumn");

               return base.OnEvent_关闭页();
          }

     }
}
