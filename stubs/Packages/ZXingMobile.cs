// Stand-in for ZXing.Net.Mobile(.Forms) (not served here): there is no camera; a frame handed to
// ZXingScannerView.Analyze (an image's BGRA pixels) is decoded by ZXing.Net, as the camera's frames would be.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public int InitialDelayBeforeAnalyzingFrames { get; set; }
        public int DelayBetweenAnalyzingFrames { get; set; }
        public int DelayBetweenContinuousScans { get; set; }
        public bool UseNativeScanning { get; set; }
        public bool? TryHarder { get; set; }
        public bool? AssumeGS1 { get; set; }
        public bool? AutoRotate { get; set; }
        public bool? PureBarcode { get; set; }
        public bool? UseCode39ExtendedMode { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);
        public event ScanResultDelegate OnScanResult;

        public ZXing.Mobile.MobileBarcodeScanningOptions Options { get; set; }
        public bool IsAnalyzing { get; set; } = true;
        public bool IsScanning { get; set; }
        public bool HasTorch => false;
        public bool IsTorchOn { get; set; }

        /// <summary>One camera frame (BGRA32 pixels); a barcode found in it is reported as the camera would.</summary>
        public Result Analyze(byte[] bgra, int width, int height)
        {
            if (!IsAnalyzing) return null;
            var reader = new BarcodeReaderGeneric();
            if (Options != null)
            {
                reader.Options.TryHarder = Options.TryHarder ?? false;
                reader.Options.PossibleFormats = Options.PossibleFormats;
            }
            var result = reader.Decode(new RGBLuminanceSource(bgra, width, height, RGBLuminanceSource.BitmapFormat.BGRA32));
            if (result != null) OnScanResult?.Invoke(result);
            return result;
        }
    }

    public class ZXingDefaultOverlay : Grid
    {
        public string TopText { get; set; }
        public string BottomText { get; set; }
        public bool ShowFlashButton { get; set; }
        public event EventHandler FlashButtonClicked { add { } remove { } }
    }
}
