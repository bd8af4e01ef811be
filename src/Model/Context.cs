/*
 * Tracks one user's session: setId picks the user, auth stores the balance and token the model
 * returns, and only after that can start_transaction open the cashier and begin a native
 * transaction, which end_transaction closes in reverse order.
 */
using CefSharp.Wpf;
using System;

namespace NorleVia.Model
{
	public class Context
	{
		private ChromiumWebBrowser _browser;

		private MainModel _model;

		private bool _authed;

		public string Username { get; private set; }

		public int Addit { get; private set; }

		public Util.Token UserToken { get; private set; }

		public Context(ChromiumWebBrowser browser, MainModel model)
		{
			_browser = browser;
			_model = model;
			_authed = false;
		}

		/// <summary>
		/// A new user clears the auth flag, so auth must succeed again before any transaction.
		/// </summary>
		public void setId(string id)
		{
			Username = id;
			_authed = false;
		}

		public bool auth()
		{
			bool ret = false;
			// ret becomes true only if the callback has already run with success by the time Auth
			// returns.
			_model.Auth(Username, delegate(bool success, dynamic response)
			{
				if (success)
				{
					Addit = int.Parse(Convert.ToString(response.balance));
					UserToken = Util.Token.Create(Convert.ToString(response.token));
					ret = true;
					_authed = true;
				}
			});
			return ret;
		}

		public bool start_transaction()
		{
			if (!_authed)
			{
				return false;
			}
			if (!Native.OpenCashier())
			{
				return false;
			}
			if (!Native.StartTransaction())
			{
				return false;
			}
			return true;
		}

		public void end_transaction()
		{
			Native.EndTransaction();
			Native.CloseCashier();
		}
	}
}
