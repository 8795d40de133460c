/*
 * Provides the main screen's fragment, which inflates its layout, along with a list item model and
 * an adapter that fills label-pair rows from it. Each item carries an image resource and two text
 * lines. The adapter reads the item at a row position and writes those values into the row's image
 * view and two text views, skipping any view the row lacks.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Extensions;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Lists;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.Json;
using QuameFen.Shared.Droid.UI.Maps;

namespace QuameFen.Shared.Droid.UI.Main
{
    public class RangerMainFragment : BaseFragment

    {
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerMainFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.ranger_fragment_main, oContainer, false);
        }

        /// <summary>
        /// Row data for the main list. ImageId1 is passed to SetImageResource, so it must be a
        /// drawable resource id; Line1 and Line2 fill the row's two text views.
        /// </summary>
        public class MainListItem
        {
            public int Id { get; set; }
            public int ImageId1 { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }

            public override string ToString()
            {
                // Renders the item's properties as text for the adapter's trace output.
                return StringUtilities.GetProperties(this);
            }

        }

        public class MainListAdapter : BaseListCollectionAdapter<MainListItem>
        {
            public override int GetItemViewType(int position)
            {
                // Every position reports the same layout id as its view type, so all rows count as
                // a single view type.
                return Resource.Layout.ranger_component_labelitempair;
            }

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerMainFragment:MainListAdapter:PopulateView] iPosition=" + iPosition);

                // A null item leaves the passed-in row view unchanged, and that view is returned
                // as it came.
                MainListItem oItem = this[iPosition];
                if (oItem != null)
                {
                    Logger.Trace("[RangerMainFragment:MainListAdapter:PopulateView] oItem=" + oItem);
                    ImageView imageView1 = oView.FindViewById<ImageView>(Resource.Id.imageView1);
                    if (imageView1 != null)
                    {
                        imageView1.SetImageResource(oItem.ImageId1);
                    }

                    TextView textView1 = oView.FindViewById<TextView>(Resource.Id.textView1);
                    if (textView1 != null)
                    {
                        textView1.Text = oItem.Line1.ForceString();
                    }

                    TextView textView2 = oView.FindViewById<TextView>(Resource.Id.textView2);
                    if (textView2 != null)
                    {
                        textView2.Text = oItem.Line2.ForceString();
                    }
                }

                Logger.Trace("[RangerMainFragment:MainListAdapter:PopulateView] Done");

                return oView;
            }

        }
    }
}
