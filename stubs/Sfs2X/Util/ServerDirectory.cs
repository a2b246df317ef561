// Stand-in for the SmartFox 2X network layer: the in-process bridge through which SmartFox reaches a server object.
using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Requests;

namespace Sfs2X.Util
{
    public interface IServerEndpoint { IServerConnection Accept(Action<BaseEvent> push); }

    public interface IServerConnection { void Send(IRequest request); void Close(); }

    // Servers listening in this process, by host and port.
    public static class ServerDirectory
    {
        private static readonly Dictionary<string, IServerEndpoint> endpoints = new Dictionary<string, IServerEndpoint>();

        public static void Register(string host, int port, IServerEndpoint e)
        {
            lock (endpoints) endpoints[host + ":" + port] = e;
        }

        public static void Unregister(string host, int port)
        {
            lock (endpoints) endpoints.Remove(host + ":" + port);
        }

        public static IServerEndpoint Find(string host, int port)
        {
            lock (endpoints) return endpoints[host + ":" + port];
        }
    }
}
