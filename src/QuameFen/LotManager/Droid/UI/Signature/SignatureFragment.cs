/*
 * Captures a handwritten signature and writes it to the upload folder as an image. The fragment
 * inflates its layout and adds a SignatureView that fills the SignatureLinearLayout container.
 * During population it reads the company and session IDs from configuration and the job ID from
 * the selected discharge vehicle. When the edit menu item is chosen, those three IDs and the
 * current time go to SignatureView.save, which renders the view into a bitmap and compresses it to
 * a file named through CloudFileName. The activity finishes only when the save succeeds.
 * SignatureView gathers touch input into one Path and repaints only the area each event touches.
 */
using System;
using System.Threading.Tasks;

using Android.OS;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using Android.Util;

using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Graphics;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.LotManager.Discharge;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.Core.FileSystem;

using TinyIoC;
using System.IO;

namespace QuameFen.LotManager.Droid.UI.Signature
{
  public class SignatureFragment : BaseFragment
  {
    /// <summary>
    /// Created in UfInitializeForm and used by the menu handler to save, so it is null until the
    /// form has been initialized.
    /// </summary>
    protected SignatureView Signature { get; set; }

    /// <summary>
    /// Kept as text because these values are only passed on to CloudFileName; each one stays null
    /// if its model cannot be resolved.
    /// </summary>
    protected string CompanyID { get; set; }
    protected string SessionID { get; set; }
    protected string JobID { get; set; }

    // -------------------------------------------------------------------------
    #region Override BaseFragment Methods

    public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
    {
      Logger.Trace("[SignatureFragment:UfPrepareForm]");
      return oInflater.Inflate(Resource.Layout.SignatureFragment, oContainer, false);
    }

    public override void UfInitializeForm(View view, Bundle savedInstanceState)
    {
      Logger.Trace("[SignatureFragment:UfInitializeForm]");

      // Built in code with no attribute set rather than inflated from a layout, so the stroke and
      // background settings come only from its constructor.
      Signature = new SignatureView(Activity, null);

      // Add the signature view to the display
      LinearLayout oSignatureView = View.FindViewById<LinearLayout>(Resource.Id.SignatureLinearLayout);
      // If the container is missing, the view is created but never laid out, so its width and
      // height stay zero; Bitmap.CreateBitmap then throws inside save, which reports failure.
      if (oSignatureView != null)
        oSignatureView.AddView(Signature, new LinearLayout.LayoutParams(-1, -1));
    }
  
    public override async Task UfPopulateForm()
    {
      Logger.Trace("[SignatureFragment:UfPopulateForm]");

      // Get the session info
      ConfigurationDataModel oConfigDB;
      if (TinyIoCContainer.Current.TryResolve<ConfigurationDataModel>(out oConfigDB))
      {
        // The typed values are converted to text for the file name; for example, a company ID of
        // 12 becomes "12".
        CompanyID = (await oConfigDB.Get<int>("CompanyID")).ToString();
        SessionID = (await oConfigDB.Get<long>("SessionID")).ToString();
      }

      // Get the job summary
      DischargeModel oDB;
      if (TinyIoCContainer.Current.TryResolve<DischargeModel>(out oDB))
        JobID = (await oDB.GetSelectedVehicle())?.JobID.ToString();
    }

    protected override bool HasActionBarMenu()
    {
      return true;
    }

    protected override int GetActionBarMenu()
    {
      return Resource.Menu.Signature;
    }

    protected override bool HandleActionBarMenu(IMenuItem oItem)
    {
      bool bHandled = false;

      Logger.Trace("[SignatureFragment:HandleActionBarMenu]");

      // The activity closes only when the save succeeds; otherwise the user is told the signature
      // was not saved and the screen stays open.
      if (oItem.ItemId == Resource.Id.MenuItem_Signature_Edit)
      {
        // The view itself is passed to save as the thing to draw, and the file is stamped with the
        // moment of saving, not the moment the strokes were made.
        Logger.Trace("[SignatureFragment:HandleActionBarMenu] Edit");

        // Save
        if (Signature.save(Signature, CloudFileName.CloudFileNameTypeEnum.SignatureJpeg, DateTime.Now, CompanyID, SessionID, JobID))
        {
          // Close
          Activity.Finish();
        }
        else
        {
          Toast.MakeText(Activity, "The signature could not be saved.", ToastLength.Long).Show();
        }
      }

      return bHandled;
    }

    #endregion

    // -------------------------------------------------------------------------
    #region SignatureView

    public class SignatureView : View
    {
      private Android.Content.Context mContext;

