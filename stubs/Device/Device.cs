// The host's part: boots the app on the Android stand-in (stubs/Android) and drives it with typed
// commands, as a user's touches would (screen, tap, type, select, check, menu, key, dialog, back,
// start, touch, draw, camera, scan, wait). Used by the console program and, in-process, by the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Plugin.Media;
using QuameFen.Shared.Core.WebServices.Common;
using ZXing.Mobile;

namespace LotManager.Host
{
    /// <summary>
    /// The device: <code>Device.Boot(); Device.Run("type user_name admin"); string s = Device.Screen();</code>
    /// Each command runs on the UI thread, then waits until the app is idle; errors come back as "error: ..." lines.
    /// </summary>
    public static class Device
    {
        private const int IDLE_TIMEOUT_MS = 10000;
        private const int SETTLE_MS = 150;
        private const int WAIT_TIMEOUT_MS = 15000;

        private static readonly object s_oLock = new object();
        private static bool s_bBooted;
        private static int s_iToastsSeen;
        private static int s_iErrorsSeen;
        private static int s_iHostBusyThreads;

        /// <summary>The app's resource XML copied beside this assembly (see Device.csproj).</summary>
        public static string ResourceDirectory
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(Device).Assembly.Location) ?? AppContext.BaseDirectory, "Resources"); }
        }

        #region Boot

        /// <summary>Boots the app's [Application] and launches its main activity (once per process).</summary>
        public static void Boot(string dataDirectory = null)
        {
            lock (s_oLock)
            {
                if (s_bBooted) return;
                s_bBooted = true;
                if (dataDirectory != null) AndroidHost.DataDirectory = dataDirectory;
                // On Android the Personal folder (where the app keeps its database) is the app's own
                // files folder: here it is Documents in the data directory (.NET's Personal is
                // $HOME/Documents when that folder exists).
                Directory.CreateDirectory(Path.Combine(AndroidHost.DataDirectory, "Documents"));
                System.Environment.SetEnvironmentVariable("HOME", AndroidHost.DataDirectory);
                // Pool threads that the hosting process keeps busy (a test runner's own), measured
                // before the app runs: the app is idle when no more than these are busy.
                s_iHostBusyThreads = Enumerable.Range(0, 20).Select(i => { Thread.Sleep(10); return BusyPoolThreads(); }).Min();
                // The app is one assembly: LotManagerApplication's is the web services' one.
                Assembly oApp = typeof(ObreRenervice).Assembly;
                AndroidHost.Boot(oApp, ResourceDirectory);
                AndroidHost.Launch();
                WaitForIdle();
            }
        }

        #endregion

        #region Commands

        /// <summary>Runs one command line and returns what it prints (empty for an action that went well).</summary>
        public static string Run(string commandLine)
        {
            lock (s_oLock)
            {
                var oOut = new StringBuilder();
                try
                {
                    oOut.Append(Execute((commandLine ?? string.Empty).Trim()));
                }
                catch (Exception e)
                {
                    Exception oError = Unwrap(e);
                    oOut.AppendLine("error: " + (oError is DeviceException ? oError.Message : oError.GetType().Name + ": " + oError.Message + FirstFrame(oError)));
                }
                WaitForIdle();
                lock (UiThread.Errors)
                {
                    foreach (Exception e in UiThread.Errors.Skip(s_iErrorsSeen))
                    {
                        Exception oError = Unwrap(e);
                        oOut.AppendLine("error: app crashed: " + oError.GetType().Name + ": " + oError.Message + FirstFrame(oError));
                    }
                    s_iErrorsSeen = UiThread.Errors.Count;
                }
                return oOut.ToString();
            }
        }

        /// <summary>The `screen` command.</summary>
        public static string Screen()
        {
            return Run("screen");
        }

        private static string Execute(string line)
        {
            int iSpace = line.IndexOf(' ');
            string sCommand = (iSpace < 0 ? line : line.Substring(0, iSpace)).ToLowerInvariant();
            string sRest = iSpace < 0 ? string.Empty : line.Substring(iSpace + 1).Trim();
            string[] aArgs = sRest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            switch (sCommand)
            {
                case "screen":
                    return UiThread.Run(() => Render(true));
                case "tap":
                    Need(aArgs, 1, "tap ID [ROW]");
                    OnUi(() => Tap(aArgs[0], aArgs.Length > 1 ? Row(aArgs[1]) : -1));
                    return string.Empty;
                case "type":
                    Need(aArgs, 1, "type ID TEXT");
                    OnUi(() => TypeText(aArgs[0], Unquote(sRest.Substring(aArgs[0].Length).Trim())));
                    return string.Empty;
                case "select":
                    Need(aArgs, 2, "select ID ROW|TEXT");
                    OnUi(() => Select(aArgs[0], Unquote(sRest.Substring(aArgs[0].Length).Trim())));
                    return string.Empty;
                case "check":
                    Need(aArgs, 1, "check ID [ROW]");
                    OnUi(() => Check(aArgs[0], aArgs.Length > 1 ? Row(aArgs[1]) : -1));
                    return string.Empty;
                case "menu":
                    Need(aArgs, 1, "menu ID");
                    OnUi(() => Menu(aArgs[0]));
                    return string.Empty;
                case "key":
                    Need(aArgs, 2, "key ID go");
                    OnUi(() => Key(aArgs[0], aArgs[1]));
                    return string.Empty;
                case "dialog":
                    Need(aArgs, 1, "dialog BUTTON");
                    OnUi(() => PressDialog(Unquote(sRest)));
                    return string.Empty;
                case "back":
                    AndroidHost.Back();
                    return string.Empty;
                case "start":
                    Need(aArgs, 1, "start ACTIVITY");
                    OnUi(() => AndroidHost.Start(aArgs[0]));
                    return string.Empty;
                case "touch":
                    Need(aArgs, 3, "touch ID X Y");
                    OnUi(() => Stroke(aArgs[0], new[] { Point(aArgs[1] + "," + aArgs[2]) }));
                    return string.Empty;
                case "draw":
                    Need(aArgs, 2, "draw ID X,Y X,Y ...");
                    OnUi(() => Stroke(aArgs[0], aArgs.Skip(1).Select(Point).ToArray()));
                    return string.Empty;
                case "camera":
                    Need(aArgs, 1, "camera FILE");
                    CrossMedia.NextPhoto = ExistingFile(Unquote(sRest));
                    return string.Empty;
                case "scan":
                    Need(aArgs, 1, "scan FILE");
                    MobileBarcodeScanner.NextScanImage = ExistingFile(Unquote(sRest));
                    return string.Empty;
                case "wait":
                    Need(aArgs, 1, "wait TEXT");
                    return Wait(Unquote(sRest));
                default:
                    throw new DeviceException("unknown command " + sCommand + " (screen, tap, type, select, check, menu, key, dialog, back, start, touch, draw, camera, scan, wait)");
            }
        }

        private static void Tap(string id, int row)
        {
            View oView = Find(id);
            if (row >= 0)
            {
                AdapterView oList = oView as AdapterView ?? throw new DeviceException(id + " is not a list");
                CheckRow(oList, id, row);
                if (!oList.PerformItemClick(oList.GetRowView(row), row, oList.GetItemIdAtPosition(row))) throw new DeviceException("nothing handles a tap on row " + row + " of " + id);
                return;
            }
            if (oView is AdapterView) throw new DeviceException(id + " is a list: tap ID ROW");
            if (!oView.Enabled) throw new DeviceException(id + " is disabled");
            if (oView.PerformClick()) return;
            float fX = oView.Width / 2f, fY = oView.Height / 2f;
            bool bDown = oView.DispatchTouchEvent(MotionEvent.Obtain(Now(), Now(), MotionEventActions.Down, fX, fY, 0));
            bool bUp = oView.DispatchTouchEvent(MotionEvent.Obtain(Now(), Now(), MotionEventActions.Up, fX, fY, 0));
            if (!bDown && !bUp) throw new DeviceException("nothing handles a tap on " + id);
        }

        private static void TypeText(string id, string text)
        {
            TextView oText = Find(id) as TextView ?? throw new DeviceException(id + " is not a text field");
            if (!oText.Enabled) throw new DeviceException(id + " is disabled");
            oText.RequestFocus();
            oText.Type(text);
        }

        private static void Select(string id, string rowOrText)
        {
            Spinner oSpinner = Find(id) as Spinner ?? throw new DeviceException(id + " is not a spinner");
            if (!oSpinner.Enabled) throw new DeviceException(id + " is disabled");
            int iRow;
            if (!int.TryParse(rowOrText, out iRow))
            {
                var oTexts = Enumerable.Range(0, oSpinner.Count).Select(i => SpinnerText(oSpinner, i)).ToList();
                iRow = oTexts.FindIndex(s => string.Equals(s, rowOrText, StringComparison.OrdinalIgnoreCase));
                if (iRow < 0) iRow = oTexts.FindIndex(s => s.IndexOf(rowOrText, StringComparison.OrdinalIgnoreCase) >= 0);
                if (iRow < 0) throw new DeviceException("no item \"" + rowOrText + "\" in " + id + " (" + string.Join(", ", oTexts.Select(Quote)) + ")");
            }
            CheckRow(oSpinner, id, iRow);
            oSpinner.SetSelection(iRow);
        }

        private static void Check(string id, int row)
        {
            View oView = Find(id);
            if (row >= 0)
            {
                AbsListView oList = oView as AbsListView ?? throw new DeviceException(id + " is not a list");
                CheckRow(oList, id, row);
                if (oList.ChoiceMode != ChoiceMode.None)
                {
                    oList.SetItemChecked(row, !oList.IsItemChecked(row));
                    return;
                }
                CompoundButton oRowButton = Descendants(oList.GetRowView(row)).OfType<CompoundButton>().FirstOrDefault() ?? throw new DeviceException("row " + row + " of " + id + " has nothing to check");
                oRowButton.PerformClick();
                return;
            }
            if (!oView.Enabled) throw new DeviceException(id + " is disabled");
            if (oView is CompoundButton oButton) oButton.PerformClick();
            else if (oView is CheckedTextView oChecked) oChecked.Checked = !oChecked.Checked;
            else throw new DeviceException(id + " is not a checkbox, radio button or switch");
        }

        private static void Menu(string id)
        {
            Activity oActivity = AndroidHost.TopActivity ?? throw new DeviceException("no activity");
            IMenuItem oItem = oActivity.OptionsMenu.FindItem(IdOf(id));
            if (oItem == null || !oItem.IsVisible) throw new DeviceException("no menu item " + id + " on " + oActivity.GetType().Name);
            if (!oItem.IsEnabled) throw new DeviceException("menu item " + id + " is disabled");
            oActivity.PerformOptionsItemSelected(oItem);
        }

        private static void Key(string id, string action)
        {
            ImeAction eAction;
            if (!Enum.TryParse(action, true, out eAction)) throw new DeviceException("unknown key " + action + " (go, done, search, next, send)");
            TextView oText = Find(id) as TextView ?? throw new DeviceException(id + " is not a text field");
            if (!oText.OnEditorAction(eAction)) throw new DeviceException("nothing handles " + action + " on " + id);
        }

        private static void PressDialog(string button)
        {
            AlertDialog oDialog;
            lock (AndroidHost.OpenDialogs) oDialog = AndroidHost.OpenDialogs.LastOrDefault() as AlertDialog;
            if (oDialog == null) throw new DeviceException("no dialog open");
            if (!oDialog.PressButton(button)) throw new DeviceException("no button \"" + button + "\" (" + string.Join(", ", oDialog.ButtonTexts.Select(Quote)) + ")");
        }

        /// <summary>A touch (one point) or a stroke: down at the first point, moves, up at the last.</summary>
        private static void Stroke(string id, (float X, float Y)[] points)
        {
            View oView = Find(id);
            long lDown = Now();
            for (int i = 0; i < points.Length; i++)
            {
                MotionEventActions eAction = i == 0 ? MotionEventActions.Down : MotionEventActions.Move;
                oView.DispatchTouchEvent(MotionEvent.Obtain(lDown, Now(), eAction, points[i].X, points[i].Y, 0));
            }
            (float X, float Y) oLast = points[points.Length - 1];
            oView.DispatchTouchEvent(MotionEvent.Obtain(lDown, Now(), MotionEventActions.Up, oLast.X, oLast.Y, 0));
        }

        private static string Wait(string text)
        {
            DateTime dEnd = DateTime.UtcNow.AddMilliseconds(WAIT_TIMEOUT_MS);
            while (true)
            {
                string sScreen = UiThread.Run(() => Render(false));
                if (sScreen.Contains(text)) return UiThread.Run(() => Render(true));
                if (DateTime.UtcNow > dEnd) throw new DeviceException("timed out waiting for \"" + text + "\"; the screen:\n" + sScreen.TrimEnd());
                Thread.Sleep(100);
            }
        }

        #endregion

        #region Screen

        /// <summary>The top activity's visible views in tree order, its menu, open dialogs and the toasts since the last screen.</summary>
        private static string Render(bool consumeToasts)
        {
            var oOut = new StringBuilder();
            Activity oActivity = AndroidHost.TopActivity;
            if (oActivity == null)
            {
                oOut.AppendLine(AndroidHost.Exited ? "(no activity: the app has exited)" : "(no activity)");
            }
            else
            {
                oOut.AppendLine(oActivity.GetType().Name + (string.IsNullOrEmpty(oActivity.Title) ? string.Empty : " " + Quote(oActivity.Title)));
                foreach (View v in oActivity.ContentFrame.Children) RenderView(v, oOut);
                var oItems = new List<string>();
                IMenu oMenu = oActivity.OptionsMenu;
                for (int i = 0; i < oMenu.Size(); i++)
                {
                    IMenuItem oItem = oMenu.GetItem(i);
                    if (oItem.IsVisible) oItems.Add((IdName(oItem.ItemId) ?? "?") + " " + Quote(oItem.Title) + (oItem.IsEnabled ? string.Empty : " (disabled)"));
                }
                if (oItems.Count > 0) oOut.AppendLine("menu: " + string.Join(", ", oItems));
            }
            List<Dialog> oDialogs;
            lock (AndroidHost.OpenDialogs) oDialogs = AndroidHost.OpenDialogs.ToList();
            foreach (Dialog d in oDialogs)
            {
                if (d is AlertDialog a) oOut.AppendLine("dialog " + Quote(a.Title ?? string.Empty) + " " + Quote(a.Message ?? string.Empty) + string.Concat(a.ButtonTexts.Select(s => " [" + s + "]")));
                else oOut.AppendLine("dialog " + d.GetType().Name);
            }
            lock (Toast.Shown)
            {
                foreach (string s in Toast.Shown.Skip(s_iToastsSeen)) oOut.AppendLine("toast " + Quote(s));
                if (consumeToasts) s_iToastsSeen = Toast.Shown.Count;
            }
            return oOut.ToString();
        }

        private static void RenderView(View view, StringBuilder output)
        {
            if (view.Visibility != ViewStates.Visible) return;
            string sId = IdName(view.Id);
            if (view is Spinner oSpinner)
            {
                string sSelected = oSpinner.SelectedItemPosition >= 0 ? string.Join(" ", Safe(() => new[] { Quote(SpinnerText(oSpinner, oSpinner.SelectedItemPosition)) })) : "none";
                output.AppendLine("  " + Describe(view, sId) + " = " + sSelected + " (" + oSpinner.Count + " items)");
                return;
            }
            if (view is AdapterView oList)
            {
                output.AppendLine("  " + Describe(view, sId) + " (" + oList.Count + " rows)");
                for (int i = 0; i < oList.Count; i++)
                {
                    int iRow = i;
                    IEnumerable<string> oTexts = Safe(() => RowTexts(oList.GetRowView(iRow)));
                    bool bChoice = oList is AbsListView oAbs && oAbs.ChoiceMode != ChoiceMode.None;
                    output.AppendLine("    [" + i + "]" + string.Concat(oTexts.Select(s => " " + s)) + (bChoice ? (((AbsListView)oList).IsItemChecked(i) ? " [x]" : " [ ]") : string.Empty));
                }
                return;
            }
            if (view is ViewGroup oGroup)
            {
                if (sId != null) output.AppendLine("  " + Describe(view, sId));
                IEnumerable<View> oChildren = view is ViewPager oPager ? new[] { oPager.CurrentPageView }.Where(v => v != null) : oGroup.Children;
                foreach (View v in oChildren) RenderView(v, output);
                return;
            }
            if (sId == null && !(view is TextView oText && oText.Text.Length > 0)) return;
            output.AppendLine("  " + Describe(view, sId));
        }

        private static string Describe(View view, string id)
        {
            var oLine = new StringBuilder(view.GetType().Name);
            if (id != null) oLine.Append(' ').Append(id);
            if (view is TextView oText)
            {
                if (oText.Text.Length > 0) oLine.Append(' ').Append(Quote(oText.Text));
                else if (!string.IsNullOrEmpty(oText.Hint)) oLine.Append(" hint ").Append(Quote(oText.Hint));
            }
            string sChecked = CheckMark(view);
            if (sChecked != null) oLine.Append(' ').Append(sChecked);
            if (!view.Enabled) oLine.Append(" (disabled)");
            return oLine.ToString();
        }

        /// <summary>A row's visible texts (quoted) and check marks, in tree order.</summary>
        private static IEnumerable<string> RowTexts(View row)
        {
            var oTexts = new List<string>();
            foreach (View v in Descendants(row))
            {
                if (v is TextView t && t.Text.Length > 0) oTexts.Add(Quote(t.Text));
                string sChecked = CheckMark(v);
                if (sChecked != null) oTexts.Add(sChecked);
            }
            return oTexts;
        }

        /// <summary>The texts of a spinner item, as the spinner shows it.</summary>
        private static string SpinnerText(Spinner spinner, int position)
        {
            return string.Join(" ", Descendants(spinner.GetRowView(position)).OfType<TextView>().Select(t => t.Text).Where(s => s.Length > 0));
        }

        private static string CheckMark(View view)
        {
            if (view is CompoundButton b) return b.Checked ? "[x]" : "[ ]";
            if (view is CheckedTextView c) return c.Checked ? "[x]" : "[ ]";
            return null;
        }

        private static IEnumerable<string> Safe(Func<IEnumerable<string>> texts)
        {
            try { return texts().ToList(); }
            catch (Exception e) { return new[] { "(error: " + Unwrap(e).GetType().Name + ": " + Unwrap(e).Message + ")" }; }
        }

        #endregion

        #region Views and ids

        /// <summary>The visible view with this id name on the top activity.</summary>
        private static View Find(string id)
        {
            int iId = IdOf(id);
            Activity oActivity = AndroidHost.TopActivity ?? throw new DeviceException("no activity");
            View oHidden = null;
            var oStack = new Stack<(View View, bool Shown)>();
            oStack.Push((oActivity.ContentFrame, true));
            while (oStack.Count > 0)
            {
                var o = oStack.Pop();
                bool bShown = o.Shown && o.View.Visibility == ViewStates.Visible;
                if (o.View.Id == iId)
                {
                    if (bShown) return o.View;
                    oHidden = oHidden ?? o.View;
                }
                if (o.View is ViewGroup g) foreach (View v in g.Children.Reverse()) oStack.Push((v, bShown));
            }
            if (oHidden != null) throw new DeviceException(id + " is not shown");
            throw new DeviceException("no view " + id + " on " + oActivity.GetType().Name);
        }

        private static IEnumerable<View> Descendants(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            if (view is ViewGroup g) foreach (View c in g.Children) foreach (View v in Descendants(c)) yield return v;
        }

        private static string IdName(int id)
        {
            switch (id)
            {
                case Android.Resource.Id.Content: return "content";
                case Android.Resource.Id.Text1: return "text1";
                case Android.Resource.Id.Text2: return "text2";
            }
            string sType, sName;
            return id > 0 && ResourceRegistry.TryGetName(id, out sType, out sName) && sType == "id" ? sName : null;
        }

        private static int IdOf(string name)
        {
            switch (name)
            {
                case "content": return Android.Resource.Id.Content;
                case "text1": return Android.Resource.Id.Text1;
                case "text2": return Android.Resource.Id.Text2;
            }
            int iId = ResourceRegistry.GetId("id", name);
            if (iId == 0) throw new DeviceException("unknown id " + name);
            return iId;
        }

        private static void CheckRow(AdapterView list, string id, int row)
        {
            if (row < 0 || row >= list.Count) throw new DeviceException("no row " + row + " in " + id + " (" + list.Count + " rows)");
        }

        #endregion

        #region Helpers

        /// <summary>Waits until the UI queue is empty and no pool work is queued, running or finishing, for SETTLE_MS in a row (at most IDLE_TIMEOUT_MS).</summary>
        private static void WaitForIdle()
        {
            DateTime dEnd = DateTime.UtcNow.AddMilliseconds(IDLE_TIMEOUT_MS);
            Thread.Sleep(10);
            DateTime dQuietSince = DateTime.UtcNow;
            int iFewestBusy = int.MaxValue;
            while (DateTime.UtcNow < dEnd)
            {
                bool bUiIdle = UiThread.WaitIdle(TimeSpan.Zero);
                int iBusy = BusyPoolThreads();
                if (bUiIdle && ThreadPool.PendingWorkItemCount == 0) iFewestBusy = Math.Min(iFewestBusy, iBusy);
                if (!bUiIdle || ThreadPool.PendingWorkItemCount > 0 || iBusy > s_iHostBusyThreads)
                {
                    dQuietSince = DateTime.UtcNow;
                }
                else if ((DateTime.UtcNow - dQuietSince).TotalMilliseconds >= SETTLE_MS)
                {
                    return;
                }
                Thread.Sleep(10);
            }
            // Never quiet for the whole wait: the host keeps more pool threads busy than at boot.
            if (iFewestBusy != int.MaxValue && iFewestBusy > s_iHostBusyThreads) s_iHostBusyThreads = iFewestBusy;
        }

        /// <summary>Pool threads running work, not counting the caller.</summary>
        private static int BusyPoolThreads()
        {
            int iMax, iAvailable, iMaxIo, iAvailableIo;
            ThreadPool.GetMaxThreads(out iMax, out iMaxIo);
            ThreadPool.GetAvailableThreads(out iAvailable, out iAvailableIo);
            return iMax - iAvailable - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
        }

        private static void OnUi(Action action)
        {
            UiThread.Run(action);
        }

        private static void Need(string[] args, int count, string usage)
        {
            if (args.Length < count) throw new DeviceException("usage: " + usage);
        }

        private static int Row(string text)
        {
            int iRow;
            if (!int.TryParse(text, out iRow)) throw new DeviceException("not a row number: " + text);
            return iRow;
        }

        private static (float X, float Y) Point(string text)
        {
            string[] a = text.Split(',');
            float fX, fY;
            if (a.Length != 2 || !float.TryParse(a[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fX)
                || !float.TryParse(a[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fY))
            {
                throw new DeviceException("not a point X,Y: " + text);
            }
            return (fX, fY);
        }

        private static string ExistingFile(string path)
        {
            string sPath = Path.GetFullPath(path);
            if (!File.Exists(sPath)) throw new DeviceException("no file " + sPath);
            return sPath;
        }

        private static long Now()
        {
            // Event times here come from Environment.TickCount64, milliseconds since the system
            // started, whereas Android's MotionEvent.obtain expects its down and event times on
            // the SystemClock.uptimeMillis clock.
            return System.Environment.TickCount64;
        }

        private static string Unquote(string text)
        {
            return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
        }

        private static string Quote(string text)
        {
            return "\"" + (text ?? string.Empty).Replace("\r", string.Empty).Replace("\n", "\\n") + "\"";
        }

        private static Exception Unwrap(Exception e)
        {
            while ((e is AggregateException a && a.InnerExceptions.Count == 1) || (e is TargetInvocationException && e.InnerException != null)) e = e.InnerException;
            return e;
        }

        private static string FirstFrame(Exception e)
        {
            string sFrame = e.StackTrace?.Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Length > 0);
            return sFrame == null ? string.Empty : " (" + sFrame + ")";
        }

        /// <summary>A command the device cannot carry out (unknown id, wrong view, bad arguments).</summary>
        private sealed class DeviceException : Exception
        {
            public DeviceException(string message) : base(message) { }
        }

        #endregion
    }
}
