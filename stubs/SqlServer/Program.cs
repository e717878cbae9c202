// Stand-in for SQL Server used by the project's tests and start script: TDS listener and script runner.
using System.Net;
using System.Net.Sockets;

int port = 14330;
string dir = "data", run = null, file = null;
for (int i = 0; i < args.Length; i++)
    switch (args[i])
    {
        case "--port": port = int.Parse(args[++i]); break;
        case "--data": dir = args[++i]; break;
        case "--run": run = args[++i]; file = args[++i]; break;
        default: Console.Error.WriteLine("usage: SqlServer [--port N] [--data DIR] [--run CATALOG FILE.sql]"); return 2;
    }
if (run != null)
{
    using var db = new Db(dir, run);
    db.Exec(File.ReadAllText(file), null, out string err);
    if (err == null) return 0;
    Console.Error.WriteLine($"{file}: {err}");
    return 1;
}
var l = new TcpListener(IPAddress.Loopback, port);
l.Start();
Console.WriteLine($"listening on 127.0.0.1:{((IPEndPoint)l.LocalEndpoint).Port}");
Console.Out.Flush();
while (true)
{
    var c = l.AcceptTcpClient();
    new Thread(new Tds(c, dir).Run) { IsBackground = true }.Start();
}
