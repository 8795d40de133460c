/*
 * Reads and writes widget values found by resource id under a root view, clears every EditText in
 * a view tree, moves focus and the cursor, and hides the soft keyboard. Each lookup is
 * FindViewById followed by a type check, so an id that is missing and an id naming a view of
 * another type are handled alike. The helpers keep no state, and each is virtual so a subclass can
 * replace one of them alone.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.UI
{
    /// <summary>
    /// View helpers shared by BaseFragmentActivity and BaseFragment; each looks the view up under
    /// the given root and does nothing (returning the default or false) when it is not there.
    /// </summary>
    public class BaseUiUtilities
    {
        //-------------------------------------------------------------------
        // GetTextViewValue
        //-------------------------------------------------------------------
        public virtual string GetTextViewValue(View oRootView, int iResourceID, string sDefault, bool onlyIfShown = false)
        {
            // The "as" cast gives null both when the id is absent and when the view is not a
            // TextView; EditText and Button derive from TextView, so they pass.
            TextView oTextView = oRootView?.FindViewById(iResourceID) as TextView;

            if (oTextView == null)
            {
                Logger.Trace("[BaseUiUtilities:GetTextViewValue] WARNING - NO TEXTVIEW iResourceID=" + iResourceID);
                return sDefault;
            }

            // A hidden field counts as not filled in when only shown values are wanted.
            if (onlyIfShown && oTextView.Visibility != ViewStates.Visible)
            {
                // Invisible and Gone both give sDefault, but only this view's own Visibility is
                // checked, so a visible field inside a hidden parent still returns its text.
                return sDefault;
            }

            // An empty field returns "", not sDefault; only a null Text falls back.
            return oTextView.Text ?? sDefault;
        }

        //-------------------------------------------------------------------
        // SetTextViewValue
        //-------------------------------------------------------------------
        public virtual bool SetTextViewValue(View oRootView, int iResourceID, string sValue, bool bCursorAtEnd = false)
        {
            TextView oTextView = oRootView?.FindViewById(iResourceID) as TextView;

            if (oTextView == null)
            {
                Logger.Trace("[BaseUiUtilities:SetTextViewValue] WARNING - NO TEXTVIEW iResourceID=" + iResourceID);
                return false;
            }

            // Null is written as "", so the field is cleared rather than keeping its old text.
            oTextView.Text = sValue ?? "";

            // Only an EditText has a cursor; for a plain TextView bCursorAtEnd is ignored and the
            // result is still true.
            if (bCursorAtEnd && oTextView is EditText oEditText)
            {
                // Length is read after the new text is set, so for "abc" the cursor lands at 3,
                // after the last character.
                oEditText.SetSelection(oEditText.Text.Length);
            }

            return true;
        }

        //-------------------------------------------------------------------
        // ClearEditTextValues - returns the number of fields cleared
        //-------------------------------------------------------------------
        public virtual int ClearEditTextValues(ViewGroup oRootView)
        {
            int iCleared = 0;

            if (oRootView != null)
            {
                // Recurses into each nested ViewGroup, so a form with one EditText at the top and
                // two inside a LinearLayout returns 3.
                for (int i = 0; i < oRootView.ChildCount; i++)
                {
                    View oChild = oRootView.GetChildAt(i);

                    if (oChild is EditText oEditText)
                    {
                        oEditText.Text = "";
                        iCleared++;
                    }
                    else if (oChild is ViewGroup oGroup)
                    {
                        iCleared += ClearEditTextValues(oGroup);
                    }
                }
            }

            return iCleared;
        }

        //-------------------------------------------------------------------
        // SetEditTextCursorPosition - start or end of the text
        //-------------------------------------------------------------------
        public virtual bool SetEditTextCursorPosition(View oRootView, int iResourceID, bool bCursorAtEnd = false)
        {
            EditText oEditText = oRootView?.FindViewById(iResourceID) as EditText;

            if (oEditText == null) return false;

            // 0 puts the cursor before the first character and Text.Length after the last; an
            // empty field gives 0 either way.
            oEditText.SetSelection(bCursorAtEnd ? oEditText.Text.Length : 0);
            return true;
        }

        //-------------------------------------------------------------------
        // SetFocus
        //-------------------------------------------------------------------
        public virtual bool SetFocus(View oRootView, int iResourceID)
        {
            View oView = oRootView?.FindViewById(iResourceID);

            // A view that is found but refuses focus, for example one that is not focusable, also
            // gives false.
            return (oView != null) && oView.RequestFocus();
        }

        //-------------------------------------------------------------------
        // GetSwitchValue
        //-------------------------------------------------------------------
        public virtual bool GetSwitchValue(View oRootView, int iResourceID, bool bDefault)
        {
            CompoundButton oSwitch = oRootView?.FindViewById(iResourceID) as CompoundButton;

            return (oSwitch != null) ? oSwitch.Checked : bDefault;
        }

        //-------------------------------------------------------------------
        // SetSwitchValue
        //-------------------------------------------------------------------
        public virtual bool SetSwitchValue(View oRootView, int iResourceID, bool bValue, bool bDisabled = false)
        {
            CompoundButton oSwitch = oRootView?.FindViewById(iResourceID) as CompoundButton;

            if (oSwitch == null) return false;

            oSwitch.Checked = bValue;
            // bDisabled is inverted into Enabled, so a call with the default re-enables the
            // switch.
            oSwitch.Enabled = !bDisabled;
            return true;
        }

        //-------------------------------------------------------------------
        // HideKeyboard
        //-------------------------------------------------------------------
        public virtual bool HideKeyboard(Activity oActivity)
        {
            if (oActivity == null) return false;

            // The token comes from the activity's content view, not from the focused view; any
            // view attached to the window carries the same window token.
            View oFocused = oActivity.FindViewById(global::Android.Resource.Id.Content);
            var imm = (InputMethodManager)oActivity.GetSystemService(Context.InputMethodService);

            return (imm != null) && (oFocused != null) && imm.HideSoftInputFromWindow(oFocused.WindowToken, 0);
        }
    }
}
