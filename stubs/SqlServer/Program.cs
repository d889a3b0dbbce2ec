// Stand-in for SQL Server, for this project's tests and example only (it is not the real server).
// This file is the console entry point: `dotnet run --project stubs/SqlServer -- <port> <schema.sql>` builds a fresh
// database from the schema file, prints the connection string on one line and serves until Ctrl+C or SIGTERM.
using System.Runtime.InteropServices;
using SqlServerStandIn;

if (args.Length < 2 || !int.TryParse(args[0], out int port))
{
    Console.Error.WriteLine("usage: SqlServer <port> <schema.sql>   (port 0 = any free port)");
    return 2;
}

using var server = new TdsServer(args[1], port);
Console.WriteLine(server.ConnectionString);

using var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, ctx => { ctx.Cancel = true; stop.Set(); });
stop.Wait();
return 0;
