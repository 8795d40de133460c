// Stand-in of the Android host: Android.OS (Bundle, StrictMode, Environment, the UI thread) and
// Android.Runtime (the Xamarin binding glue the app names).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
	public interface IParcelable
	{
	}

	public interface IBinder
	{
	}

	/// <summary>A key/value bag (saved state, Intent extras, fragment arguments).</summary>
	public class Bundle : Java.Lang.Object, IParcelable
	{
		private readonly Dictionary<string, object> m_oValues = new Dictionary<string, object>();

		public Bundle()
		{
		}

		public Bundle(Bundle other)
		{
			if (other != null) foreach (var o in other.m_oValues) m_oValues[o.Key] = o.Value;
		}

		public ICollection<string> KeySet() { return m_oValues.Keys; }
		public bool ContainsKey(string key) { return m_oValues.ContainsKey(key); }
		public void Remove(string key) { m_oValues.Remove(key); }
		public bool IsEmpty { get { return m_oValues.Count == 0; } }
		public int Size() { return m_oValues.Count; }

		internal void Set(string key, object value) { m_oValues[key] = value; }
		internal object Get(string key) { m_oValues.TryGetValue(key, out object o); return o; }

		public void PutString(string key, string value) { Set(key, value); }
		public void PutInt(string key, int value) { Set(key, value); }
		public void PutLong(string key, long value) { Set(key, value); }
		public void PutBoolean(string key, bool value) { Set(key, value); }
		public void PutDouble(string key, double value) { Set(key, value); }
		public void PutParcelable(string key, IParcelable value) { Set(key, value); }

		public string GetString(string key) { return Get(key) as string; }
		public string GetString(string key, string defaultValue) { return Get(key) as string ?? defaultValue; }
		public int GetInt(string key) { return GetInt(key, 0); }
		public int GetInt(string key, int defaultValue) { return Get(key) is int i ? i : defaultValue; }
		public long GetLong(string key) { return GetLong(key, 0); }
		/// <summary>
		/// A stored int is widened here, whereas Android's Bundle.getLong returns the default when
		/// the value is an Integer.
		/// </summary>
		public long GetLong(string key, long defaultValue) { object o = Get(key); return o is long l ? l : o is int i ? i : defaultValue; }
		public bool GetBoolean(string key) { return GetBoolean(key, false); }
		public bool GetBoolean(string key, bool defaultValue) { return Get(key) is bool b ? b : defaultValue; }
		public double GetDouble(string key) { return Get(key) is double d ? d : 0; }
		public Java.Lang.Object GetParcelable(string key) { return Get(key) as Java.Lang.Object; }
	}

	public static class StrictMode
	{
		/// <summary>
		/// The policy is ignored here, while Android installs it for the process.
		/// </summary>
		public static void SetVmPolicy(VmPolicy policy)
		{
		}

		public sealed class VmPolicy : Java.Lang.Object
		{
			public sealed class Builder : Java.Lang.Object
			{
				public VmPolicy Build() { return new VmPolicy(); }
			}
		}
	}

	public static class Environment
	{
		/// <summary>The "external storage": a folder under the host's data directory.</summary>
		public static Java.IO.File ExternalStorageDirectory
		{
			get
			{
				string sPath = System.IO.Path.Combine(Android.App.AndroidHost.DataDirectory, "sdcard");
				System.IO.Directory.CreateDirectory(sPath);
				return new Java.IO.File(sPath);
			}
		}
	}

	/// <summary>
	/// The one UI thread: a dedicated thread running a work queue, with a SynchronizationContext that
	/// posts to it (so awaits on the UI thread come back to it). The device starts it and waits on it.
	/// </summary>
	public static class UiThread
	{
		private static readonly BlockingCollection<Action> s_oQueue = new BlockingCollection<Action>();
		private static readonly object s_oLock = new object();
		private static Thread s_oThread;
		private static int s_iBusy;

		/// <summary>Exceptions thrown by work on the UI thread (an app crash on Android).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public static event Action<Exception> UnhandledException;

		public static SynchronizationContext Context { get; } = new UiSynchronizationContext();

		public static bool IsCurrent { get { return s_oThread != null && Thread.CurrentThread == s_oThread; } }

		public static void Start()
		{
			lock (s_oLock)
			{
				if (s_oThread != null) return;
				s_oThread = new Thread(Loop) { IsBackground = true, Name = "main" };
				s_oThread.Start();
			}
		}

		public static void Post(Action action)
		{
			Start();
			Interlocked.Increment(ref s_iBusy);
			s_oQueue.Add(action);
		}

		/// <summary>Runs the action on the UI thread and waits for it (inline when already there).</summary>
		public static void Run(Action action)
		{
			Run<object>(() => { action(); return null; });
		}

		public static T Run<T>(Func<T> func)
		{
			if (IsCurrent) return func();
			T oResult = default(T);
			Exception oError = null;
			using (var oDone = new ManualResetEventSlim())
			{
				Post(() =>
				{
					try { oResult = func(); }
					catch (Exception e) { oError = e; }
					finally { oDone.Set(); }
				});
				oDone.Wait();
			}
			if (oError != null) throw new AggregateException(oError);
			return oResult;
		}

		/// <summary>Waits until the queue is empty and nothing runs on the UI thread (work on pool threads is not seen).</summary>
		public static bool WaitIdle(TimeSpan timeout)
		{
			if (IsCurrent) return false;
			DateTime dEnd = DateTime.UtcNow + timeout;
			while (Volatile.Read(ref s_iBusy) > 0)
			{
				if (DateTime.UtcNow > dEnd) return false;
				Thread.Sleep(5);
			}
			return true;
		}

		private static void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(Context);
			foreach (Action oAction in s_oQueue.GetConsumingEnumerable())
			{
				try
				{
					oAction();
				}
				catch (Exception e)
				{
					// The exception is recorded and the loop goes on to the next queued action. On
					// Android, an uncaught exception on the main thread ends the process.
					lock (Errors) Errors.Add(e);
					UnhandledException?.Invoke(e);
				}
				finally
				{
					SynchronizationContext.SetSynchronizationContext(Context);
					Interlocked.Decrement(ref s_iBusy);
				}
			}
		}

		private sealed class UiSynchronizationContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) { UiThread.Post(() => d(state)); }
			public override void Send(SendOrPostCallback d, object state) { UiThread.Run(() => d(state)); }
			public override SynchronizationContext CreateCopy() { return this; }
		}
	}
}

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers { get; set; }
	}

	/// <summary>A Java HashMap as a .NET dictionary.</summary>
	public class JavaDictionary<K, V> : Java.Lang.Object, IDictionary<K, V>
	{
		private readonly Dictionary<K, V> m_oItems = new Dictionary<K, V>();

		public V this[K key] { get { return m_oItems[key]; } set { m_oItems[key] = value; } }
		public ICollection<K> Keys { get { return m_oItems.Keys; } }
		public ICollection<V> Values { get { return m_oItems.Values; } }
		public int Count { get { return m_oItems.Count; } }
		public bool IsReadOnly { get { return false; } }
		public void Add(K key, V value) { m_oItems.Add(key, value); }
		public void Add(KeyValuePair<K, V> item) { m_oItems.Add(item.Key, item.Value); }
		public void Clear() { m_oItems.Clear(); }
		public bool Contains(KeyValuePair<K, V> item) { return ((ICollection<KeyValuePair<K, V>>)m_oItems).Contains(item); }
		public bool ContainsKey(K key) { return m_oItems.ContainsKey(key); }
		public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex) { ((ICollection<KeyValuePair<K, V>>)m_oItems).CopyTo(array, arrayIndex); }
		public IEnumerator<KeyValuePair<K, V>> GetEnumerator() { return m_oItems.GetEnumerator(); }
		public bool Remove(K key) { return m_oItems.Remove(key); }
		public bool Remove(KeyValuePair<K, V> item) { return ((ICollection<KeyValuePair<K, V>>)m_oItems).Remove(item); }
		public bool TryGetValue(K key, out V value) { return m_oItems.TryGetValue(key, out value); }
		IEnumerator IEnumerable.GetEnumerator() { return m_oItems.GetEnumerator(); }
	}

	/// <summary>A Java ArrayList as a .NET list; disposing it leaves its items alone.</summary>
	public class JavaList<T> : Java.Lang.Object, IList<T>
	{
		private readonly List<T> m_oItems = new List<T>();

		public T this[int index] { get { return m_oItems[index]; } set { m_oItems[index] = value; } }
		public int Count { get { return m_oItems.Count; } }
		public bool IsReadOnly { get { return false; } }
		public void Add(T item) { m_oItems.Add(item); }
		public void Clear() { m_oItems.Clear(); }
		public bool Contains(T item) { return m_oItems.Contains(item); }
		public void CopyTo(T[] array, int arrayIndex) { m_oItems.CopyTo(array, arrayIndex); }
		public IEnumerator<T> GetEnumerator() { return m_oItems.GetEnumerator(); }
		public int IndexOf(T item) { return m_oItems.IndexOf(item); }
		public void Insert(int index, T item) { m_oItems.Insert(index, item); }
		public bool Remove(T item) { return m_oItems.Remove(item); }
		public void RemoveAt(int index) { m_oItems.RemoveAt(index); }
		IEnumerator IEnumerable.GetEnumerator() { return m_oItems.GetEnumerator(); }
	}
}