      private const float STROKE_WIDTH = 5f;
      /// <summary>
      /// With a stroke width of 5, the drawn line extends 2.5 units on each side of the path
      /// points.
      /// </summary>
      private const float HALF_STROKE_WIDTH = STROKE_WIDTH / 2;

      // ----------------------
      private Paint paint = new Paint();
      private Android.Graphics.Path path = new Android.Graphics.Path();

      // ----------------------
      /// <summary>
      /// Optimizes painting by invalidating the smallest possible area.
      /// </summary>
      private float lastTouchX;
      private float lastTouchY;
      /// <summary>
      /// Holds the bounds of the points in the current Move or Up event plus the previous touch
      /// point; it is rebuilt for each event, not grown across events.
      /// </summary>
      private RectF dirtyRect = new RectF();

      // ----------------------
      private bool m_bIsClear;

      // -------------------------------------------------------------------------
      #region Constructors / Destructor

      public SignatureView(Android.Content.Context context, IAttributeSet attrs) : base(context, attrs)
      {
        Logger.Trace("[SignatureView:SignatureView]");

        mContext = context;

        paint.AntiAlias = true;
        paint.Color = Android.Graphics.Color.Black;
        paint.SetStyle(Paint.Style.Stroke);
        paint.StrokeJoin = Paint.Join.Round;
        paint.StrokeWidth = STROKE_WIDTH;
        // Saving draws the whole view, so the file shows black ink on this white background.
        SetBackgroundColor(Android.Graphics.Color.White);

        // Starts with an empty path and the clear flag set.
        clear();

        Logger.Trace("[SignatureView:SignatureView] Complete");
      }
      #endregion 

      // -------------------------------------------------------------------------
      #region File Operations

      protected string getOutputFilename(CloudFileName.CloudFileNameTypeEnum eFileType, string sCompanyId, string sSessionId, string sJobId, DateTime dDate)
      {
        // Stays null when CloudFileName rejects the parts; File.Create in save then throws on the
        // null path, and save catches that and returns false.
        string sName = null;

        // Build the filename
        string sFolderName = TinyIoCContainer.Current.Resolve<ILocalFileSystem>().UploadFolderName;
        CloudFileName oFilename = new CloudFileName(eFileType, sCompanyId, sSessionId, "", sJobId, dDate, "", "", "", "");
        // The folder name and file name are joined with no separator in between, so the folder
        // name must end with its own separator for the file to land inside it.
        if ((oFilename != null) && oFilename.isValid())
          sName = sFolderName + oFilename.FileName;

        Logger.Trace("[SignatureView:getOutputFilename] sName=" + sName.ForceString());
        return sName;
      }

      /// <summary>
      /// Renders oView, which need not be this view, into a bitmap of its current on-screen size
      /// and writes it to the named file. Returns false for a null view or on any exception, and
      /// only logs the cause.
      /// </summary>
      public bool save(View oView, CloudFileName.CloudFileNameTypeEnum eFileType, DateTime dSignature, string sCompanyId, string sSessionId, string sJobId)
      {
        bool bSuccess = false;

        Logger.Trace("[SignatureView:save]");

        if (oView != null)
        {
          Logger.Trace("[SignatureView:save] oView Width=" + oView.Width.ToString() + ", Height=" + oView.Height.ToString());
          
          Bitmap oBitmap = null;
          Canvas oCanvas = null;
          FileStream oStream = null;

          try
          {
            // Rgb565 has no alpha channel, so every area without ink comes out as the white
            // background. A view that has not been laid out has zero size, and this call then
            // throws.
            oBitmap = Bitmap.CreateBitmap(oView.Width, oView.Height, Android.Graphics.Bitmap.Config.Rgb565);
            
            oCanvas = new Canvas(oBitmap);
            // File.Create replaces any existing file with the same name.
            oStream = System.IO.File.Create(getOutputFilename(eFileType, sCompanyId, sSessionId, sJobId, dSignature));

            oView.Draw(oCanvas);

            // PNG is lossless, so the quality argument of 100 does not change the image.
            oBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, oStream);
            oStream.Flush();

            bSuccess = true;
          }
          catch (Exception oE)
          {
            Logger.Trace("[SignatureView:save] E=" + oE.ToString());
          }
          finally
          {
            // This cleanup runs whether or not the write succeeded. An exception from Close is
            // swallowed, so it cannot turn a success already recorded into a failure.
            if (oStream != null)
            {
              try
              {
                oStream.Close();
              }
              catch (Exception)
              {
                // Ignore Errors on Close
              }

              oStream = null;
            }

            oCanvas = null;
            if (oBitmap != null)
            {
              // Recycle frees the bitmap's pixel memory right away instead of waiting for garbage
              // collection.
              oBitmap.Recycle();
              oBitmap = null;
            }
          }
        }

