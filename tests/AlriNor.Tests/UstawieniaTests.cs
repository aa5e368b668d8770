/*
 * Drives the checker settings dialog through the main window's menu and checks what it writes to
 * alrinor.txt, where each line holds nine fields separated by '\0'. Each test seeds the file with
 * ZapiszListe and, where a checker must answer, opens a Stub for the test's duration. It then
 * passes wUstawieniach a chain of Odpowiedzi steps, where each Gdy acts on a dialog once it
 * appears and each Komunikat answers an expected message. The file is read back after the dialogs
 * close. The saved field order is name, IP, MAC, login, password, description, server, gateway and
 * mask.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;
using static AlriNor.Tests.Pomocnik;

namespace AlriNor.Tests
{
	/// <summary>
	/// The checker settings dialog, opened from the main window's menu, against the UDP side of
	/// the stand-in.
	/// </summary>
	[Collection("okno")]
	public class UstawieniaTests
	{
		/// <summary>
		/// A checker record given to Stub; in the saved row its MAC and IP come back as fields 2
		/// and 1, and its third, fourth and fifth values return as mask, gateway and server.
		/// </summary>
		private const string SPRAWDZARKA="00:11:22:33:44:55,127.000.000.001,255.000.000.000,127.000.000.254,127.000.000.001,1001";

		private static string[][] plikListy()
		{
			// Splits each saved line on '\0' so a test can index fields by position.
			return File.ReadAllLines(Path.Combine(Katalog, "alrinor.txt")).Select(l => l.Split('\0')).ToArray();
		}

		private static DataGridView lista(Form u)
		{
			return Lista(u, "listaSprawdzarek");
		}

		private static bool gotowe(ustawienia u)
		{
			// Used as a wait condition, so the step fires only after a search or network change
			// has finished.
			return !Pole<bool>(u, "trwaWykrywanie");
		}

		private static Action<daneSprawdzarki> wpisz(string ip, string opis="")
		{
			return d =>
			{
				// Fills the add-checker dialog and confirms it, shared by tests that add several
				// addresses in a row.
				Pole<poleIP>(d, "tIP").Text=ip;
				Pole<TextBox>(d, "tOpis").Text=opis;
				Kliknij(d, "pDodaj");
			};
		}

		private static void wpiszOpis(ustawienia u, string opis)
		{
			// Column 1 holds the description; the edit must be ended so the value is committed to
			// the cell before OK reads it.
			lista(u).CurrentCell=lista(u).Rows[0].Cells[1];
			lista(u).BeginEdit(true);
			lista(u).EditingControl.Text=opis;
			lista(u).EndEdit();
		}

		/// <summary>
		/// Opens the main window, then Program → Ustawienia sprawdzarek, answers it with the steps
		/// until it closes, and hands the main window to potem before closing it.
		/// </summary>
		private static Odpowiedzi wUstawieniach(Func<Odpowiedzi> kroki, Action<Form1> potem=null)
		{
			// Declared outside the lambda so the answers can be returned after the UI-thread work
			// finishes.
			Odpowiedzi odp=null;
			NaWatkuUI(() =>
			{
				var okno=OtworzOkno();
				// The using disposes the answers even when the assertion inside fails.
				using(odp=kroki())
				{
					Kliknij(okno, "ustawieniaToolStripMenuItem");
					Assert.True(odp.Wykonane);
				}
				// Runs after the settings dialog has closed, so it sees the list the main window
				// reloaded.
				potem?.Invoke(okno);
				okno.Close();
			});
			return odp;
		}

		[Fact]
		public void OK_zapisuje_liste_pytajac_raz_o_powtorzony_IP_i_okno_glowne_ja_wczytuje()
		{
			// Three rows share one IP, yet the test expects a single duplicate question, not one
			// per extra row.
			ZapiszListe(Wiersz("SPR", "127.000.000.003", "CC", "c"), Wiersz("SPR", "127.000.000.003", "AA", "a"), Wiersz("SPR", "127.000.000.003", "BB", "b"));
			var odp=wUstawieniach(() => new Odpowiedzi()
				.Gdy<ustawienia>(u =>
				{
					Assert.Equal(3, lista(u).RowCount);
					Assert.Equal("Status", lista(u).Columns[2].HeaderText);
					Kliknij(u, "pOK");
				})
				.Komunikat(Texts.getValue("manyCheckersError"), DialogResult.Yes),
				okno => Assert.Equal(3, Lista(okno).RowCount));
			Assert.Single(odp.Komunikaty);
			var linie=plikListy();
			Assert.Equal(3, linie.Length);
			// Every saved line must keep all nine fields, even where a value is empty.
			Assert.All(linie, l => Assert.Equal(9, l.Length));
			// Fields a test does not set get defaults here: login "admin", password HASLO, zero
			// server and gateway, and mask 255.000.000.000.
			Assert.Equal(new[] { "SPR", "127.000.000.003", "CC", "admin", HASLO, "c", "000.000.000.000", "000.000.000.000", "255.000.000.000" },
				linie.Single(l => l[2]=="CC"));
		}

		[Fact]
		public void Anuluj_i_odmowa_przy_powtorzonym_IP_nie_zmieniaja_pliku()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.003", "AA", "a"), Wiersz("SPR", "127.000.000.003", "BB", "b"));
			// The whole text is kept so that any rewrite, even with equal rows, would fail the
			// comparison.
			var przed=File.ReadAllText(Path.Combine(Katalog, "alrinor.txt"));
			wUstawieniach(() => new Odpowiedzi()
				.Gdy<ustawienia>(u =>
				{
					wpiszOpis(u, "zmieniony");
					Kliknij(u, "pOK");
				})
				.Komunikat(Texts.getValue("manyCheckersError"), DialogResult.No)
				.Gdy<ustawienia>(u => Kliknij(u, "pAnuluj")));
			Assert.Equal(przed, File.ReadAllText(Path.Combine(Katalog, "alrinor.txt")));
		}

		[Fact]
		public void Opis_wpisany_w_tabeli_zostaje_zapisany()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.003", "AA", "a"));
			wUstawieniach(() => new Odpowiedzi().Gdy<ustawienia>(u =>
			{
				wpiszOpis(u, "kasa 2");
				Kliknij(u, "pOK");
			}));
			// Field 5 is the description.
			Assert.Equal("kasa 2", plikListy()[0][5]);
		}

		[Fact]
		public void Dodanie_sprawdzarki_ktora_odpowiada()
		{
			ZapiszListe();
			using(new Stub(SPRAWDZARKA))
			{
				wUstawieniach(() => new Odpowiedzi()
					.Gdy<ustawienia>(u => Kliknij(u, "pDodaj"))
					.Gdy(wpisz("127.000.000.001", "kasa"))
					.Gdy<ustawienia>(u => gotowe(u)&&lista(u).RowCount==1, u => Kliknij(u, "pOK")),
					okno => Assert.Equal("SPR", Lista(okno).Rows[0].Cells[0].Value));
			}
			// Name "SPR" and the network fields come from the checker's answer, and description
			// "kasa" comes from the add dialog.
			Assert.Equal(new[] { "SPR", "127.000.000.001", "00:11:22:33:44:55", "admin", HASLO, "kasa", "127.000.000.001", "127.000.000.254", "255.000.000.000" },
				plikListy()[0]);
		}

		[Fact]
		public void Dodanie_odrzuca_zle_adresy_a_bez_odpowiedzi_dodaje_nieznana()
		{
			ZapiszListe();
			using(new Stub(SPRAWDZARKA))
			{
				wUstawieniach(() => new Odpowiedzi()
					.Gdy<ustawienia>(u => Kliknij(u, "pDodaj"))
					.Gdy(wpisz("000.000.000.001")).Komunikat(Texts.getValue("wrongAddress"))
					.Gdy(wpisz("127.256.000.001")).Komunikat(Texts.getValue("wrongValue")+"256")
					.Gdy(wpisz("224.000.000.001")).Komunikat(Texts.getValue("dClassIP"))
					.Gdy(wpisz("240.000.000.001")).Komunikat(Texts.getValue("eClassIP"))
					.Gdy(wpisz("127.000.000.009")).Komunikat(Texts.getValue("pcNotAnsweredError"))
					.Gdy<ustawienia>(u => Kliknij(u, "pOK")),
					okno => Assert.Equal("???", Lista(okno).Rows[0].Cells[0].Value));
			}
			// With no answer the row is still saved, named "???" and with an empty MAC.
			Assert.Equal(new[] { "???", "127.000.000.009", "" }, plikListy().Single().Take(3));
		}

		[Fact]
		public void Pole_IP_wypelnia_stale_miejsca_kropka_dopelnia_grupe_backspace_zeruje()
		{
			ZapiszListe();
			string tekst=null, poKropkach=null;
			wUstawieniach(() => new Odpowiedzi()
				.Gdy<ustawienia>(u => Kliknij(u, "pDodaj"))
				.Gdy<daneSprawdzarki>(d =>
				{
					var ip=Pole<poleIP>(d, "tIP");
					// Expected trace: 1,9,2 fill "192"; Back clears the last place to leave "19";
					// the dot pads it to "019"; 7 then Decimal gives "007"; 1 fills the first
					// place of group three as "100".
					foreach(var k in new[] { Keys.D1, Keys.D9, Keys.D2, Keys.Back, Keys.OemPeriod, Keys.NumPad7, Keys.Decimal, Keys.D1 })
						Klawisz(ip, "OnKeyDown", k);
					tekst=ip.Text;
					// Shift or Ctrl with a key would type or paste free characters.
					Assert.True(Klawisz(ip, "OnKeyDown", Keys.Shift|Keys.D1).SuppressKeyPress);
					Assert.True(Klawisz(ip, "OnKeyDown", Keys.Control|Keys.V).SuppressKeyPress);
					// The caret on a dot, where a mouse can put it: a separator ends that group, a
					// digit goes into the next group.
					foreach(var miejsce in new[] { 3, 7, 11 })
					{
						ip.Select(miejsce, 0);
						Klawisz(ip, "OnKeyDown", Keys.OemPeriod);
						// Dots sit at 3, 7 and 11 in "ddd.ddd.ddd.ddd", so a separator there moves
						// the caret one step into the next group.
						Assert.Equal(miejsce+1, ip.SelectionStart);
					}
					ip.Select(7, 0);
					Klawisz(ip, "OnKeyDown", Keys.D5);
					poKropkach=ip.Text;
					Kliknij(d, "pAnuluj");
				})
				.Gdy<ustawienia>(u => Kliknij(u, "pAnuluj")));
			Assert.Equal("019.007.100.000", tekst);
			// With the caret at 7, digit 5 lands in the first place of group three, turning "100"
			// into "500".
			Assert.Equal("019.007.500.000", poKropkach);
		}

		[Fact]
		public void Wykrycie_odbudowuje_liste_z_opisami_po_MAC()
		{
			// The first row's MAC matches the checker's answer, so its description survives the IP
			// change; the "FF" row gets no answer and is dropped.
			ZapiszListe(Wiersz("SPR", "127.000.000.005", "00:11:22:33:44:55", "stara"), Wiersz("SPR", "127.000.000.006", "FF", "zniknie"));
			using(new Stub(SPRAWDZARKA, "66:77:88:99:AA:BB,127.000.000.002"))
			{
				wUstawieniach(() => new Odpowiedzi()
					.Gdy<ustawienia>(u => Kliknij(u, "pWykryj"))
					.Gdy<ustawienia>(u => gotowe(u)&&lista(u).RowCount==2, u => Kliknij(u, "pOK")));
			}
			var linie=plikListy();
			Assert.Equal(new[] { "127.000.000.001", "127.000.000.002" }, linie.Select(l => l[1]));
			Assert.Equal(new[] { "00:11:22:33:44:55", "66:77:88:99:AA:BB" }, linie.Select(l => l[2]));
			// The newly found checker has no earlier row, so its description is empty.
			Assert.Equal(new[] { "stara", "" }, linie.Select(l => l[5]));
		}

		[Fact]
		public void Wykrycie_bez_odpowiedzi_zglasza_brak_sprawdzarek_a_bez_wolnego_portu_zostawia_liste()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.005", "AA", "a"));
			using(new Stub())
			{
				// Every port the search may use is taken (Mono lets a port be shared unless it is exclusive).
				var zajete=Enumerable.Range(1390, 100).Select(p =>
				{
					// Range(1390, 100) covers ports 1390 through 1489, and ExclusiveAddressUse
					// must be set before Bind to take effect.
					var z=new UdpClient(AddressFamily.InterNetwork) { ExclusiveAddressUse=true };
					z.Client.Bind(new IPEndPoint(IPAddress.Any, p));
					return z;
				}).ToList();
				wUstawieniach(() => new Odpowiedzi()
					.Gdy<ustawienia>(u => Kliknij(u, "pWykryj"))
					.Komunikat(Texts.getValue("connectionError"))
					.Gdy<ustawienia>(u => gotowe(u), u => Kliknij(u, "pOK")));
				// The ports are freed before the second search, so that search can bind and simply
				// get no answer.
				zajete.ForEach(z => z.Close());
				// The failed search left the saved list as it was.
				Assert.Equal("AA", plikListy().Single()[2]);

				wUstawieniach(() => new Odpowiedzi()
					.Gdy<ustawienia>(u => Kliknij(u, "pWykryj"))
					.Komunikat(Texts.getValue("noPCFoundError"))
					.Gdy<ustawienia>(u => gotowe(u), u => Kliknij(u, "pAnuluj")));
			}
		}

		[Fact]
		public void Usuniecie_sprawdzarki_po_pytaniu()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.003", "AA", "a"), Wiersz("SPR", "127.000.000.004", "BB", "b"));
			wUstawieniach(() => new Odpowiedzi()
				.Gdy<ustawienia>(u =>
				{
					// Row 1 is the .004 checker, and its IP must appear in the confirmation so the
					// answer No can be matched to it.
					lista(u).CurrentCell=lista(u).Rows[1].Cells[0];
					Kliknij(u, "pUsun");
				})
				.Komunikat("127.000.000.004", DialogResult.No)
				.Gdy<ustawienia>(u =>
				{
					Assert.Equal(2, lista(u).RowCount);
					Kliknij(u, "pUsun");
				})
				.Komunikat(Texts.getValue("foundWithThisIP"), DialogResult.Yes)
				.Gdy<ustawienia>(u => Kliknij(u, "pOK")));
			Assert.Equal("AA", plikListy().Single()[2]);
		}

		[Fact]
		public void Ustawienia_logowania_wymagaja_loginu_i_hasla()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.003", "AA", "a"));
			Action<LoginForm> wpiszLogin(string login, string haslo)
			{
				return l =>
				{
					Pole<TextBox>(l, "tLogin").Text=login;
					Pole<TextBox>(l, "tHaslo").Text=haslo;
					Kliknij(l, "pOK");
				};
			}
			wUstawieniach(() => new Odpowiedzi()
				.Gdy<ustawienia>(u => Kliknij(u, "pUstawienia"))
				.Gdy(wpiszLogin("", "x")).Komunikat(Texts.getValue("enterLogin"))
				.Gdy(wpiszLogin("serwis", "")).Komunikat(Texts.getValue("enterPass"))
				.Gdy(wpiszLogin("serwis", "tajne"))
				.Gdy<ustawienia>(u => Kliknij(u, "pOK")));
			// Fields 3 and 4 are login and password, set only after both checks pass.
			Assert.Equal(new[] { "serwis", "tajne" }, plikListy()[0].Skip(3).Take(2));
		}

		[Fact]
		public void Ustawienia_sieciowe_wysylane_po_MAC_a_wpis_bez_MAC_odrzucony()
		{
			ZapiszListe(Wiersz("SPR", "127.000.000.001", "00:11:22:33:44:55", "a"), Wiersz("???", "127.000.000.009", "", "b"));
			// Measures how long the network-settings click blocks, which includes the dialog's
			// wait for the checker.
			TimeSpan czas=TimeSpan.Zero;
			Action<netSettings> zapisz=n =>
			{
				Pole<poleIP>(n, "tIPSprawdzarki").Text="127.000.000.002";
				Pole<poleIP>(n, "tIPbramki").Text="127.000.000.253";
				Pole<poleIP>(n, "tIPserwera").Text="127.000.000.001";
				Pole<poleIP>(n, "tMaska").Text="255.255.000.000";
				Kliknij(n, "pZapisz");
			};
			using(new Stub(SPRAWDZARKA))
			{
				wUstawieniach(() => new Odpowiedzi()
					.Gdy<ustawienia>(u =>
					{
						lista(u).CurrentCell=lista(u).Rows[0].Cells[0];
						var zegar=Stopwatch.StartNew();
						Kliknij(u, "pUstawieniaSieciowe");
						czas=zegar.Elapsed;
					})
					.Gdy(zapisz)
					.Gdy<ustawienia>(u => gotowe(u), u =>
					{
						// This row has no MAC, so the change cannot be sent and
						// pcNotDiscoveredError is expected.
						lista(u).CurrentCell=lista(u).Rows[1].Cells[0];
						Kliknij(u, "pUstawieniaSieciowe");
					})
					.Gdy(zapisz)
					.Komunikat(Texts.getValue("pcNotDiscoveredError"))
					.Gdy<ustawienia>(u => Kliknij(u, "pOK")));
			}
			// The checker's answer from its new IP ends the wait at once; without it the dialog
			// waits its full 3 + 5 seconds.
			Assert.InRange(czas.TotalSeconds, 3, 6);
			// The row is found by MAC because its IP changed to 127.000.000.002.
			var linia=plikListy().Single(l => l[2]=="00:11:22:33:44:55");
			Assert.Equal(new[] { "127.000.000.002", "00:11:22:33:44:55" }, linia.Skip(1).Take(2));
			// Fields 6 to 8 hold server, gateway and mask as entered in netSettings.
			Assert.Equal(new[] { "127.000.000.001", "127.000.000.253", "255.255.000.000" }, linia.Skip(6));
		}
	}
}
