// Stand-in for the CefSharp.Wpf browser (a renderer, not rebuilt here): only the members the
// program calls, with plain bodies. Put the real CefSharp in its place to run the kiosk.
using System.Windows;

namespace CefSharp
{
	public class CefSettings
	{
	}

	public static class Cef
	{
		public static bool Initialize(CefSettings settings)
		{
			return true;
		}
	}
}

namespace CefSharp.Wpf
{
	public interface IWpfWebBrowser
	{
	}

	/// <summary>
	/// A plain class, not a WPF control, so a field of this type still loads under Mono.
	/// </summary>
	public class ChromiumWebBrowser : IWpfWebBrowser
	{
		/// <summary>
		/// Not stored: a field of a WPF type would not load under Mono either.
		/// </summary>
		public Thickness Margin
		{
			get { return new Thickness(); }
			set { }
		}

		public string Address { get; set; }

		public void RegisterJsObject(string name, object objectToBind)
		{
		}

		public void ExecuteScriptAsync(string script)
		{
		}
	}
}
