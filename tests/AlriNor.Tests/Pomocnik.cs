using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace AlriNor.Tests
{
	/// <summary>
	/// Drives the program as a user would: Form1 created as Program creates it, on a UI thread of
	/// its own, with the modal dialogs answered by a WinForms timer. The list file and the data
	/// folders lie beside the running exe, which under dotnet test is the test host.
	/// </summary>
	static class Pomocnik
	{
		public const string HASLO="<default-password>";

		public static string Katalog { get { return Application.StartupPath; } }

		public static string Wiersz(string typ, string ip, string mac, string opis, string haslo=HASLO)
		{
			return string.Join("\0", typ, ip, mac, "admin", haslo, opis, "000.000.000.000", "000.000.000.000", "255.000.000.000");
		}

		public static void ZapiszListe(params string[] wiersze)
		{
			File.WriteAllText(Path.Combine(Katalog, "alrinor.txt"), string.Join("\n", wiersze)+"\n");
		}

		/// <summary>Removes the data folders and download folders the program made beside the exe.</summary>
		public static void UsunKatalogi()
		{
			foreach(var katalog in new[] { "ADS", "ADS_WAV", "CONFIG", "SKINS", "BASE_OFFLINE", "127.000.000.001", "127.000.000.002" })
			{
				if(Directory.Exists(Path.Combine(Katalog, katalog)))
					Directory.Delete(Path.Combine(Katalog, katalog), true);
			}
		}

		public static T Pole<T>(object o, string nazwa)
		{
			var typ=o.GetType();
			while(typ.GetField(nazwa, BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance)==null)
				typ=typ.BaseType;
			return (T) typ.GetField(nazwa, BindingFlags.NonPublic|BindingFlags.Public|BindingFlags.Instance).GetValue(o);
		}

		public static void Kliknij(object o, string nazwa)
		{
			var pole=Pole<object>(o, nazwa);
			if(pole is ToolStripItem)
				((ToolStripItem) pole).PerformClick();
			else
				((Button) pole).PerformClick();
		}

		/// <summary>Raises a key event on a control, as the keyboard would, and hands back its arguments.</summary>
		public static KeyEventArgs Klawisz(Control c, string zdarzenie, Keys klawisz)
		{
			var argumenty=new KeyEventArgs(klawisz);
			typeof(Control).GetMethod(zdarzenie, BindingFlags.NonPublic|BindingFlags.Instance)
				.Invoke(c, new object[] { argumenty });
			return argumenty;
		}

		public static void NaWatkuUI(Action akcja)
		{
			Exception blad=null;
			var watek=new Thread(() =>
			{
				try
				{
					akcja();
				}
				catch(Exception e)
				{
					blad=e;
				}
			});
			watek.SetApartmentState(ApartmentState.STA);
			watek.Start();
			Assert.True(watek.Join(TimeSpan.FromMinutes(3)), "the UI thread did not finish");
			if(blad!=null)
				throw new Exception("UI thread: "+blad.Message, blad);
		}

		/// <summary>Opens the main window as Program does and lets it load.</summary>
		public static Form1 OtworzOkno(params string[] args)
		{
			// As under a debugger on Windows: a control touched from a worker thread throws.
			Control.CheckForIllegalCrossThreadCalls=true;
			var okno=new Form1(args.Length>0 ? args : new[] { "normal" });
			okno.Show();
			Application.DoEvents();
			return okno;
		}

		public static DataGridView Lista(Form okno, string nazwa="lista")
		{
			return Pole<DataGridView>(okno, nazwa);
		}

		public static string Status(Form1 okno, int wiersz)
		{
			// A worker sets its last status through the UI thread after it is marked finished.
			foreach(var watek in Pole<Thread[]>(okno, "watki") ?? new Thread[0])
				while(watek!=null&&watek.IsAlive)
					Application.DoEvents();
			return Lista(okno).Rows[wiersz].Cells[2].ToolTipText;
		}

		/// <summary>Types a path into the file dialog and presses its Open button.</summary>
		public static void WybierzPlik(FileDialog dialog, string sciezka)
		{
			Pole<ComboBox>(dialog, "fileNameComboBox").Text=sciezka;
			Pole<Button>(dialog, "openSaveButton").PerformClick();
		}
	}

	/// <summary>
	/// The price-checker stand-in (stubs/sprawdzarka.py) on loopback, serving a fresh folder whose
	/// checker_ftp/ is Ftp; it is stopped and the folder removed on Dispose.
	/// </summary>
	class Stub : IDisposable
	{
		public readonly string Folder=Path.Combine(Path.GetTempPath(), "sprawdzarka-"+Guid.NewGuid().ToString("N"));
		private readonly Process proces;

		public Stub(params string[] sprawdzarki)
		{
			var katalog=Path.GetDirectoryName(new Uri(typeof(Stub).Assembly.CodeBase).LocalPath);
			while(!File.Exists(Path.Combine(katalog, "stubs", "sprawdzarka.py")))
				katalog=Path.GetDirectoryName(katalog);
			proces=Process.Start(new ProcessStartInfo("/usr/bin/python3",
				"\""+Path.Combine(katalog, "stubs", "sprawdzarka.py")+"\" \""+Folder+"\" "+string.Join(" ", sprawdzarki)) { UseShellExecute=false });
			for(int i=0; ; i++)
			{
				try
				{
					using(new TcpClient("127.0.0.1", 21))
						break;
				}
				catch(SocketException)
				{
					Assert.True(i<100, "the stand-in did not start");
					Thread.Sleep(100);
				}
			}
		}

		public string Ftp { get { return Path.Combine(Folder, "checker_ftp"); } }

		public void Dispose()
		{
			proces.Kill();
			proces.WaitForExit();
			Directory.Delete(Folder, true);
		}
	}

	/// <summary>
	/// Answers the modal forms in order: each step waits until the form on top fits it. Message
	/// boxes are recorded in Komunikaty. What is still open when the time runs out is cancelled,
	/// so a test that waits for a form which never comes fails instead of hanging.
	/// </summary>
	class Odpowiedzi : IDisposable
	{
		private readonly System.Windows.Forms.Timer zegar=new System.Windows.Forms.Timer();
		private readonly List<KeyValuePair<Func<Form, bool>, Action<Form>>> kroki=new List<KeyValuePair<Func<Form, bool>, Action<Form>>>();
		private readonly DateTime koniec;
		private int krok;
		private Exception blad;
		private readonly HashSet<Form> widziane=new HashSet<Form>();
		public readonly List<string> Komunikaty=new List<string>();

		public Odpowiedzi(int sekundy=60)
		{
			koniec=DateTime.Now.AddSeconds(sekundy);
			zegar.Interval=50;
			zegar.Tick+=tik;
			zegar.Start();
		}

		public bool Wykonane { get { return krok>=kroki.Count; } }

		public Odpowiedzi Gdy<T>(Action<T> akcja) where T : Form
		{
			return Gdy<T>(f => true, akcja);
		}

		/// <summary>A form of type T on top for which warunek holds.</summary>
		public Odpowiedzi Gdy<T>(Func<T, bool> warunek, Action<T> akcja) where T : Form
		{
			kroki.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T&&warunek((T) f), f => akcja((T) f)));
			return this;
		}

		/// <summary>A message box whose text holds tekst, answered with odpowiedz.</summary>
		public Odpowiedzi Komunikat(string tekst, DialogResult odpowiedz=DialogResult.OK)
		{
			kroki.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(
				f => f.GetType().Name=="MessageBoxForm"&&tekstKomunikatu(f).Contains(tekst),
				f => f.DialogResult=odpowiedz));
			return this;
		}

		private static string tekstKomunikatu(Form f)
		{
			return (string) f.GetType().GetField("msgbox_text", BindingFlags.NonPublic|BindingFlags.Instance).GetValue(f);
		}

		/// <summary>The last modal form open, else the last window shown (the main window).</summary>
		private Form naWierzchu()
		{
			Form modalny=null, okno=null;
			foreach(Form f in Application.OpenForms)
			{
				if(f.Visible&&f.Modal)
					modalny=f;
				else if(f.Visible)
					okno=f;
			}
			return modalny ?? okno;
		}

		private void tik(object sender, EventArgs e)
		{
			var f=naWierzchu();
			if(f==null)
				return;
			if(f.GetType().Name=="MessageBoxForm"&&widziane.Add(f))
				Komunikaty.Add(tekstKomunikatu(f));
			if(DateTime.Now>koniec)
			{
				f.DialogResult=DialogResult.Cancel;
				return;
			}
			// The local-range question depends on this machine's own address; it is always let pass.
			if(f.GetType().Name=="MessageBoxForm"&&tekstKomunikatu(f)==Texts.getValue("outsideIP"))
			{
				f.DialogResult=DialogResult.Yes;
				return;
			}
			if(krok<kroki.Count&&kroki[krok].Key(f))
			{
				var akcja=kroki[krok++].Value;
				// Run from the message loop, not inside the tick: the timer does not tick again
				// while its handler runs, and the action may open another modal form.
				f.BeginInvoke((Action) (() =>
				{
					try
					{
						akcja(f);
					}
					catch(Exception blad)
					{
						this.blad=blad;
					}
				}));
			}
		}

		public void Dispose()
		{
			zegar.Stop();
			zegar.Dispose();
			if(blad!=null)
				throw new Exception("a step failed: "+blad.Message, blad);
		}
	}
}
