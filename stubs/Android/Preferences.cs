// Stand-in of the Android host: Android.Preferences (the preference screen an app declares in
// res/xml and shows with PreferenceActivity).
using System.Xml.Linq;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Preferences
{
	/// <summary>
	/// A screen of preferences. AddPreferencesFromResource reads res/xml/NAME.xml and shows each
	/// preference as views the device can read: a category as its title, a preference as its title
	/// and summary. Nothing is stored: values are not kept.
	/// </summary>
	public class PreferenceActivity : Android.App.Activity
	{
		public void AddPreferencesFromResource(int preferencesResId)
		{
			string sName = ResourceRegistry.NameOf(preferencesResId, "xml");
			string sFile = ResourceRegistry.FindFile("xml", sName) ?? throw new Resources.NotFoundException("No xml file for " + sName);
			var oScreen = new LinearLayout(this) { Orientation = Orientation.Vertical };
			AddPreferences(XDocument.Load(sFile).Root, oScreen);
			SetContentView(oScreen);
		}

		private void AddPreferences(XElement parent, ViewGroup group)
		{
			foreach (XElement oElement in parent.Elements())
			{
				var a = new XmlAttributeSet(oElement);
				string sTitle = ResourceRegistry.ResolveText(a.Get("title"));
				string sSummary = ResourceRegistry.ResolveText(a.Get("summary"));
				var oItem = new LinearLayout(this) { Orientation = Orientation.Vertical };
				if (!string.IsNullOrEmpty(sTitle)) oItem.AddView(new TextView(this) { Text = sTitle });
				if (!string.IsNullOrEmpty(sSummary)) oItem.AddView(new TextView(this) { Text = sSummary });
				group.AddView(oItem);
				AddPreferences(oElement, oItem);
			}
		}
	}
}
