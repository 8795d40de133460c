using System.Collections.Generic;

namespace BririDex.Shared.Core.UI.ViewCoordination
{
    /// <summary>
    /// The platform views shown together as one state of a screen (content, activity indicator
    /// ...). BackwardNavigationEnabled says whether back navigation is allowed while the group
    /// is shown.
    /// </summary>
    public class CoordinatedViewGroup<T>
    {
        public T ID { get; protected set; }

        public List<IPlatformView> Views { get; protected set; }

        public bool BackwardNavigationEnabled { get; protected set; }

        public CoordinatedViewGroup(T eID, IPlatformView oView, bool bBackwardNavigationEnabled = false)
            : this(eID, new List<IPlatformView> { oView }, bBackwardNavigationEnabled)
        {
        }

        public CoordinatedViewGroup(T eID, List<IPlatformView> oViews, bool bBackwardNavigationEnabled = false)
        {
            ID = eID;
            Views = oViews ?? new List<IPlatformView>();
            BackwardNavigationEnabled = bBackwardNavigationEnabled;
        }

        /// <summary>
        /// True when one of this group's views is the same platform view as oView.
        /// </summary>
        public bool Contains(IPlatformView oView)
        {
            foreach (IPlatformView oMember in Views)
            {
                if ((oMember != null) && (oView != null) && oMember.SamePlatformView(oView))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
