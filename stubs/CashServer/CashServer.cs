// Replacement for the cash service (a server that can't be had here): a small working server on
// HttpListener, bound to 127.0.0.1, that answers the two calls MainModel makes. The code that
// starts it adds the members and their balances.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace CashServer
{
	public class CashServer : IDisposable
	{
		private const string Salt = "SALT_PLACEHOLDER";

		private class Member
		{
			public int Balance;

			public string Token;
		}

		private readonly Dictionary<string, Member> _members = new Dictionary<string, Member>();

		private readonly HttpListener _listener = new HttpListener();

		public CashServer(int port)
		{
			_listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			_listener.Start();

			// GetContext throws once the listener is stopped, which ends the loop.
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						Answer(_listener.GetContext());
					}
				}
				catch (Exception)
				{
				}
			}) { IsBackground = true }.Start();
		}

		public void AddMember(string username, int balance)
		{
			lock (_members)
			{
				_members[username] = new Member { Balance = balance };
			}
		}

		public void Dispose()
		{
			_listener.Close();
		}

		private void Answer(HttpListenerContext context)
		{
			var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			string path = context.Request.Url.AbsolutePath;
			JObject response = null;
			Member member;
			int addit;

			lock (_members)
			{
				if (_members.TryGetValue(form["username"] ?? "", out member))
				{
					if (path == "/client5/cash/user/")
					{
						// Each login starts a new token chain.
						member.Token = Guid.NewGuid().ToString("N");
						response = new JObject { { "balance", member.Balance }, { "token", member.Token } };
					}
					else if (path == "/client5/cash/charge/" && member.Token != null && form["token"] == Next(member.Token) && int.TryParse(form["addit"], out addit))
					{
						member.Token = form["token"];
						member.Balance += addit;
						response = new JObject { { "balance", member.Balance } };
					}
				}
			}

			var answer = new JObject { { "status", response != null ? "success" : "fail" }, { "response", response } };
			byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString());
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>
		/// The next link of a member's chain: the lower-case hex SHA-256 of the token and the salt.
		/// </summary>
		private static string Next(string token)
		{
			var hex = new StringBuilder();
			foreach (byte b in SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(token + Salt)))
			{
				hex.Append(b.ToString("x2"));
			}
			return hex.ToString();
		}
	}
}
