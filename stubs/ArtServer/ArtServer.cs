// Stand-in for the shop's server, on 127.0.0.1 at a port given on the command line, serving its
// own data/ folder:
//   GET  /codes/<code>   the artwork's JSON, its ImageUrl made absolute from the request's host; 404 when none
//   GET  /images/<file>  the image; 404 when none
//   POST /subscribe      400 without a well-formed "Email", else appended to data/subscriptions.txt, 200
//   POST /stats          appended to data/stats.txt, 200
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

public static class ArtServer
{
	/// <summary>The data folder copied beside the program.</summary>
	public static readonly string DefaultData = Path.Combine(AppContext.BaseDirectory, "ArtServerData");

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
		string data = args.Length > 1 ? args[1] : DefaultData;
		Start(port, data);
		Console.WriteLine("Art server on http://127.0.0.1:" + port + "/ serving " + data);
		Task.Delay(-1).Wait();
	}

	/// <summary>A loopback port nothing listens on.</summary>
	public static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static HttpListener Start(int port, string data)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context, data);
				}
				catch (Exception e)
				{
					Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
				}
			}
		});
		return listener;
	}

	static void Answer(HttpListenerContext context, string data)
	{
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath;
		string name = Path.GetFileName(path);
		Console.WriteLine("art server: " + request.HttpMethod + " " + path);
		if (request.HttpMethod == "GET" && path == "/codes/" + name && File.Exists(Path.Combine(data, "codes", name + ".json")))
		{
			JsonNode artwork = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "codes", name + ".json")));
			artwork["ImageUrl"] = "http://" + request.Url.Authority + (string)artwork["ImageUrl"];
			Reply(context, 200, "application/json", Encoding.UTF8.GetBytes(artwork.ToJsonString()));
		}
		else if (request.HttpMethod == "GET" && path == "/images/" + name && File.Exists(Path.Combine(data, "images", name)))
		{
			Reply(context, 200, "image/png", File.ReadAllBytes(Path.Combine(data, "images", name)));
		}
		else if (request.HttpMethod == "POST" && (path == "/subscribe" || path == "/stats"))
		{
			string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			if (path == "/subscribe" && !WellFormedEmail(body))
			{
				Reply(context, 400, "text/plain", Encoding.UTF8.GetBytes("Email not valid"));
				return;
			}
			lock (typeof(ArtServer))
			{
				File.AppendAllText(Path.Combine(data, path == "/stats" ? "stats.txt" : "subscriptions.txt"), body.Replace("\n", " ") + "\n");
			}
			Reply(context, 200, "text/plain", Encoding.UTF8.GetBytes("OK"));
		}
		else
		{
			Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
		}
	}

	static bool WellFormedEmail(string body)
	{
		try
		{
			string email = (string)JsonNode.Parse(body)?["Email"];
			return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}
		catch (Exception)
		{
			return false;
		}
	}

	static void Reply(HttpListenerContext context, int status, string type, byte[] body)
	{
		context.Response.StatusCode = status;
		context.Response.ContentType = type;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}
}
