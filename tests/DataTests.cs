/*
 * Checks the asset download and the data table. The download case drives the app by text commands
 * and waits frame by frame for its printed status in three cases: a bundle the server has, one it
 * answers 404 for, and a host that never replies. The table case uses DataTable alone, without the
 * app.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The asset download and the data table.
public class DataTests
{
    [Fact]
    public void AssetDownloadSavesTheBundleOrReportsTheFailure()
    {
        App app = new App();
        string saved = Path.Combine(Application.persistentDataPath, "TD");
        // Removes a copy left by an earlier run, so the comparison below checks this download.
        if (Directory.Exists(saved)) Directory.Delete(saved, true);
        app.Run("download stations");
        app.Until(() => app.Output.Contains("download stations: Complete"));
        Assert.Contains("download stations: Downloading", app.Output);
        Assert.Contains("download stations progress: ", app.Output);
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files/railway_test/asset/stations")),
            File.ReadAllBytes(Path.Combine(saved, "stations.dat")));

        app.Run("download nothing");
        app.Until(() => app.Output.Contains("download nothing: Faile"));
        app.Frames(0.2f);
        Assert.Contains("Exception: WWW download had an error:", app.Output);

        // A host that takes the request and never answers: the download gives up after a few seconds.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        IWebProxy proxy = WebRequest.DefaultWebProxy;
        // Points new requests at the silent listener. The worker thread creates its request with
        // whatever proxy is set at that moment, so the old proxy is put back only once the
        // connection is pending, or after 5 s.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
        app.Run("download stalled");
        SpinWait.SpinUntil(silent.Pending, 5000);
        WebRequest.DefaultWebProxy = proxy;
        app.Until(() => app.Output.Contains("download stalled: Faile"));
        silent.Stop();
    }

    [Fact]
    public void RowsAreReadByColumnNameAndAWrongValueCountThrows()
    {
        DataTable table = new DataTable();
        table.Columns.AddRange(new[] { "id", "name" });
        table.AddRow(new object[] { 1, "東京" });
        Assert.Equal("東京", table[0]["name"]);
        Assert.Null(table[0]["line"]);
        Assert.Throws<IndexOutOfRangeException>(() => table.AddRow(new object[] { 2 }));
    }
}
