/*
 * Main-window tests. Each fact writes the checker list with ZapiszListe, opens Form1 on its own
 * STA thread through NaWatkuUI, and reads or drives controls by reflection with Pole, Kliknij and
 * Klawisz. Sharing the "okno" collection with TransferyTests makes all these facts run one at a
 * time. The Okno fixture is built before the first of them and disposed after the last.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static AlriNor.Tests.Pomocnik;

namespace AlriNor.Tests
{
	/// <summary>
	/// Every test drives windows, so all of them run one after another in this collection; at the
	/// end the list file and the folders the program made beside the exe are removed.
	/// </summary>
	[CollectionDefinition("okno")]
	public class Okno : ICollectionFixture<Okno>, IDisposable
	{
		/// <summary>
		/// Runs once, before any Form1 in the collection is created, so every window's checker
		/// search sees the variable.
		/// </summary>
		public Okno()
		{
			// The checker search goes to the stand-in on this machine, never to the network.
			Environment.SetEnvironmentVariable("ALRINOR_BROADCAST", "127.0.0.1");
		}

		/// <summary>
		/// Runs after the last fact of the collection; File.Delete does not fail when the list file
		/// is already gone.
		/// </summary>
		public void Dispose()
		{
			File.Delete(Path.Combine(Katalog, "alrinor.txt"));
			UsunKatalogi();
		}
	}

	[Collection("okno")]
	public class OknoGlowneTests
	{
		[Fact]
		public void Start_wczytuje_poprawne_wiersze_i_tworzy_katalogi_danych()
		{
			// The middle line has three \0-separated fields instead of the nine Wiersz writes, so
			// only the two full rows reach the grid, in file order.
			ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"), "SPR\0tylko\0trzy", Wiersz("SPR", "127.000.000.002", "BB", "b"));
			NaWatkuUI(() =>
			{
				var okno=OtworzOkno();
				var lista=Lista(okno);
				Assert.Equal(2, lista.RowCount);
				Assert.Equal("127.000.000.001", lista.Rows[0].Cells[1].Value);
				Assert.Equal("127.000.000.002", lista.Rows[1].Cells[1].Value);
				Assert.True(Pole<Button>(okno, "pPobierz").Enabled);
				okno.Close();
			});
			// Checked after the window has closed: just opening it creates these folders beside
			// the exe.
			foreach(var katalog in new[] { "ADS", "ADS_WAV", "CONFIG", "SKINS", "BASE_OFFLINE" })
				Assert.True(Directory.Exists(Path.Combine(Katalog, katalog)), katalog);
		}

		[Fact]
		public void Pusta_lista_wylacza_przyciski()
		{
			// One line without \0 fields leaves the grid empty, and every control that needs a
			// checker is then disabled.
			ZapiszListe("zly wiersz");
			NaWatkuUI(() =>
			{
				var okno=OtworzOkno();
				Assert.Equal(0, Lista(okno).RowCount);
				Assert.False(Pole<Button>(okno, "pPobierz").Enabled);
				Assert.False(Pole<Button>(okno, "pPrzeslij").Enabled);
				Assert.False(Pole<ToolStripMenuItem>(okno, "aktualizacjaFirmwareuToolStripMenuItem").Enabled);
				okno.Close();
			});
		}

		[Fact]
		public void Zaznacz_i_odznacz_wszystkie_oraz_spacja()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"), Wiersz("SPR", "127.000.000.002", "BB", "b"));
			NaWatkuUI(() =>
			{
				var okno=OtworzOkno();
				var lista=Lista(okno);
				// Rows start ticked in column 4. pOdznacz clears both, and Space raised through
				// OnKeyUp ticks only the current row, which after loading is row 0.
				Kliknij(okno, "pOdznacz");
				Assert.False((bool) lista.Rows[0].Cells[4].Value);
				Assert.False((bool) lista.Rows[1].Cells[4].Value);
				Klawisz(lista, "OnKeyUp", Keys.Space);
				Assert.True((bool) lista.Rows[0].Cells[4].Value);
				Assert.False((bool) lista.Rows[1].Cells[4].Value);
				Kliknij(okno, "pZaznacz");
				Assert.True((bool) lista.Rows[1].Cells[4].Value);
				okno.Close();
			});
		}

		[Fact]
		public void Jezyk_zmienia_napisy_i_zostaje_w_rejestrze()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"));
			NaWatkuUI(() =>
			{
				// "start" replaces the default "normal" argument, so this window reads the
				// language saved in the registry.
				var okno=OtworzOkno("start");
				try
				{
					Kliknij(okno, "angielskiToolStripMenuItem");
					Assert.Equal("AlriNor Price checker configuration program", okno.Text);
					Assert.Equal("Download &statistics", Pole<Button>(okno, "pPobierz").Text);
					Assert.Equal("Checker's IP", Lista(okno).Columns[1].HeaderText);
					Assert.True(Pole<ToolStripMenuItem>(okno, "angielskiToolStripMenuItem").Checked);
					Kliknij(okno, "koniecToolStripMenuItem");
					// Texts.language is set back to Polish by hand, so the English title of the
					// next window can only come from the registry.
					Texts.language=Texts.polish;
					okno=OtworzOkno("start");
					Assert.Equal("AlriNor Price checker configuration program", okno.Text);
				}
				finally
				{
					// Choosing Polish in finally saves Polish again, so later facts start in
					// Polish even when an assert above failed.
					Kliknij(okno, "polskiToolStripMenuItem");
					okno.Close();
				}
				Assert.Equal("Program do obsługi sprawdzarek AlriNor", okno.Text);
			});
		}

		[Fact]
		public void O_programie_pokazuje_wersje_i_link_pocztowy()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"));
			NaWatkuUI(() =>
			{
				var okno=OtworzOkno();
				string wersja=null, link=null;
				// The menu click returns only after the about box is closed, so Wykonane is
				// checked inside using. Dispose then rethrows any failure of the step.
				using(var odp=new Odpowiedzi().Gdy<oProgramie>(f =>
				{
					wersja=Pole<Label>(f, "lWersja").Text;
					link=(string) Pole<LinkLabel>(f, "lMail").Links[0].LinkData;
					Kliknij(f, "pOK");
				}))
				{
					Kliknij(okno, "oProgramieToolStripMenuItem");
					Assert.True(odp.Wykonane);
				}
				// The version label is the version text followed by Form1.wersja. The link starts
				// with mailto: and the title part of mailtoLink, and ends with the same version.
				Assert.Equal("Wersja 1.12 z 17/01/2014", wersja);
				Assert.StartsWith("mailto:Program do obsługi sprawdzarek AlriNor<", link);
				Assert.EndsWith("wersja 1.12 z 17/01/2014", link);
				okno.Close();
			});
		}

		[Fact]
		public void Panel_logu_chowa_sie_pokazuje_zmienia_czcionke_i_barwi_bledy()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.001", "AA", "a"));
			NaWatkuUI(() =>
			{
				var okno=OtworzOkno();
				var podzial=Pole<SplitContainer>(okno, "splitContainer1");
				var panel=Pole<CheckBox>(okno, "cPanelInfo");
				var log=Pole<RichTextBox>(okno, "log");
				// pClose hides the log panel: cPanelInfo is cleared and the splitter distance
				// grows. Ticking the box brings the splitter back to within 2 pixels of where it
				// was.
				int przed=podzial.SplitterDistance;
				Kliknij(okno, "pClose");
				Assert.False(panel.Checked);
				Assert.True(podzial.SplitterDistance>przed);
				panel.Checked=true;
				Assert.InRange(podzial.SplitterDistance, przed-2, przed+2);

				float rozmiar=log.Font.Size;
				// Numeric keypad plus and minus, sent through OnKeyDown, change the log font size
				// by 1 each way.
				Klawisz(log, "OnKeyDown", Keys.Add);
				Assert.Equal(rozmiar+1, log.Font.Size);
				Klawisz(log, "OnKeyDown", Keys.Subtract);
				Assert.Equal(rozmiar, log.Font.Size);

				// zapiszLog is private, so it is called by reflection. The line with BŁĄD is red
				// at the word LOGOWANIA, while the start of the log, from the plain line, is not.
				var zapiszLog=typeof(Form1).GetMethod("zapiszLog", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance);
				zapiszLog.Invoke(okno, new object[] { "zwykla linia" });
				zapiszLog.Invoke(okno, new object[] { "BŁĄD LOGOWANIA DO 1.2.3.4" });
				log.Select(0, 3);
				Assert.NotEqual(Color.Red.ToArgb(), log.SelectionColor.ToArgb());
				log.Select(log.Text.IndexOf("LOGOWANIA"), 9);
				Assert.Equal(Color.Red.ToArgb(), log.SelectionColor.ToArgb());
				okno.Close();
			});
		}
	}
}
