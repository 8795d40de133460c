using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace BririDex.Shared.Droid.UI.Lists
{
    /// <summary>
    /// List adapter over a List&lt;T&gt;. Subclasses return the row's layout resource from
    /// GetItemViewType; the base inflates it when no row view is recycled, then PopulateView binds it.
    /// </summary>
    public abstract class BaseListCollectionAdapter<T> : BaseAdapter<T>
    {
        public List<T> AdapterData { get; set; }

        public Context AdapterContext { get; set; }

        public override int Count
        {
            get { return AdapterData?.Count ?? 0; }
        }

        /// <summary>
        /// The item at iPosition, or default(T) when there is none.
        /// </summary>
        public override T this[int iPosition]
        {
            get { return (AdapterData != null && iPosition >= 0 && iPosition < AdapterData.Count) ? AdapterData[iPosition] : default(T); }
        }

        public override long GetItemId(int iPosition)
        {
            return iPosition;
        }

        public override View GetView(int iPosition, View oConvertView, ViewGroup parent)
        {
            View oView = oConvertView;

            if (oView == null)
            {
                oView = LayoutInflater.From(AdapterContext).Inflate(GetItemViewType(iPosition), parent, false);
            }

            return PopulateView(iPosition, oView, parent);
        }

        public abstract View PopulateView(int iPosition, View oView, ViewGroup parent);
    }
}
