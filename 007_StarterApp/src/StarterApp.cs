/*
 * Program entry point that rebuilds the command line, lets the updater handle restart or reset
 * flags, then launches through the updater. If that launch throws, it logs a warning, starts the
 * first matching .bin file in the startup folder with the same arguments, and shows a message box
 * if that also fails.
 */
using ALS.IO;
using ALS.Updater;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace StarterApp
{
	class StarterApp
	{
		[STAThread]
		static void Main(string[] args)
		{
			string Args = "";
			foreach (string arg in args)
			{
				// Each argument is quoted and space-separated, so {a, "b c"} becomes "a" "b c".
				Args += "\"" + arg + "\"" + " ";
			}
			Args = Args.Trim();

			bool boolRestart;
			boolRestart = ALS.Updater.UpdaterClass.HandleALRestart(args);
			// The reset check comes first in the OR, so it runs even when the restart check
			// already returned true.
			boolRestart = UpdaterClass.HandleProfUISReset(args) || boolRestart;

			if (boolRestart)
			{
				// After a restart or reset, the original arguments are not forwarded.
				Args = "";
			}

			try
			{
				ALS.Updater.Updater.StartJaldara(Args);
			}
			catch (Exception _ex)
			{
				Log.Warning(_ex.Message, Log.Level.Normal, true);

				string strPath = "";
				string strDllPath = "";

				strDllPath = System.Windows.Forms.Application.StartupPath + "\\";

				try
				{
					DirectoryInfo d = new DirectoryInfo(strDllPath);
					FileInfo[] Files = d.GetFiles("renberen*.bin");
					if (Files.Length != 0)
					{
						strPath = Files[0].FullName;

					}

					Process extProcess = new Process();
					extProcess.StartInfo.UseShellExecute = false;
					extProcess.StartInfo.FileName = strPath;

					extProcess.StartInfo.Arguments = Args;
					extProcess.Start();

				}
				catch (DirectoryNotFoundException)
				{
					Log.Error("DirectoryNotFoundException caught at Main(), installation path not found: " + strDllPath, true);
					MessageBox.Show("The installation is corrupted, the installation path not found. Please try reinstalling the program!");
				}
				catch (InvalidOperationException)
				{
					// Process.Start throws this when no .bin matched and strPath is still empty.
					Log.Error("InvalidOperationException caught at Main(), .bin file not found under " + strDllPath, true);
					MessageBox.Show("The installation is corrupted, .bin file not found. Please try reinstalling the program!");
				}
				catch (Exception e)
				{
					Log.Error("Exception caught at Main() " + e.Message, true);
					MessageBox.Show("The installation is corrupted. Please try reinstalling the program!");
				}
			}
		}
	}
}
