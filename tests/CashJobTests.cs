/*
 * Each test gets a new local CashServer on a free loopback port, with one member "member" holding
 * 5000, and points the model's async client at it. The tests drive login, transactions and charges
 * through Context and MainModel, and check the results and the cashier calls. Some tests dispose
 * the server partway through so that the service can't be reached.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using NorleVia.Model;
using NorleVia.Util;
using Xunit;

namespace NorleVia.Tests
{
	public class CashJobTests : IDisposable
	{
		private readonly CashServer.CashServer _server;

		private readonly MainModel _model = new MainModel();

		private readonly Context _context;

		public CashJobTests()
		{
			int port = FreePort();
			_server = new CashServer.CashServer(port);
			_server.AddMember("member", 5000);
			_model.httpsAsync = new ApiWebClientAsync(new Uri(string.Format("http://127.0.0.1:{0}/", port)));
			_context = new Context(null, _model);
			Native.SetCashierPort("COM3");
		}

		public void Dispose()
		{
			_server.Dispose();
		}

		/// <summary>
		/// Binding port 0 lets the system choose a free port. The listener is then stopped so that
		/// CashServer can bind the same number.
		/// </summary>
		private static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private bool Login(string id)
		{
			_context.setId(id);
			return _context.auth();
		}

		private List<string> Charge(Token token, uint amount)
		{
			var results = new List<string>();
			// Each callback is recorded as "success,balance". The list is returned as soon as
			// Charge returns, so the asserts see only the callbacks made before then.
			_model.Charge(_context.Username, token, amount, (success, balance) => results.Add(success + "," + balance));
			return results;
		}

		[Fact]
		public void LoginGivesTheBalanceOfAKnownMember()
		{
			Assert.True(Login("member"));
			Assert.Equal(5000, _context.Addit);
		}

		[Fact]
		public void UnknownMemberCannotLogInNorStartATransaction()
		{
			Assert.True(Login("member"));
			Assert.False(Login("stranger"));
			Assert.False(_context.start_transaction());
		}

		[Fact]
		public void LoginFailsWhenTheServiceIsUnreachable()
		{
			// Closing the listener makes later requests fail to connect.
			_server.Dispose();

			Assert.False(Login("member"));
		}

		[Fact]
		public void TransactionStartsAfterLoginAndItsEndClosesTheCashier()
		{
			Assert.True(Login("member"));
			Assert.True(_context.start_transaction());

			_context.end_transaction();

			Assert.False(Native.StartTransaction());
		}

		[Fact]
		public void TransactionDoesNotStartWithoutAPort()
		{
			Native.SetCashierPort("");

			Assert.True(Login("member"));
			Assert.False(_context.start_transaction());
		}

		[Fact]
		public void NotesInARowAreChargedAlongTheTokenChain()
		{
			Assert.True(Login("member"));

			// The server adds each amount to the balance: 5000 + 1000 = 6000, then 6000 + 5000 =
			// 11000. It accepts a charge only if the token sent is the SHA-256 link after the one
			// it holds, so the second charge passes only if UserToken has moved along the chain.
			Assert.Equal(new[] { "True,6000" }, Charge(_context.UserToken, 1000));
			Assert.Equal(new[] { "True,11000" }, Charge(_context.UserToken, 5000));
		}

		[Fact]
		public void ChargeTheServerRefusesReportsFalseAndZero()
		{
			Assert.True(Login("member"));

			// This token is not the next link of the chain, so the server answers "fail". After
			// the server is disposed, even the member's own token fails.
			Assert.Equal(new[] { "False,0" }, Charge(Token.Create("not the member's token"), 1000));

			_server.Dispose();
			Assert.Equal(new[] { "False,0" }, Charge(_context.UserToken, 1000));
		}
	}
}
