/*
 * Runs a ZXing.Mobile camera scan on Android and returns the decoded barcode text, or null.
 * AndroidApplication must be set before scanning; without it Scan returns null without opening the
 * scanner. ScanQRCode narrows the formats to QR codes, chooses the camera preference and then
 * delegates to Scan.
 */
using System;
using System.Threading.Tasks;

using Android.App;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Exceptions;
using BririDex.Shared.Core.Integration.Imaging;
using BririDex.Shared.Core.Utilities;
using ZXing.Mobile;

namespace BririDex.Shared.Core.Integration.Imaging
{
    public class ZXingManager 
    {
        public Application AndroidApplication
        {
            get;
            set;
        }

        public ZXingManager()
        {
            Logger.Trace("[ZXingManager:ZXingManager]");
        }

        public async Task<string> ScanQRCode(bool bFrontCamera = false)
        {
            Logger.Trace("[ZXingManager:ScanQRCode]");

            MobileBarcodeScanningOptions oScanOptions = new MobileBarcodeScanningOptions();
            oScanOptions.PossibleFormats.Add(ZXing.BarcodeFormat.QR_CODE);
            oScanOptions.UseFrontCameraIfAvailable = bFrontCamera;

            return await Scan(oScanOptions);
        }

        public async Task<string> Scan(MobileBarcodeScanningOptions oScanOptions = null)
        {
            string sResult = null;
            Logger.Trace("[ZXingManager:Scan]");

            if (AndroidApplication != null)
            {
                // The scanner library is initialized with the application on every call, before a
                // fresh scanner instance is created for this scan only.
                MobileBarcodeScanner.Initialize(AndroidApplication);

                MobileBarcodeScanner oScanner = new MobileBarcodeScanner();

                Logger.Trace("[ZXingManager:Scan] Initiating scan...");

                ZXing.Result oScanResult = null;

                // With no options the scanner's own defaults apply, so formats are not limited to
                // QR codes.
                if (oScanOptions != null)
                {
                    oScanResult = await oScanner.Scan(oScanOptions);
                }
                else
                {
                    oScanResult = await oScanner.Scan();
                }
                Logger.Trace("[ZXingManager:Scan] ...scan complete");

                // A scan that yields no result returns null, the same value as a missing
                // AndroidApplication, so callers cannot tell the two cases apart.
                if (oScanResult != null)
                {
                    sResult = oScanResult.Text;
                }
            }
            else
            {
                Logger.Trace("[ZXingManager:Scan] Failed validation");
            }

            Logger.Trace(string.Format("[ZXingManager:Scan] sResult={0}", StringUtilities.ForceString(sResult)));

            return sResult;
        }
    }
}
