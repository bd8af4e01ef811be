/*
 * Holds the browser reference for data binding and sends user authentication and charge requests
 * to a web API, reporting each outcome through a callback. Property setters go through setNotify,
 * which raises PropertyChanged only when the stored value actually changes. Auth and Charge each
 * fill a string dictionary of form fields. They pass it with a relative path to the client built
 * in the constructor, then branch on the status field of the reply.
 */
namespace NorleVia.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using CefSharp;
    using CefSharp.Wpf;
    using NorleVia.Util;


    public class MainModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Wraps the shared extension so setters pass this class's own event handler, and the
        /// compiler fills in the calling property's name.
        /// </summary>
        protected bool setNotify<T>(ref T field, T value, [CallerMemberName] String propertyName = "")
        {
            return this.SetNotify(PropertyChanged, ref field, value, propertyName);
        }

        private IWpfWebBrowser _browser;
        public IWpfWebBrowser Browser
        {
            get { return this._browser; }
            // Assigning a browser equal to the current one stores nothing and raises no
            // notification.
            set { setNotify(ref _browser, value); }
        }

        /// <summary>
        /// Created once in the constructor and used by both requests; the paths given to Execute
        /// are relative to its base address.
        /// </summary>
        public ApiWebClientAsync httpsAsync;

        public MainModel()
        {
            this.httpsAsync = new ApiWebClientAsync(new Uri("https://api.sample-service.example/"));
        }

        public void Auth( string username, Action<bool, object> onResponse )
        {
            Dictionary<String,String> data = new Dictionary<String,String>();

            try
            {
                data[ "username" ] = username;

                dynamic jsonResponse = this.httpsAsync.Execute( "client5/cash/user/", data );

                // Only the exact status "success" counts as success; any other value takes the
                // failure branch and still hands back the response payload.
                if( jsonResponse.status == "success" )
                {
                    onResponse.Invoke( true, jsonResponse.response );
                }
                else
                {
                    onResponse.Invoke( false, jsonResponse.response );
                }
            }
            catch( Exception )
            {
            }
        }

        public void Charge( string username, NorleVia.Util.Token token, UInt32 addit, Action<bool, UInt32> onResponse )
        {
            Dictionary<String, String> data = new Dictionary<String, String>();

            try
            {
                data[ "username" ] = username;
                // A new token string is generated for every charge call.
                data[ "token" ] = token.Generate();
                data[ "addit" ] = addit.ToString();

                dynamic jsonResponse = this.httpsAsync.Execute( "client5/cash/charge/", data );

                if( jsonResponse.status == "success" )
                {
                    // The balance goes through a string before parsing, so numeric or string JSON
                    // both work. A negative or non-numeric value throws and lands in the catch.
                    onResponse.Invoke( true, UInt32.Parse( Convert.ToString( jsonResponse.response.balance ) ) );
                }
                else
                {
                    // Failure reports a balance of 0, both here and in the catch below.
                    onResponse.Invoke( false, 0 );
                }
            }
            catch( Exception )
            {
                // Any exception, including a failed parse of the balance, ends here as a failed
                // charge.
                onResponse.Invoke( false, 0 );
            }
        }
    }
}
