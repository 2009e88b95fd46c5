// Part of the stand-in for Unity's UnityEngine assembly: the device and platform calls (movies, Java through JNI, asset bundles, the cache) and WWW, which makes real HTTP requests.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Debug.Log("[device] play full-screen movie " + path + " on " + bgColor + ", " + controlMode + ", " + scalingMode);
			return true;
		}
	}

	// There is no Java: each call is logged as "[android] Class.method(args)" and gives default(T),
	// except the device's locale (en-US) and the current activity, which the game reads.
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Log("new " + className, args);
		}

		// For AndroidJavaClass, which makes no Java object.
		private protected AndroidJavaObject(string className)
		{
			this.className = className;
		}

		static void Log(string call, object[] args)
		{
			Debug.Log("[android] " + call + (args == null ? "" : "(" + string.Join(", ", args.Select(Format)) + ")"));
		}

		static string Format(object arg)
		{
			switch (arg)
			{
				case null:
					return "null";
				case string s:
					return "\"" + s + "\"";
				case bool b:
					return b ? "true" : "false";
				case AndroidJavaObject o:
					return o.className;
				case IFormattable f:
					return f.ToString(null, CultureInfo.InvariantCulture);
				default:
					return arg.ToString();
			}
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Log(className + "." + methodName, args);
			return Answer<T>(methodName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Log(className + "." + methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Log(className + "." + methodName, args);
			return Answer<T>(methodName);
		}

		static readonly Dictionary<string, Func<object>> answers = new Dictionary<string, Func<object>>
		{
			{ "java.util.Locale.getDefault", () => new AndroidJavaClass("java.util.Locale") },
			{ "java.util.Locale.getCountry", () => "US" },
			{ "java.util.Locale.getLanguage", () => "en" },
			{ "com.unity3d.player.UnityPlayer.currentActivity", () => new AndroidJavaClass("com.unity3d.player.UnityPlayerActivity") },
		};

		T Answer<T>(string methodName)
		{
			return answers.TryGetValue(className + "." + methodName, out Func<object> answer) ? (T)answer() : default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			Log(className + "." + fieldName, null);
			return Answer<T>(fieldName);
		}

		public IntPtr GetRawClass()
		{
			Log(className + ".GetRawClass", new object[0]);
			return IntPtr.Zero;
		}

		public IntPtr GetRawObject()
		{
			Log(className + ".GetRawObject", new object[0]);
			return IntPtr.Zero;
		}

		public void Dispose()
		{
			Log(className + ".Dispose", new object[0]);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public struct jvalue
	{
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			return IntPtr.Zero;
		}
	}

	public static class AndroidJNIHelper
	{
		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			return new jvalue[args.Length];
		}

		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			return IntPtr.Zero;
		}
	}

	public static class Caching
	{
		public static bool CleanCache()
		{
			return true;
		}
	}

	// A bundle holds no assets.
	public class AssetBundle : Object
	{
		public bool Contains(string name)
		{
			return false;
		}

		public Object Load(string name)
		{
			return null;
		}

		public Object Load(string name, Type type)
		{
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	// The request starts at once on a background task; until it is done, text and bytes are empty
	// and error is null. A "file://" URL reads the file, and a "jar:file://archive!/entry" URL an
	// entry of a zip archive.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		byte[] body = new byte[0];
		string failure;
		Texture2D image;
		volatile bool done;

		public WWW(string url) : this(url, null, null)
		{
		}

		// With post data the request is a POST, else a GET.
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			request = Task.Run(() => Fetch(postData, headers));
		}

		// The frame loop runs faster than the network: asking whether a request is done waits for
		// it (up to the client's timeout), so that runs repeat frame for frame.
		readonly Task request;

		public string url { get; private set; }

		public bool isDone
		{
			get
			{
				request.Wait(client.Timeout);
				return done;
			}
		}

		public string error
		{
			get { return isDone ? failure : null; }
		}

		public string text
		{
			get { return isDone ? Encoding.UTF8.GetString(body) : ""; }
		}

		// Blank, of the size a PNG or JPEG download declares; anything else gives Unity's 8x8
		// error texture.
		public Texture2D texture
		{
			get
			{
				if (!isDone)
				{
					return new Texture2D(8, 8);
				}
				if (image == null)
				{
					image = BlankImage(body);
				}
				return image;
			}
		}

		public AssetBundle assetBundle
		{
			get { return null; }
		}

		public void Dispose()
		{
			cancel.Cancel();
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		async Task Fetch(byte[] postData, Hashtable requestHeaders)
		{
			try
			{
				if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
				{
					body = ReadLocal(url);
					return;
				}
				using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					foreach (DictionaryEntry header in requestHeaders ?? new Hashtable())
					{
						string name = header.Key.ToString(), value = header.Value == null ? "" : header.Value.ToString();
						if (!request.Headers.TryAddWithoutValidation(name, value) && request.Content != null)
						{
							request.Content.Headers.Remove(name);
							request.Content.Headers.TryAddWithoutValidation(name, value);
						}
					}
					using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
					{
						body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
						string status = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
						if ((int)response.StatusCode >= 400)
						{
							failure = status;
						}
					}
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			finally
			{
				done = true;
			}
		}

		static byte[] ReadLocal(string url)
		{
			if (!url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
			{
				return File.ReadAllBytes(new Uri(url).LocalPath);
			}
			string[] parts = url.Substring(4).Split(new[] { "!/" }, 2, StringSplitOptions.None);
			string entryName = parts.Length > 1 ? parts[1] : "";
			using (ZipArchive archive = ZipFile.OpenRead(new Uri(parts[0]).LocalPath))
			{
				ZipArchiveEntry entry = archive.GetEntry(entryName) ?? throw new FileNotFoundException("No entry " + entryName + " in " + parts[0]);
				using (Stream stream = entry.Open())
				using (MemoryStream copy = new MemoryStream())
				{
					stream.CopyTo(copy);
					return copy.ToArray();
				}
			}
		}

		static Texture2D BlankImage(byte[] data)
		{
			int width = 8, height = 8;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
				height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			}
			else if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				// The frame header (a marker from C0 to CF but C4, C8 and CC) holds the size.
				for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(i + 2)))
				{
					byte marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(i + 5));
						width = BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(i + 7));
						break;
					}
				}
			}
			return new Texture2D(width, height);
		}
	}
}
