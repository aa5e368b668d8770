using System;
using System.Windows.Forms;

namespace AlriNor
{
	static class Program
	{
		/// <summary>
		/// Starts the main window; the argument "normal" skips the settings saved in the registry.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1(args));
		}
	}
}
