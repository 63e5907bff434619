// Stand-in for the vendor's servers, which can't be had here: the API that TelleBex posts feedback,
// crash reports and licence checks to, and the host of the browsable tool list. It serves them on
// 127.0.0.1, refuses every licence request, and keeps what it receives in a folder.
//
//   dotnet VendorApi.dll <port> [folder for what it receives]
//
// Point TelleBex at it with TELLEBEX_API_URL=http://127.0.0.1:<port>/api/v1 and
// TELLEBEX_TOOL_LIST_URL=http://127.0.0.1:<port>/tools.json.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

int port = int.Parse(args[0]);
string receivedFolder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "received");
Directory.CreateDirectory(receivedFolder);

HttpListener listener = new();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"Listening on http://127.0.0.1:{port}/, keeping what it receives in {receivedFolder}");

while (true)
{
    HttpListenerContext context = listener.GetContext();
    HttpListenerRequest request = context.Request;
    string path = request.Url.AbsolutePath.TrimEnd('/');
    string body;
    using (StreamReader reader = new(request.InputStream, Encoding.UTF8))
    {
        body = reader.ReadToEnd();
    }

    (int status, string reply) = (request.HttpMethod, path) switch
    {
        ("GET", "/tools.json") => (200, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "tools.json"))),
        ("POST", _) when path.EndsWith("/submitted-feedbacks") => Keep("feedback", body),
        ("POST", _) when path.EndsWith("/crash-reports") => Keep("crash-report", body),
        ("POST", _) when path.Contains("/licensings/") => Refuse(403, "This license key is not valid."),
        _ => Refuse(404, $"Nothing is served at {request.HttpMethod} {path}."),
    };

    byte[] bytes = Encoding.UTF8.GetBytes(reply);
    context.Response.StatusCode = status;
    context.Response.ContentType = "application/json";
    context.Response.OutputStream.Write(bytes);
    context.Response.Close();
}

(int, string) Keep(string kind, string body)
{
    File.WriteAllText(Path.Combine(receivedFolder, $"{kind}-{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.txt"), body);
    return (201, "{}");
}

(int, string) Refuse(int status, string message)
{
    return (status, JsonSerializer.Serialize(new { name = "Error", message, code = 0, status }));
}
