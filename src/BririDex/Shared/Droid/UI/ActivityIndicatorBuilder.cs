using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.UI
{
    /// <summary>
    /// Fills in the labels of an activity indicator (busy panel) found under a screen's root view.
    /// Subclasses name the label views of their indicator layout.
    /// </summary>
    public class ActivityIndicatorBuilder
    {
        protected View m_oRootView;

        public ActivityIndicatorBuilder(View oRootView)
        {
            m_oRootView = oRootView;
        }

        /// <summary>
        /// Sets the text of the label iLabelID; false when the root has no such TextView.
        /// </summary>
        protected bool SetLabel(int iLabelID, string sText)
        {
            TextView oLabel = m_oRootView?.FindViewById(iLabelID) as TextView;

            if (oLabel == null)
            {
                Logger.Trace("[ActivityIndicatorBuilder:SetLabel] WARNING - NO LABEL iLabelID=" + iLabelID);
                return false;
            }

            oLabel.Text = sText ?? "";
            return true;
        }
    }
}
