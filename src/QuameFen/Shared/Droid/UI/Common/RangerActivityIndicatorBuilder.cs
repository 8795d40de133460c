using Android.Views;
using BririDex.Shared.Droid.UI;

namespace QuameFen.Shared.Droid.UI.Common
{
    /// <summary>
    /// Activity indicator of the rl_common_loading layout: a spinner with a top label (what is
    /// happening, e.g. "Loading") and a bottom label (e.g. "Please Wait...").
    /// </summary>
    public class RangerActivityIndicatorBuilder : ActivityIndicatorBuilder
    {
        public RangerActivityIndicatorBuilder(View oRootView) : base(oRootView)
        {
        }

        public RangerActivityIndicatorBuilder SetTopLabel(string sText)
        {
            SetLabel(Resource.Id.rl_common_loading_top_label, sText);
            return this;
        }

        public RangerActivityIndicatorBuilder SetBottomLabel(string sText)
        {
            SetLabel(Resource.Id.rl_common_loading_bottom_label, sText);
            return this;
        }
    }
}
