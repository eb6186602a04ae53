// Stand-in of the game's HTTP service that WelveNix calls; it is not the real service.
// It keeps in memory the profiles, live uploads and ad tracking it is sent, and answers from them
// and from the meta data in data/meta.json, in the envelope the library parses:
// {"error": 0 for success, "message": "...", "data": ...}. The ad endpoint answers the ad's meta
// JSON followed by its image, with the Meta-Length header that BBServiceAPI reads.
// It listens on 127.0.0.1; the library's .example hosts reach it as a proxy (http_proxy), so it
// takes the absolute URIs of proxy requests and goes by their path alone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Hosting;

namespace ServiceStandIn
{
	public class ServiceServer : IDisposable
	{
		// what it was sent
		public readonly Dictionary<string, JsonObject> profiles = new Dictionary<string, JsonObject>(); // by uuid; "password" is the hash
		public readonly List<JsonObject> liveUploads = new List<JsonObject>();
		public readonly List<JsonObject> adTracking = new List<JsonObject>();
		public readonly List<Dictionary<string, string>> adRequests = new List<Dictionary<string, string>>();

		readonly JsonObject meta;
		readonly string dataDir;
		readonly bool verbose;
		WebApplication app;
		public int Port { get; private set; }

		class ServiceError : Exception
		{
			public int code;
			public ServiceError(int code, string message) : base(message) { this.code = code; }
		}

