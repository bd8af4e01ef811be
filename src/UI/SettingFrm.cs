using System.IO;
using System.Windows.Forms;

namespace NorleVia.UI
{
	/// <summary>
	/// Asks for the cashier's port and the shutdown time, and saves them to setting.txt in the
	/// working folder as the one line "port,hour,minute" that MainWindow.LoadSetting reads.
	/// </summary>
	public class SettingFrm : Form
	{
		private TextBox _port = new TextBox { Name = "port", Left = 120, Top = 12 };

		private NumericUpDown _hour = new NumericUpDown { Name = "hour", Maximum = 23, Left = 120, Top = 42, Width = 50 };

		private NumericUpDown _minute = new NumericUpDown { Name = "minute", Maximum = 59, Left = 180, Top = 42, Width = 50 };

		private Button _save = new Button { Name = "save", Text = "저장", Left = 120, Top = 76 };

		public SettingFrm()
		{
			Text = "설정";
			ClientSize = new System.Drawing.Size(260, 112);
			Controls.Add(new Label { Text = "포트", Left = 12, Top = 15 });
			Controls.Add(new Label { Text = "종료 시각", Left = 12, Top = 45 });
			Controls.AddRange(new Control[] { _port, _hour, _minute, _save });

			_save.Click += (s, e) =>
			{
				File.WriteAllText("setting.txt", string.Format("{0},{1},{2}", _port.Text, (int)_hour.Value, (int)_minute.Value));

				Close();
			};
		}
	}
}
