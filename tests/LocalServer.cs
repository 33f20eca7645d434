using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// A small HTTP server on this machine for the download and rewards tests: each path answers
/// with the body a test gave it, or 404; every request is kept.
/// </summary>
public sealed class LocalServer : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	public readonly Dictionary<string, byte[]> bodies = new Dictionary<string, byte[]>();
	public readonly List<string> requests = new List<string>();
	public readonly string url;

	public LocalServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		url = "http://localhost:" + port;
		_listener.Prefixes.Add(url + "/");
		_listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	private void Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			byte[] body;
			lock (requests)
			{
				requests.Add(context.Request.Url.PathAndQuery);
				bodies.TryGetValue(context.Request.Url.AbsolutePath, out body);
			}
			context.Response.StatusCode = body == null ? 404 : 200;
			byte[] bytes = body ?? Encoding.UTF8.GetBytes("not found");
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	public void Answer(string path, string body)
	{
		Answer(path, Encoding.UTF8.GetBytes(body));
	}

	public void Answer(string path, byte[] body)
	{
		lock (requests)
		{
			bodies[path] = body;
		}
	}

	public string[] Requests()
	{
		lock (requests)
		{
			return requests.ToArray();
		}
	}

	/// <summary>
	/// Runs frames, letting real time pass for the requests, until the condition holds.
	/// </summary>
	public static void StepUntil(Func<bool> condition)
	{
		var watch = Stopwatch.StartNew();
		while (!condition())
		{
			if (watch.Elapsed.TotalSeconds > 10)
			{
				throw new TimeoutException();
			}
			Engine.Step();
			Thread.Sleep(1);
		}
	}

	public void Dispose()
	{
		_listener.Close();
	}
}