        Logger.Trace("[SignatureView:save] bSuccess=" + bSuccess.ToString());
        return bSuccess;
      }

      /// <summary>
      /// Empties the path and redraws the whole view; the return value is true in every case.
      /// </summary>
      public bool clear()
      {
        path.Reset();
        m_bIsClear = true;
        Invalidate();

        return true;
      }

      /// <summary>
      /// True from construction, or from the last clear, until the first touch event of any kind
      /// arrives.
      /// </summary>
      public bool isClear()
      {
        return m_bIsClear;
      }

      #endregion

      protected override void OnDraw(Canvas canvas)
      {
        canvas.DrawPath(path, paint);
      }

      /// <summary>
      /// Down starts a new subpath at the finger. Move and Up extend the path through any batched
      /// historical points to the current point, then invalidate only the touched region. Other
      /// actions return false, so the view does not consume them, but they still mark the view as
      /// not clear.
      /// </summary>
      public override bool OnTouchEvent(MotionEvent oEvent)
      {
        float eventX = oEvent.GetX();
        float eventY = oEvent.GetY();

        m_bIsClear = false;

        switch (oEvent.Action)
        {
          case MotionEventActions.Down:
            path.MoveTo(eventX, eventY);
            lastTouchX = eventX;
            lastTouchY = eventY;
            // Returning true on Down is what makes Android deliver the following Move and Up
            // events to this view.
            return true;

          case MotionEventActions.Move:
          case MotionEventActions.Up:
            // Provide a little extra feedback for singular tap points
            if ((lastTouchX == eventX) && (lastTouchY == eventY) && (oEvent.Action == MotionEventActions.Up))
              path.AddCircle(eventX, eventY, 1, Android.Graphics.Path.Direction.Cw);

            // Start tracking the dirty region.
            resetDirtyRect(eventX, eventY);

            // When the hardware tracks events faster than they are delivered, the
            // event will contain a history of those skipped points.
            int historySize = oEvent.HistorySize;
            // Example: a Move with historical points (10,10) and (12,11) that ends at (14,12) adds
            // three line segments and grows the dirty rect to cover all of them and the previous
            // touch point.
            for (int i = 0; i < historySize; i++)
            {
              float historicalX = oEvent.GetHistoricalX(i);
              float historicalY = oEvent.GetHistoricalY(i);
              expandDirtyRect(historicalX, historicalY);
              path.LineTo(historicalX, historicalY);
            }

            // After replaying history, connect the line to the touch point.
            path.LineTo(eventX, eventY);

            // Uses break rather than return so the shared code below invalidates the region and
            // records the last touch point.
            break;

          default:
            return false;
        }

        // Include half the stroke width to avoid clipping.
        Invalidate(
            (int)(dirtyRect.Left - HALF_STROKE_WIDTH),
            (int)(dirtyRect.Top - HALF_STROKE_WIDTH),
            (int)(dirtyRect.Right + HALF_STROKE_WIDTH),
            (int)(dirtyRect.Bottom + HALF_STROKE_WIDTH));

        // Stored so the next event's dirty rect starts from here, and so a tap, meaning an Up at
        // the same point as the Down, can be detected.
        lastTouchX = eventX;
        lastTouchY = eventY;

        return true;
      }

      private void expandDirtyRect(float historicalX, float historicalY)
      {
        // resetDirtyRect has already made Left no greater than Right, so a point can pass only one
        // bound on each axis, and else-if is enough.
        if (historicalX < dirtyRect.Left)
          dirtyRect.Left = historicalX;
        else if (historicalX > dirtyRect.Right)
          dirtyRect.Right = historicalX;

        if (historicalY < dirtyRect.Top)
          dirtyRect.Top = historicalY;
        else if (historicalY > dirtyRect.Bottom)
          dirtyRect.Bottom = historicalY;
      }

      /// <summary>
      /// Seeds the rect from the segment between the previous point and the current one. For
      /// example, a previous point of (5,20) and a current point of (9,14) give Left 5, Right 9,
      /// Top 14, Bottom 20.
      /// </summary>
      private void resetDirtyRect(float eventX, float eventY)
      {
        // The lastTouchX and lastTouchY were set when the ACTION_DOWN
        // motion event occurred.
        dirtyRect.Left = Math.Min(lastTouchX, eventX);
        dirtyRect.Right = Math.Max(lastTouchX, eventX);
        dirtyRect.Top = Math.Min(lastTouchY, eventY);
        dirtyRect.Bottom = Math.Max(lastTouchY, eventY);
      }
    }
    #endregion
  }
}
