/*
 * Builds a full-screen barcode scanning page, with a ZXing scanner view, an overlay and a cancel
 * button layered in one grid cell. Each decoded result is moved to the main thread and its text is
 * passed to subscribers of MyOnScanResult. In single-scan mode the first result stops analysis and
 * closes the page before subscribers run; in continuous mode every result is forwarded and the
 * page stays open. The camera scans only while the page is on screen.
 */
using System;
using System.Collections.Generic;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace Frame {
    /// <summary>
    /// 开锁方式-扫码 页面
    /// </summary>
    public class CustomScanPage : ContentPage {
        public ZXingScannerView zxing;
        ZXingDefaultOverlay overlay;
        Button btn_Close;

        /// <summary>
        /// 扫码委托
        /// </summary>
        /// <param name="code"></param>
        public delegate void OnScanResult(string code);

        /// <summary>
        /// Raised with the decoded text of each accepted scan, on the main thread; in single-scan
        /// mode only after CloseWindows completes, and not at all if that call throws.
        /// </summary>
        public event OnScanResult MyOnScanResult;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="IsContinue">是否扫描后继续识别</param>
        public CustomScanPage(bool IsContinue = false) {
            // Only iOS hides the navigation bar; other platforms keep it.
            if (Device.RuntimePlatform == "iOS") {
                NavigationPage.SetHasNavigationBar(this, false);
            }

            // Zero delays let frames be analysed at once and between scans, and PossibleFormats
            // limits decoding to the listed symbologies.
            zxing = new ZXingScannerView {
                Options = new MobileBarcodeScanningOptions {
                    InitialDelayBeforeAnalyzingFrames = 0,
                DelayBetweenAnalyzingFrames=0,
                DelayBetweenContinuousScans=0,
                    UseNativeScanning = true,
                TryHarder = true,
                AssumeGS1 = true,
                AutoRotate = true,
                PureBarcode = true,
                UseCode39ExtendedMode = true,
                    PossibleFormats = new List<ZXing.BarcodeFormat>() { ZXing.BarcodeFormat.CODE_128,
                    ZXing.BarcodeFormat.AZTEC,
                    ZXing.BarcodeFormat.CODABAR,
                    ZXing.BarcodeFormat.CODE_39,
                    ZXing.BarcodeFormat.CODE_93,
                    ZXing.BarcodeFormat.EAN_13,
                    ZXing.BarcodeFormat.EAN_8,
                    ZXing.BarcodeFormat.ITF,
                    ZXing.BarcodeFormat.MSI,
                    ZXing.BarcodeFormat.PDF_417,
                    ZXing.BarcodeFormat.PLESSEY,
                    ZXing.BarcodeFormat.QR_CODE,
                    ZXing.BarcodeFormat.UPC_A,
                    ZXing.BarcodeFormat.UPC_E,
                    ZXing.BarcodeFormat.UPC_EAN_EXTENSION}//条码格式
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
            };

            // Shared by every result callback: Interlocked.Exchange stores 1 and returns the old
            // value, so only the first caller sees 0 and continues; it is never reset, so a
            // single-scan page accepts one result in its lifetime.
            int scanHandled = 0;
            zxing.OnScanResult += (result) => {
                // In single-scan mode only the first result is handled; frames decoded before
                // analysis stops are dropped here.
                if (!IsContinue && System.Threading.Interlocked.Exchange(ref scanHandled, 1) == 1) {
                    return;
                }
                // Results may arrive off the UI thread, so the IsAnalyzing change, the navigation
                // and the subscriber calls all run through the main thread.
                Device.BeginInvokeOnMainThread(async () => {
                if (!IsContinue) {
                    zxing.IsAnalyzing = false;
                }
                try {
                    if (!IsContinue) {
                        await Service_界面跳转.CloseWindows();//如果是只识别一个码则直接跳转
                    }
                    MyOnScanResult?.Invoke(result.Text);//回调扫描后的操作
                }
                catch (Exception ex) {
                    // The async lambda has no caller to catch errors, so a failure while closing
                    // or inside a subscriber is shown as a toast.
                    Service_对话框.Toast("扫码异常:" + ex.Message);
                }
            });
            };

            // The flash button appears only when the device reports a torch; each tap flips
            // IsTorchOn.
            overlay = new ZXingDefaultOverlay {
                AutomationId = "zxingDefaultOverlay",
                TopText = "请将您的手机对准条形码",
                BottomText = "扫描将自动进行",
                ShowFlashButton = zxing.HasTorch,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand

            };
            overlay.FlashButtonClicked += (sender, e) => {
                zxing.IsTorchOn = !zxing.IsTorchOn;
            };

            btn_Close = new Button() {
                Text = "取消",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            btn_Close.Clicked += btn_Close_Clicked;

            var grid = new Grid() {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // All three views share the grid's single cell in the order they are added: camera at
            // the back, overlay above it, and the cancel button on top, held at the bottom by
            // VerticalOptions.End.
            grid.Children.Add(zxing);
            grid.Children.Add(overlay);
            grid.Children.Add(btn_Close);

            Content = grid;
        }

        /// <summary>
        /// The page closes through Service_界面跳转, the same path as the cancel button.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            Service_界面跳转.CloseWindows();
            return true;//执行完自己方法之后不执行默认方法
        }

        private async void btn_Close_Clicked(object sender, EventArgs e) {
            await Service_界面跳转.CloseWindows();
        }

        /// <summary>
        /// Scanning starts when the page appears and stops before base handling when it disappears.
        /// </summary>
        protected override void OnAppearing() {
            base.OnAppearing();
            zxing.IsScanning = true;
        }

        protected override void OnDisappearing() {
            zxing.IsScanning = false;
            base.OnDisappearing();
        }

        #region all
        /// <summary>
        /// These methods forward to this page's Navigation, with animation on by default.
        /// </summary>
        public async Task PushModalAsync(ContentPage page, bool is_执行页面动画 = true) {
            await this.Navigation.PushModalAsync(page, is_执行页面动画);
        }
        public async Task PushAsync(ContentPage page, bool is_执行页面动画 = true) {
            await this.Navigation.PushAsync(page, is_执行页面动画);
        }
        public async Task PopModalAsync(bool is_执行页面动画 = true) {
            await this.Navigation.PopModalAsync(is_执行页面动画);
        }
        public async Task PopAsync(bool is_执行页面动画 = true) {
            await this.Navigation.PopAsync(is_执行页面动画);
        }

        #endregion
    }
}
