/*
 * Starts Form1 unless another process has the same name; the list includes the current process, so
 * a length above 1 means a second copy and the program exits.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace ObveNex
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			Process[] processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
			if(processes.Length > 1){
				MessageBox.Show("Can not start more than one.");
				return;
        	}
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}
	}
}
