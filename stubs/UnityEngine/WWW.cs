// Stand-in for Unity's UnityEngine.WWW: a real download (HTTP or file) on a background thread.
// Setting: the environment variable GAME_URL_MAP rewrites the start of an address before the
// request, as "from=to" pairs separated by ';', for example
//   GAME_URL_MAP="http://www.download-host.example/=http://127.0.0.1:8000/"
// so that runs and tests fetch from this machine. Errors read as Unity's: "404 Not Found", or the
// transport message.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		volatile bool mDone;
		volatile float mProgress;
		byte[] mBytes;
		string mError;
		string mText;
		WebRequest mReq;

		public WWW(string url)
		{
			Thread th = new Thread(() => Fetch(MapURL(url)));
			th.IsBackground = true;
			th.Start();
		}

		public override bool keepWaiting { get { return !mDone; } }
		public bool isDone { get { return mDone; } }
		public float progress { get { return mDone ? 1f : mProgress; } }
		public string error { get { return mDone ? mError : null; } }
		public byte[] bytes { get { return mDone && mBytes != null ? mBytes : new byte[0]; } }

		public string text
		{
			get
			{
				if (!mDone) return "";
				if (mText == null)
				{
					using (StreamReader r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) mText = r.ReadToEnd();
				}
				return mText;
			}
		}

		public void Dispose()
		{
			WebRequest r = mReq;
			if (r != null && !mDone) r.Abort();
		}

		// GAME_URL_MAP の置き換え (最初に一致したもの)
		internal static string MapURL(string url)
		{
			string map = Environment.GetEnvironmentVariable("GAME_URL_MAP");
			if (string.IsNullOrEmpty(map) || url == null) return url;
			foreach (string pair in map.Split(';'))
			{
				int k = pair.IndexOf('=');
				if (k <= 0) continue;
				string from = pair.Substring(0, k).Trim();
				if (url.StartsWith(from, StringComparison.OrdinalIgnoreCase)) return pair.Substring(k + 1).Trim() + url.Substring(from.Length);
			}
			return url;
		}

		void Fetch(string url)
		{
			try
			{
				mReq = WebRequest.Create(url);
				if (mReq.RequestUri.IsLoopback) mReq.Proxy = null;
				using (WebResponse res = mReq.GetResponse())
				{
					mBytes = ReadAll(res.GetResponseStream(), res.ContentLength);
				}
			}
			catch (WebException e)
			{
				HttpWebResponse res = e.Response as HttpWebResponse;
				mError = res != null ? (int)res.StatusCode + " " + res.StatusDescription : e.Message;
				if (res != null) res.Close();
			}
			catch (Exception e)
			{
				mError = e.Message;
			}
			mDone = true;
		}

		byte[] ReadAll(Stream s, long len)
		{
			MemoryStream ms = new MemoryStream();
			byte[] buf = new byte[65536];
			int n;
			while ((n = s.Read(buf, 0, buf.Length)) > 0)
			{
				ms.Write(buf, 0, n);
				if (len > 0) mProgress = Math.Min(0.99f, (float)ms.Length / len);
			}
			return ms.ToArray();
		}
	}
}
