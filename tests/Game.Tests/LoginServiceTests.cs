/*
 * Runs the login service against a local TCP listener on a port the OS picks. A first connection
 * gets a reply cut off mid-JSON and is closed. A second connection must then carry exactly one
 * newline-terminated request, and the server's full reply must reach the listener registered under
 * "service_login". The assembly attribute turns off parallel runs because tests in this assembly
 * share singletons and message registrations.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class LoginServiceTests
	{
		[Fact]
		public void AccountLoginSendsOneRequestLineAndTheReplyReachesTheLoginListenerAfterAnEarlierCutOffReply()
		{
			// Port 0 asks the OS for any free port; the real one is read back from LocalEndpoint
			// so the service can connect to it.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			int port = ((IPEndPoint)server.LocalEndpoint).Port;
			object[] reply = null;
			// reply stays null until the listener fires, and RunUntil polls for that change.
			MessageManger.addMessage("service_login", args => reply = args);

			var login = ServiceManager.Instance().loginService;
			// A reply cut off by an earlier close is not joined to the next connection's reply.
			login.socketConnect("127.0.0.1", port);
			using (TcpClient cut = server.AcceptTcpClient())
			{
				byte[] half = Encoding.UTF8.GetBytes("{\"code\":2801,\"status\":1,\"content\":{\"1\":[");
				cut.GetStream().Write(half, 0, half.Length);
				// The engine loop runs long enough for the service to read the half reply before
				// the close, so those bytes are buffered when it happens.
				EngineLoop.Run(0.3f);
				login.socketClose();
			}
			login.socketConnect("127.0.0.1", port);
			using (TcpClient client = server.AcceptTcpClient())
			{
				login.login("alice", "123");
				StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
				JsonData request = JsonMapper.ToObject(reader.ReadLine());
				Assert.Equal("1001", request["code"].ToString());
				Assert.Equal("alice", request["content"]["user"].ToString());

				byte[] line = Encoding.UTF8.GetBytes("{\"code\":1001,\"status\":1,\"content\":{\"1\":\"s-42\"}}\n");
				client.GetStream().Write(line, 0, line.Length);
				// RunUntil returns false if no reply arrives within 10 seconds, which fails the
				// test.
				Assert.True(EngineLoop.RunUntil(() => reply != null, 10f));
			}
			Assert.Equal("s-42", ((JsonData)reply[0])["content"]["1"].ToString());
			login.socketClose();
			// The registration is removed so later tests do not feed this listener.
			MessageManger.remove("service_login");
			server.Stop();
		}
	}
}
