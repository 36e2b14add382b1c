// Stand-in for the Facebook SDK for Unity (Facebook.Unity: FB, AccessToken, HttpMethod, IResult,
// ILoginResult, IGraphResult), as a local sign-in service: a login grants the
// permissions asked; FB.API POST "me/photos" stores the posted photo under
// <Settings.DataFolder>/facebook/photos/<id>.png (and the form's text fields in <id>.txt) and answers
// {"id":"<id>"}; GET "<id>?fields=source" answers {"id":"<id>","source":"<path of that file>"};
// ShareLink records the share in facebook/shares.txt and answers a post id. Callbacks come at once.
// The login belongs to the world: the host's Boot signs out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public class AccessToken
	{
		internal AccessToken(List<string> permissions)
		{
			Permissions = permissions;
		}

		public IEnumerable<string> Permissions { get; private set; }

		public static AccessToken CurrentAccessToken { get { return FB.Token; } }
	}

	public static class FB
	{
		/// <summary>
		/// Every login here is this same fixed user id, while the SDK reports the id of whoever
		/// actually signed in.
		/// </summary>
		const string UserId = "100000000000001";   // the local player

		static AccessToken token;
		static int logins;
		static GameObject world;   // destroyed by the host's Boot: a fresh world is signed out

		internal static AccessToken Token
		{
			get
			{
				if (world == null)
				{
					world = new GameObject("~Facebook");
					UnityEngine.Object.DontDestroyOnLoad(world);
					token = null;
				}
				return token;
			}
		}

		public static bool IsLoggedIn { get { return Token != null; } }

		/// <summary>
		/// Only logs, and no call here waits for it. The SDK's FB.Init also takes completion and
		/// hide callbacks, and its other calls fail until Init has been called.
		/// </summary>
		public static void Init()
		{
			Debug.Log("FB.Init");
		}

		// Grants what is asked, on top of what the player already granted.
		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			List<string> granted = Token != null ? new List<string>(Token.Permissions) : new List<string> { "public_profile" };
			if (permissions != null)
				foreach (string p in permissions) if (!granted.Contains(p)) granted.Add(p);
			token = new AccessToken(granted);
			Debug.Log("FB login: " + string.Join(",", granted));
			string raw = "{\"access_token\":" + Quote("local-token-" + (++logins)) + ",\"user_id\":" + Quote(UserId)
				+ ",\"granted_permissions\":" + Quote(string.Join(",", granted)) + "}";
			if (callback != null) callback(new Result(raw, null));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
		{
			Result r = Graph(query ?? "", method, formData);
			if (r.Error != null) Debug.Log("FB.API " + method + " " + query + ": " + r.Error);
			if (callback != null) callback(r);
		}

		static Result Graph(string query, HttpMethod method, WWWForm form)
		{
			if (Token == null) return Failure("An active access token must be used to query information about the current user.");
			string path = query.Trim('/');
			string fields = "";
			int q = path.IndexOf('?');
			if (q >= 0)
			{
				foreach (string part in path.Substring(q + 1).Split('&'))
					if (part.StartsWith("fields=")) fields = part.Substring(7);
				path = path.Substring(0, q).Trim('/');
			}
			string photos = Path.Combine(Settings.DataFolder, "facebook", "photos");

			if (method == HttpMethod.POST && path == "me/photos")
			{
				if (!new List<string>(Token.Permissions).Contains("publish_actions"))
					return Failure("(#200) Requires extended permission: publish_actions");
				byte[] image = null;
				if (form != null) foreach (byte[] data in form.binaryData.Values) if (data != null) { image = data; break; }
				if (image == null) return Failure("(#324) Requires upload file");
				Directory.CreateDirectory(photos);
				long id = 1000000001L + Directory.GetFiles(photos, "*.png").Length;
				File.WriteAllBytes(Path.Combine(photos, id + ".png"), image);
				StringBuilder text = new StringBuilder();
				foreach (KeyValuePair<string, string> f in form.fields) text.Append(f.Key).Append('=').Append(f.Value).Append('\n');
				File.WriteAllText(Path.Combine(photos, id + ".txt"), text.ToString());
				Debug.Log("FB photo posted: " + id);
				return new Result("{\"id\":" + Quote(id.ToString()) + "}", null);
			}

			if (method == HttpMethod.GET && path.Length > 0 && path.IndexOf('/') < 0)
			{
				string file = Path.Combine(photos, path + ".png");
				if (!File.Exists(file))
					return Failure("Unsupported get request. Object with ID '" + path + "' does not exist");
				StringBuilder raw = new StringBuilder("{\"id\":" + Quote(path));
				foreach (string f in fields.Split(','))
					if (f == "source") raw.Append(",\"source\":").Append(Quote(Path.GetFullPath(file)));
				return new Result(raw.Append('}').ToString(), null);
			}

			return Failure("Unknown path components: /" + path);
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IResult> callback)
		{
			string folder = Path.Combine(Settings.DataFolder, "facebook");
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, "shares.txt");
			int n = File.Exists(file) ? File.ReadAllLines(file).Length + 1 : 1;
			string postId = UserId + "_" + (2000000000L + n);
			File.AppendAllText(file, postId + "\t" + contentURL + "\t" + contentTitle + "\t" + contentDescription + "\t" + photoURL + "\n");
			Debug.Log("FB share: " + postId + " " + contentURL);
			if (callback != null) callback(new Result("{\"postId\":" + Quote(postId) + "}", null));
		}

		static Result Failure(string error)
		{
			return new Result("{\"error\":{\"message\":" + Quote(error) + "}}", error);
		}

		static string Quote(string s)
		{
			StringBuilder b = new StringBuilder("\"");
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') b.Append('\\').Append(c);
				else if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
				else b.Append(c);
			}
			return b.Append('"').ToString();
		}
	}

	class Result : ILoginResult, IGraphResult
	{
		internal Result(string raw, string error)
		{
			RawResult = raw;
			Error = error;
		}

		public string Error { get; private set; }
		public string RawResult { get; private set; }
		/// <summary>
		/// Always false here, so no login or share ever reads as cancelled. In the SDK it is true
		/// when the player closes the dialog without accepting.
		/// </summary>
		public bool Cancelled { get { return false; } }

		public override string ToString() { return RawResult; }
	}
}
