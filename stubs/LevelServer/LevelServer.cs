// Stand-in for the game's levels server (GET http://levels.example/levels/<user>/<level>.tmx, served
// from the levels folder). The game reaches it as its HTTP proxy: http_proxy=http://127.0.0.1:<port>.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// Each connection is served on its own task and closed after one reply: only a GET under /levels/
/// naming an existing file inside the levels folder gets 200 with its bytes, and anything else gets
/// 404.
/// </summary>
public class LevelServer {
	public readonly int port;
	readonly string levels;
	readonly TcpListener listener;

	public LevelServer(int port, string levels) {
		this.levels = levels;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task.Run(Accept);
	}

	async Task Accept() {
		while (true) {
			TcpClient client = await listener.AcceptTcpClientAsync();
			_ = Task.Run(() => Serve(client));
		}
	}

	void Serve(TcpClient client) {
		using (client)
		using (NetworkStream stream = client.GetStream()) {
			var reader = new StreamReader(stream, Encoding.UTF8);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine())) { }
			string path = request.Length > 1 ? new Uri(new Uri("http://localhost/"), request[1]).AbsolutePath : "/";
			int status = 404;
			byte[] content = Encoding.UTF8.GetBytes("not found");
			if (request[0] == "GET" && path.StartsWith("/levels/")) {
				string file = Path.GetFullPath(Path.Combine(levels, path.Substring("/levels/".Length)));
				if (file.StartsWith(Path.GetFullPath(levels)) && File.Exists(file)) {
					status = 200;
					content = File.ReadAllBytes(file);
				}
			}
			Console.WriteLine(request[0] + " " + path + " " + status);
			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(content, 0, content.Length);
		}
	}

	/// dotnet run --project stubs/LevelServer [-- PORT]
	public static void Main(string[] args) {
		var server = new LevelServer(args.Length > 0 ? int.Parse(args[0]) : 8642, Path.Combine(AppContext.BaseDirectory, "levels"));
		Console.WriteLine("Levels server stand-in on http://127.0.0.1:" + server.port + " (use it as http_proxy)");
		Task.Delay(-1).Wait();
	}
}
