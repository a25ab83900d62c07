// Test helper: the backend stand-in (stubs/BackendServer) for the started app. The app's backend
// address is AppHarness.BackendPort on the loopback, where nothing answers (the app starts offline)
// until a test brings a stand-in up there. The app then finds it as the game would: the store lets it
// go online (U13Connection.EnteringStore) and, back in the foreground, it checks its connections.
// Server is the one backend of the test process: it keeps its users while it is down.
extern alias backend;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using backend::BackendStandIn;
using Brimenex.ConnectionMode;
using Brimenex.Core;
using Brimenex.Events;
using UnityEngine;
using ValleRia.Events;
using ValleRia.Network.Connectivity;
using Xunit;

public static class OnlineBackend
{
    private static BackendServer s_server;

    public static BackendServer Server {
        get { return s_server ?? (s_server = new BackendServer(AppHarness.BackendPort)); }
    }

    public static int FreePort() {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Brings Server up and waits until the app is logged in there and its stored commands are
    /// synced. A token it doesn't know (one of another server) the client mends itself: its next
    /// request is answered INVALID_USER_ID, and it logs in again.
    /// </summary>
    public static BackendServer Start() {
        List<Sync> syncs = new List<Sync>();
        EventReceiver<Sync> receiver = new EventReceiver<Sync>(_sync => syncs.Add(_sync));
        LuminusDispatchProxy.Instance.AddListener(receiver);
        try {
            Connect(Server);
            Assert.True(AppHarness.RunUntil(() => !string.IsNullOrEmpty(Luminus.Instance.UserToken), 10f), "no login");
            if (Server.GetUser(Luminus.Instance.UserToken) == null) {
                Luminus.Instance.RequestUserState();
            }
            Assert.True(AppHarness.RunUntil(() => Server.GetUser(Luminus.Instance.UserToken) != null, 10f), "not logged in at the backend");
            Assert.True(AppHarness.RunUntil(() => syncs.Count > 0 && syncs.Last().SyncType == Sync.Type.End && syncs.Last().Completed == syncs.Last().Total, 20f), "the stored commands were not synced");
        } finally {
            LuminusDispatchProxy.Instance.RemoveListener(receiver);
        }
        return Server;
    }

    /// <summary>Brings the server up and waits until the app is online.</summary>
    public static void Connect(BackendServer _server) {
        AppHarness.StartUp();
        _server.Start();
        if (!Redetect(true)) {
            _server.Stop();
            Assert.Fail("the app did not go online");
        }
    }

    /// <summary>Takes the server down and waits until the app is offline again.</summary>
    public static void Stop(BackendServer _server) {
        _server.Stop();
        Assert.True(Redetect(false), "the app did not go offline");
    }

    public static bool IsOnline {
        get { return Luminus.Instance.ConnectionMode == AbstractConnectionMode.Mode.Online; }
    }

    /// <summary>
    /// Brings the app to the foreground until it and its last backend check are in the wanted mode; a
    /// check still running when the server changed answers for the old one, and the store lets the
    /// client go online for 3 s.
    /// </summary>
    private static bool Redetect(bool _online) {
        for (int i = 0; i < 4; i++) {
            U13Connection.Instance.EnteringStore();
            PlayerLoopRunner.SetApplicationFocus(false);
            PlayerLoopRunner.SetApplicationFocus(true);
            if (AppHarness.RunUntil(() => IsOnline == _online && (DetectorLocator.Instance.GetBackendDetector().Status == ConnectionStatus.Online) == _online, 2.5f)) {
                return true;
            }
        }
        return false;
    }
}
