/*
 * Runs a QR-code camera scan off the calling thread and hands the decoded text back on the UI
 * thread. ScanBarcodeAsync queues ScanNow on the thread pool and returns at once. ScanNow sets up
 * the ZXing scanner with the activity's Application, waits for the scan, and posts the result
 * through the activity's RunOnUiThread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using BririDex.Shared.Core.Barcode;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.Barcode;
using BririDex.Shared.Droid.Permissions;
using ZXing;
using ZXing.Mobile;

namespace QuameFen.Shared.Droid.Barcode
{
  public class CameraBarcodeScanner
  {
    #region Constructors

    public CameraBarcodeScanner()
    {
    }
    #endregion
    #region Methods (Public)

    /// <summary>
    /// Returns true as soon as the work is queued, so it reports neither the scan outcome nor
    /// ScanNow's result; the callback is the only outcome signal.
    /// </summary>
    public bool ScanBarcodeAsync(Activity oActivity, Action<string> oCallback)
    {
      // The async lambda runs as a fire-and-forget handler, so the try/catch inside it is the only
      // place where scan exceptions are caught; they are logged and no callback is made.
      ThreadPool.QueueUserWorkItem(async _ =>
      {
        try
        {
          await ScanNow(oActivity, oCallback);
        }
        catch (Exception oException)
        {
          Logger.Trace("[CameraBarcodeScanner:ScanBarcodeAsync] Exception=" + oException);
        }
      });

      return true;
    }

    /// <summary>
    /// Returns false without scanning when oActivity is null; otherwise returns true once the
    /// callback has been posted.
    /// </summary>
    protected async Task<bool> ScanNow(Activity oActivity, Action<string> oCallback)
    {
      bool bSuccess = false;

      Logger.Trace("[CameraBarcodeScanner:ScanNow]");

      if (oActivity != null)
      {
        // Initialize the scanner
        MobileBarcodeScanner.Initialize(oActivity.Application);

        // Create an instance of the barcode scanner
        var oScanner = new MobileBarcodeScanner();

        // Setup our options
        var oOptions = new MobileBarcodeScanningOptions();
        oOptions.PossibleFormats.Add(BarcodeFormat.QR_CODE);

        // Scanner comes back with results
        var oScanResult = await oScanner.Scan(oOptions);

        string sBarcode = null;

        // A null scan result leaves sBarcode null, so the callback is still invoked, with null as
        // its argument.
        if (oScanResult != null)
        {
          sBarcode = oScanResult.Text;
        }

        Logger.Trace("[CameraBarcodeScanner:ScanNow] sBarcode=" + sBarcode.ForceString());

        // Do things with the results

        if (oCallback != null)
        {
          // The callback runs on the UI thread, so it may touch views; it is posted rather than
          // awaited, so ScanNow can return before it runs.
          oActivity.RunOnUiThread(() =>
                                  {
                                    Logger.Trace("[CameraBarcodeScanner:ScanNow] Invoke");

                                    oCallback.Invoke(sBarcode);
                                  });
        }

        bSuccess = true;
      }

      Logger.Trace("[CameraBarcodeScanner:ScanNow] bSuccess=" + bSuccess);

      return bSuccess;
    }
    #endregion
  }
}
