/*
 * Each SettingFrm test runs in a fresh temporary folder set as the working directory, because the
 * form writes setting.txt by relative path. The folder is removed afterward. BindingTests checks
 * that setting the same browser twice on MainModel raises one Browser change.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NorleVia.Model;
using NorleVia.UI;
using Xunit;

// The cashier stand-in and the working folder are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorleVia.Tests
{
	public class SettingTests : IDisposable
	{
		private readonly string _previous = Environment.CurrentDirectory;

		public SettingTests()
		{
			// A GUID folder name keeps each test's setting.txt apart from every other test's file.
			Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
		}

		public void Dispose()
		{
			string folder = Environment.CurrentDirectory;
			// The working directory moves back before its folder is deleted.
			Environment.CurrentDirectory = _previous;
			Directory.Delete(folder, true);
		}

		[Fact]
		public void SavedSettingIsTheLineLoadSettingParses()
		{
			using (var form = new SettingFrm())
			{
				form.Show();
				// The controls are found by the Name values set in SettingFrm.
				form.Controls["port"].Text = "COM3";
				((NumericUpDown)form.Controls["hour"]).Value = 18;
				((NumericUpDown)form.Controls["minute"]).Value = 30;
				((Button)form.Controls["save"]).PerformClick();

				// The save handler closes the form after writing.
				Assert.False(form.Visible);
			}
			Assert.Equal(new[] { "COM3,18,30" }, File.ReadAllLines("setting.txt"));
		}

		[Fact]
		public void ClosingWithoutSavingWritesNothing()
		{
			using (var form = new SettingFrm())
			{
				form.Show();
				form.Close();
			}
			// Only the save button's handler writes the file.
			Assert.False(File.Exists("setting.txt"));
		}
	}

	public class BindingTests
	{
		[Fact]
		public void BrowserNotifiesOnceAndNotForAnEqualValue()
		{
			var model = new MainModel();
			var names = new System.Collections.Generic.List<string>();
			model.PropertyChanged += (s, e) => names.Add(e.PropertyName);
			var browser = new CefSharp.Wpf.ChromiumWebBrowser();

			model.Browser = browser;
			// The second assignment passes the same instance, so it must raise no event.
			model.Browser = browser;

			Assert.Equal(new[] { "Browser" }, names);
		}
	}
}