		ServiceServer(string dataDir, bool verbose)
		{
			this.dataDir = dataDir;
			this.verbose = verbose;
			meta = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "meta.json"))).AsObject();
		}

		/// <summary>Starts listening on 127.0.0.1:port (0 = any free port, see Port).</summary>
		public static ServiceServer Start(int port, bool verbose = false)
		{
			ServiceServer server = new ServiceServer(Path.Combine(AppContext.BaseDirectory, "data"), verbose);
			WebApplicationBuilder builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
			builder.WebHost.UseKestrelCore();
			builder.WebHost.UseUrls("http://127.0.0.1:" + port);
			server.app = builder.Build();
			server.app.Run(server.Handle);
			server.app.StartAsync().Wait();
			string address = server.app.Services.GetService(typeof(IServer)) is IServer s ? s.Features.Get<IServerAddressesFeature>().Addresses.First() : "";
			server.Port = new Uri(address).Port;
			return server;
		}

		// until Ctrl+C or SIGTERM
		public void WaitForShutdown()
		{
			app.WaitForShutdown();
		}

		public void Dispose()
		{
			app.StopAsync().Wait();
		}

		async Task Handle(HttpContext ctx)
		{
			string path = ctx.Request.Path.Value ?? "";
			Dictionary<string, string> form = new Dictionary<string, string>();
			if (ctx.Request.HasFormContentType)
			{
				foreach (var pair in await ctx.Request.ReadFormAsync()) form[pair.Key] = pair.Value.ToString();
			}
			if (path.EndsWith("/ATVLite.ashx", StringComparison.OrdinalIgnoreCase))
			{
				await ServeAd(ctx);
				return;
			}
			JsonObject envelope = new JsonObject { ["error"] = 0, ["message"] = "", ["data"] = null };
			lock (this)
			{
				try
				{
					envelope["data"] = Answer(RawPath(ctx).Trim('/').Split('/').Select(WebUtility.UrlDecode).ToArray(), form);
				}
				catch (ServiceError e)
				{
					envelope["error"] = e.code;
					envelope["message"] = e.Message;
				}
				catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException || e is IndexOutOfRangeException)
				{
					envelope["error"] = 400;
					envelope["message"] = "bad request: " + e.Message;
				}
			}
			if (verbose) Console.WriteLine(ctx.Request.Method + " " + path + " -> error " + envelope["error"] + " " + envelope["message"]);
			ctx.Response.ContentType = "application/json";
			await ctx.Response.WriteAsync(envelope.ToJsonString());
		}

		// the request target's path, still encoded, so that each segment is decoded once; a proxy
		// request's target is an absolute URI
		static string RawPath(HttpContext ctx)
		{
			string target = ctx.Features.Get<IHttpRequestFeature>().RawTarget;
			int scheme = target.IndexOf("://");
			if (scheme >= 0)
			{
				int slash = target.IndexOf('/', scheme + 3);
				target = slash >= 0 ? target.Substring(slash) : "/";
			}
			return target.Split('?')[0];
		}

		// path segments: api, v1, endpoint, action, then @field, value pairs (get/by-game-id/@game_id/ID/...)
		JsonNode Answer(string[] seg, Dictionary<string, string> form)
		{
			string endpoint = seg.Length > 3 ? seg[2] : "";
			string action = seg.Length > 3 ? seg[3] : "";
			if (endpoint == "profile-public")
			{
				if (action == "get")
				{
					JsonObject p = FindProfile(seg[4], seg[5]);
					if (p == null) throw new ServiceError(1, "profile not found");
					JsonObject pub = new JsonObject();
					foreach (string field in new[] { "uuid", "username", "city", "first_name", "last_name", "zip", "twittername", "gender", "state_province", "country" })
						pub[field] = Str(p, field);
					return pub;
				}
				if (action == "check")
				{
					JsonObject p = FindProfile(seg[4], seg[5]);
					return Check(p != null, p, "");
				}
				if (action == "login")
				{
					JsonObject p = form.ContainsKey("@username") ? FindProfile("@username", form["@username"]) : FindProfile("@uuid", Field(form, "@uuid"));
					bool matched = p != null && Field(form, "@hash") != "" && Field(form, "@hash") == Str(p, "password");
					return Check(matched, p, matched ? Str(p, "password") : "");
				}
				if (action == "set") return SetProfile(seg[5], Parse(form));
			}
			if (endpoint == "live-bulk-upload" && action == "set") return BulkSet(Parse(form));
			if (endpoint == "profile-ad-tracking" && action == "set")
			{
				JsonObject tracking = Parse(form);
				adTracking.Add(tracking);
				string profileId = Str(tracking, "profileId");
				double total = adTracking.Where(t => Str(t, "profileId") == profileId).SelectMany(t => t["usage"].AsArray()).Sum(i => (double)i["timeOnScreen"]);
				return new JsonObject { ["received"] = tracking["usage"].AsArray().Count, ["timeOnScreen"] = total };
			}
			if (endpoint == "achievement" && action == "get")
			{
				// the achievements this profile completed, from its live uploads
				string gameId = seg[6], profileId = seg.Length > 8 ? seg[8] : "";
				HashSet<string> done = CompletedAchievements(gameId, profileId);
				return new JsonArray(MetaOf("achievement-meta", gameId).Where(a => done.Contains(Str(a, "key"))).Select(a => a.DeepClone()).ToArray());
			}
			if (action == "get" && meta.ContainsKey(endpoint) && endpoint != "ads")
				return new JsonArray(MetaOf(endpoint, seg[6]).Select(m => m.DeepClone()).ToArray());
			throw new ServiceError(404, "unknown endpoint /" + string.Join("/", seg) + "/");
		}

		JsonObject SetProfile(string uuid, JsonObject profile)
		{
			string username = Str(profile, "username");
			JsonObject existing = profiles.GetValueOrDefault(uuid);
			bool taken = profiles.Values.Any(p => Str(p, "uuid") != uuid && string.Equals(Str(p, "username"), username, StringComparison.OrdinalIgnoreCase));
			bool ok = username != "" && !taken && (existing != null || Str(profile, "password") != "");
			if (ok)
			{
				profile["uuid"] = uuid;
				if (existing != null && Str(profile, "password") == "") profile["password"] = Str(existing, "password");
				if (existing != null && existing.ContainsKey("date_created")) profile["date_created"] = existing["date_created"].DeepClone();
				profiles[uuid] = profile;
			}
			JsonObject answer = (ok ? profile : profiles.GetValueOrDefault(uuid) ?? profile).DeepClone().AsObject();
			answer["password"] = "";
			return new JsonObject { ["profile"] = answer, ["successfulSet"] = ok };
		}

		JsonObject BulkSet(JsonObject set)
		{
			string gameId = Str(set, "clientId"), profileId = Str(set, "profileId");
			if (!profiles.ContainsKey(profileId)) throw new ServiceError(3, "unknown profile '" + profileId + "'");
			HashSet<string> statKeys = MetaOf("key-meta", gameId).Select(k => Str(k, "key")).ToHashSet();
			HashSet<string> achievementKeys = MetaOf("achievement-meta", gameId).Select(a => Str(a, "key")).ToHashSet();
			foreach (JsonNode s in set["statistics"].AsArray())
				if (!statKeys.Contains(Str(s, "key"))) throw new ServiceError(4, "unknown statistic key '" + Str(s, "key") + "'");
			foreach (JsonNode a in set["achievements"].AsArray())
				if (!achievementKeys.Contains(Str(a, "key"))) throw new ServiceError(4, "unknown achievement key '" + Str(a, "key") + "'");
			liveUploads.Add(set);
			// best value kept per statistic key for this profile: the lowest where the statistic's order is asc
			HashSet<string> ascending = MetaOf("statistic-meta", gameId).Where(m => Str(m, "order") == "asc").Select(m => Str(m, "code")).ToHashSet();
			HashSet<string> lowerIsBetter = MetaOf("key-meta", gameId).Where(k => ascending.Contains(Str(k, "code"))).Select(k => Str(k, "key")).ToHashSet();
			JsonObject best = new JsonObject();
			foreach (JsonNode s in Uploads(gameId, profileId).SelectMany(u => u["statistics"].AsArray()))
			{
				string key = Str(s, "key");
				double v = (double)s["value"];
				if (!best.ContainsKey(key) || (lowerIsBetter.Contains(key) ? v < (double)best[key] : v > (double)best[key])) best[key] = v;
			}
			return new JsonObject { ["statistics"] = best, ["achievementsCompleted"] = CompletedAchievements(gameId, profileId).Count };
		}

		IEnumerable<JsonObject> Uploads(string gameId, string profileId)
		{
			return liveUploads.Where(u => Str(u, "clientId") == gameId && Str(u, "profileId") == profileId);
		}

		// the last value sent per achievement key decides
		HashSet<string> CompletedAchievements(string gameId, string profileId)
		{
			Dictionary<string, bool> last = new Dictionary<string, bool>();
			foreach (JsonNode a in Uploads(gameId, profileId).SelectMany(u => u["achievements"].AsArray())) last[Str(a, "key")] = (bool)a["value"];
			return last.Where(p => p.Value).Select(p => p.Key).ToHashSet();
		}

		async Task ServeAd(HttpContext ctx)
		{
			Dictionary<string, string> query = ctx.Request.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
			JsonObject ad;
			lock (this)
			{
				adRequests.Add(query);
				List<JsonObject> ads = MetaOf("ads", Field(query, "cid")).Where(a => a["pid"].ToString() == Field(query, "pid")).ToList();
				ad = ads.FirstOrDefault(a => Str(a, "type") == Field(query, "pkg")) ?? ads.FirstOrDefault();
				if (ad != null) query["adid"] = Str(ad, "adid");
			}
			if (verbose) Console.WriteLine("GET " + ctx.Request.Path + ctx.Request.QueryString + " -> " + (ad == null ? "no ad" : Str(ad, "adid")));
			if (ad == null)
			{
				ctx.Response.StatusCode = 404;
				await ctx.Response.WriteAsync("no ad for this placeholder");
				return;
			}
			JsonObject adMeta = new JsonObject();
			foreach (string field in new[] { "adid", "type", "width", "height", "compression", "HasReward" }) adMeta[field] = ad[field].DeepClone();
			byte[] metaBytes = Encoding.UTF8.GetBytes(adMeta.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
			byte[] image = File.ReadAllBytes(Path.Combine(dataDir, Str(ad, "image")));
			ctx.Response.ContentType = "application/octet-stream";
			ctx.Response.Headers["Meta-Length"] = metaBytes.Length.ToString();
			ctx.Response.ContentLength = metaBytes.Length + image.Length;
			await ctx.Response.Body.WriteAsync(metaBytes);
			await ctx.Response.Body.WriteAsync(image);
		}

		JsonObject FindProfile(string by, string value)
		{
			string field = by.TrimStart('@');
			return profiles.Values.FirstOrDefault(p => string.Equals(Str(p, field), value, field == "username" ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal));
		}

		static JsonObject Check(bool exists, JsonObject p, string hash)
		{
			return new JsonObject { ["exists"] = exists, ["uuid"] = exists ? Str(p, "uuid") : "", ["username"] = exists ? Str(p, "username") : "", ["hash"] = hash };
		}

		IEnumerable<JsonObject> MetaOf(string kind, string gameId)
		{
			return meta[kind].AsArray().Select(m => m.AsObject()).Where(m => Str(m, "game_id") == gameId);
		}

		static JsonObject Parse(Dictionary<string, string> form)
		{
			if (!form.ContainsKey("@data")) throw new ServiceError(2, "no @data sent");
			return JsonNode.Parse(form["@data"]).AsObject();
		}

		static string Str(JsonNode node, string field)
		{
			JsonNode value = node?[field];
			return value == null ? "" : value.ToString();
		}

		static string Field(Dictionary<string, string> values, string key)
		{
			return values.TryGetValue(key, out string value) ? value : "";
		}
	}
}
