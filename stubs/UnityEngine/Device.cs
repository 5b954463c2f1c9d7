// Stand-in for Unity's WWW/WWWForm (a real HTTP POST or GET, through .NET's HTTP stack, which
// honours http_proxy) and for the Android Java bridge (a device stand-in: it answers the
// configuration fields that the host set in Host.androidConfiguration).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task task;
		public string url { get; private set; }
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) {
			this.url = url;
			task = Run(form);
		}
		async Task Run(WWWForm form) {
			try {
				HttpResponseMessage r = form == null ? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; text = ""; }
		}
		public void Dispose() { }
	}

	public class AndroidJavaObject : IDisposable {
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) {
			if (Application.platform != RuntimePlatform.Android)
				throw new Exception("AndroidJavaObject: Java is only there on Android");
			this.className = className;
		}
		/// A method that returns an object answers with the next object of the chain.
		public T Call<T>(string method, params object[] args) {
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + method);
			return default(T);
		}
		public T Get<T>(string field) {
			if (Host.androidConfiguration.TryGetValue(field, out int v)) return (T)Convert.ChangeType(v, typeof(T));
			return default(T);
		}
		public T GetStatic<T>(string field) {
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + field);
			return Get<T>(field);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
