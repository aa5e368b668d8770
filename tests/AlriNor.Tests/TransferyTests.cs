using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static AlriNor.Tests.Pomocnik;

namespace AlriNor.Tests
{
	/// <summary>Download, upload and firmware update against the FTP side of the stand-in.</summary>
	[Collection("okno")]
	public class TransferyTests
	{
		/// <summary>
		/// Casting 0 to 299 to byte wraps, giving 0 to 255 and then 0 to 43, so every byte value,
		/// CR and LF included, travels in each transfer.
		/// </summary>
		private static readonly byte[] dane=Enumerable.Range(0, 300).Select(i => (byte) i).ToArray();

		/// <summary>
		/// Creates the parent folders first, so nested paths such as ADS/sub can be written.
		/// </summary>
		private static void plik(string sciezka, byte[] zawartosc)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(sciezka));
			File.WriteAllBytes(sciezka, zawartosc);
		}

		/// <summary>
		/// Builds the step that answers the Wysylka dialog: it ticks the given indexes and presses
		/// Send. The facts below show index 0 sending ADS, 3 sending SKINS and 4 sending
		/// BASE_OFFLINE; with no index, nothing is ticked.
		/// </summary>
		private static Action<Wysylka> wybierz(params int[] katalogi)
		{
			return w =>
			{
				foreach(var i in katalogi)
					Pole<CheckBox[]>(w, "katalogi")[i].Checked=true;
				Kliknij(w, "pWyslij");
			};
		}

		[Fact]
		public void Pobranie_statystyk_z_zaznaczonej_sprawdzarki()
		{
			UsunKatalogi();
			using(var stub=new Stub())
			{
				File.WriteAllBytes(Path.Combine(stub.Ftp, "stats.txt"), dane);
				ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"), Wiersz("SPR", "127.000.000.002", "BB", "b"));
				NaWatkuUI(() =>
				{
					var okno=OtworzOkno();
					// Row 1 is unticked, so the second checker is skipped and no folder named by
					// its IP is made.
					Lista(okno).Rows[1].Cells[4].Value=false;
					Kliknij(okno, "pPobierz");
					// Status waits for the worker threads to end before reading the row's tooltip.
					Assert.Equal(Texts.getValue("operationSuccess"), Status(okno, 0));
					Assert.Contains("Pobrano 300 bajtów", Pole<RichTextBox>(okno, "log").Text);
					okno.Close();
				});
				// The local folder name is the IP exactly as the list holds it, zero padding
				// included.
				Assert.Equal(dane, File.ReadAllBytes(Path.Combine(Katalog, "127.000.000.001", "stats.txt")));
				Assert.False(Directory.Exists(Path.Combine(Katalog, "127.000.000.002")));
			}
		}

		[Fact]
		public void Pobranie_statystyk_bledy()
		{
			UsunKatalogi();
			using(var stub=new Stub())
			{
				File.WriteAllBytes(Path.Combine(stub.Ftp, "stats.txt"), dane);
				// Both rows use one address, but the first has a wrong password. Its login fails
				// after PASS, while the second row still succeeds.
				ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a", "zle"), Wiersz("SPR", "127.000.000.001", "BB", "b"));
				NaWatkuUI(() =>
				{
					var okno=OtworzOkno();
					Kliknij(okno, "pPobierz");
					Assert.Equal(Texts.getValue("operationError"), Status(okno, 0));
					Assert.Equal(Texts.getValue("operationSuccess"), Status(okno, 1));
					// The logged error puts Connect's message in parentheses after the address,
					// ending with the user name admin.
					Assert.Contains(Texts.getValue("errorLoggingTo")+"127.000.000.001 ("+Texts.getValue("incorrectPass")+"admin)",
						Pole<RichTextBox>(okno, "log").Text);

					// With every row unticked, download only shows chooseCheckersForStats, which
					// the step answers with OK.
					Kliknij(okno, "pOdznacz");
					using(var odp=new Odpowiedzi().Komunikat(Texts.getValue("chooseCheckersForStats")))
					{
						Kliknij(okno, "pPobierz");
						Assert.True(odp.Wykonane);
					}
					okno.Close();
				});
			}
		}

		[Fact]
		public void Przeslanie_danych_wybranych_katalogow()
		{
			UsunKatalogi();
			// BASE_OFFLINE holds towary.txt beside inne.txt, and ADS has one file directly in it
			// and one in a subfolder.
			plik(Path.Combine(Katalog, "ADS", "a.bmp"), dane);
			plik(Path.Combine(Katalog, "ADS", "sub", "b.bmp"), dane);
			plik(Path.Combine(Katalog, "SKINS", "s.xml"), dane);
			plik(Path.Combine(Katalog, "BASE_OFFLINE", "towary.txt"), dane);
			plik(Path.Combine(Katalog, "BASE_OFFLINE", "inne.txt"), dane);
			using(var stub=new Stub())
			{
				// ADS already exists on the checker, while ADS/sub does not, so the upload meets
				// both cases.
				Directory.CreateDirectory(Path.Combine(stub.Ftp, "ADS"));
				ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"));
				NaWatkuUI(() =>
				{
					var okno=OtworzOkno();
					using(var odp=new Odpowiedzi().Gdy(wybierz(0, 4)))
					{
						Kliknij(okno, "pPrzeslij");
						Assert.True(odp.Wykonane);
					}
					Assert.Equal(Texts.getValue("operationSuccess"), Status(okno, 0));
					okno.Close();
				});
				Assert.Equal(dane, File.ReadAllBytes(Path.Combine(stub.Ftp, "ADS", "a.bmp")));
				Assert.Equal(dane, File.ReadAllBytes(Path.Combine(stub.Ftp, "ADS", "sub", "b.bmp")));
				// Only towary.txt goes up from BASE_OFFLINE; inne.txt stays local.
				Assert.Equal(new[] { "towary.txt" }, Directory.GetFiles(Path.Combine(stub.Ftp, "BASE_OFFLINE")).Select(Path.GetFileName));
				// SKINS was not ticked, so not even its folder is made on the checker.
				Assert.False(Directory.Exists(Path.Combine(stub.Ftp, "SKINS")));
			}
		}

		[Fact]
		public void Przerwanie_wysylki_i_wyjscie_odmowione_w_trakcie()
		{
			UsunKatalogi();
			// 800 small files in two subfolders keep the SKINS upload running long enough to act
			// during it.
			for(int i=0; i<400; i++)
			{
				plik(Path.Combine(Katalog, "SKINS", "a", "s"+i+".xml"), dane);
				plik(Path.Combine(Katalog, "SKINS", "b", "s"+i+".xml"), dane);
			}
			plik(Path.Combine(Katalog, "BASE_OFFLINE", "towary.txt"), dane);
			using(var stub=new Stub())
			{
				ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"));
				NaWatkuUI(() =>
				{
					var okno=OtworzOkno();
					string przycisk=null;
					// The steps are taken in order. Send with nothing ticked gets noDataSelected,
					// and the next dialog gets SKINS ticked. With the main window on top during
					// the upload, the step reads the pClose caption, asks to quit and then presses
					// abort. The quit click waits in its waitForTheCommToEnd message until the
					// last step answers it, and only then is pClose pressed.
					using(var odp=new Odpowiedzi()
						.Gdy(wybierz())
						.Komunikat(Texts.getValue("noDataSelected"))
						.Gdy(wybierz(3))
						.Gdy<Form1>(f =>
						{
							przycisk=Pole<Button>(f, "pClose").Text;
							Kliknij(f, "koniecToolStripMenuItem");
							Kliknij(f, "pClose");
						})
						.Komunikat(Texts.getValue("waitForTheCommToEnd")))
					{
						// The first click ends at noDataSelected. The second starts the SKINS
						// upload, which the last two steps act on.
						Kliknij(okno, "pPrzeslij");
						Kliknij(okno, "pPrzeslij");
						Assert.True(odp.Wykonane);
					}
					// pClose reads abort while sending and hideButton afterwards, and refusing to
					// quit leaves the window open.
					Assert.Equal(Texts.getValue("abort"), przycisk);
					Assert.False(okno.IsDisposed);
					Assert.Contains(Texts.getValue("waitForCurrOps"), Pole<RichTextBox>(okno, "log").Text);
					Assert.Equal(Texts.getValue("hideButton"), Pole<Button>(okno, "pClose").Text);

					// After the abort, a new upload of BASE_OFFLINE still runs and ends with
					// success.
					using(var odp=new Odpowiedzi().Gdy(wybierz(4)))
						Kliknij(okno, "pPrzeslij");
					Assert.Equal(Texts.getValue("operationSuccess"), Status(okno, 0));
					okno.Close();
				});
				// Some but not all of the 800 files arrived, since the abort came mid-upload.
				Assert.InRange(Directory.GetFiles(Path.Combine(stub.Ftp, "SKINS"), "*", SearchOption.AllDirectories).Length, 1, 799);
				// Stopped inside one subfolder, the other one is not made inside it.
				Assert.All(Directory.GetDirectories(Path.Combine(stub.Ftp, "SKINS")), k => Assert.Empty(Directory.GetDirectories(k)));
				Assert.True(File.Exists(Path.Combine(stub.Ftp, "BASE_OFFLINE", "towary.txt")));
			}
		}

		[Fact]
		public void Aktualizacja_firmware_dowolna_wielkosc_liter()
		{
			// The upper-case name SPT5.BIN is accepted and stored on the checker under the same
			// name.
			var firmware=Path.Combine(Path.GetTempPath(), "SPT5.BIN");
			File.WriteAllBytes(firmware, dane);
			using(var stub=new Stub())
			{
				ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"));
				NaWatkuUI(() =>
				{
					var okno=OtworzOkno();
					// Gdy<Form> fits whatever form is on top, here the open file dialog, and the
					// path is typed into it.
					using(var odp=new Odpowiedzi().Gdy<Form>(f => WybierzPlik(Pole<OpenFileDialog>(okno, "ofd"), firmware)))
					{
						Kliknij(okno, "aktualizacjaFirmwareuToolStripMenuItem");
						Assert.True(odp.Wykonane);
					}
					Assert.Equal(Texts.getValue("operationSuccess"), Status(okno, 0));
					Assert.Equal(dane, File.ReadAllBytes(Path.Combine(stub.Ftp, "SPT5.BIN")));

					// A checker without checker_ftp gets the error status; the program goes on.
					Directory.Delete(stub.Ftp, true);
					// Same window and file again, after checker_ftp was deleted on the checker
					// side.
					using(var odp=new Odpowiedzi().Gdy<Form>(f => WybierzPlik(Pole<OpenFileDialog>(okno, "ofd"), firmware)))
						Kliknij(okno, "aktualizacjaFirmwareuToolStripMenuItem");
					Assert.Equal(Texts.getValue("operationError"), Status(okno, 0));
					okno.Close();
				});
			}
		}

		[Fact]
		public void Aktualizacja_firmware_odmawia_zlej_nazwy_braku_pliku_i_braku_zaznaczenia()
		{
			// spt6.bin is refused with wrongFile, and the path to spt4.bin, which does not exist,
			// is refused with fileNotExists.
			var zly=Path.Combine(Path.GetTempPath(), "spt6.bin");
			File.WriteAllBytes(zly, dane);
			using(var stub=new Stub())
			{
				ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"));
				NaWatkuUI(() =>
				{
					var okno=OtworzOkno();
					var ofd=Pole<OpenFileDialog>(okno, "ofd");
					using(var odp=new Odpowiedzi()
						.Gdy<Form>(f => WybierzPlik(ofd, zly)).Komunikat(Texts.getValue("wrongFile"))
						.Gdy<Form>(f => WybierzPlik(ofd, "/nie/ma/spt4.bin")).Komunikat(Texts.getValue("fileNotExists"))
						.Komunikat(Texts.getValue("checkCheckers")))
					{
						// Three menu clicks give, in turn, the wrong name, the missing file and,
						// with all rows unticked, checkCheckers. Each one ends at its message.
						Kliknij(okno, "aktualizacjaFirmwareuToolStripMenuItem");
						Kliknij(okno, "aktualizacjaFirmwareuToolStripMenuItem");
						Kliknij(okno, "pOdznacz");
						Kliknij(okno, "aktualizacjaFirmwareuToolStripMenuItem");
						Assert.True(odp.Wykonane);
					}
					okno.Close();
				});
				// None of the refused runs sends anything, so checker_ftp stays empty.
				Assert.Empty(Directory.GetFileSystemEntries(stub.Ftp));
			}
		}
	}
}
