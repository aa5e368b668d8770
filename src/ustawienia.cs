/*
 * Dialog that edits the list of checkers kept in a file: the constructor loads the entries, the
 * buttons add, remove, discover and reconfigure them, and OK writes them back. Discovery
 * broadcasts a UDP query and collects replies that begin with SPR, dropping repeats of the same
 * MAC address. Network changes are broadcast the same way and then checked with a second query.
 * Grid rows and the sprawdzarki list are kept index for index, so handlers that read
 * CurrentRow.Index or e.RowIndex index the list with it, and sortuj re-sorts both together. While
 * a scan runs, trwaWykrywanie blocks the buttons and closing, because Application.DoEvents lets UI
 * events through during the wait loops.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Timers;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace AlriNor
{
    /// <summary>
    /// Settings form for the checker list; koniec reports to the caller whether OK saved the file
    /// (1) or the dialog was cancelled (0).
    /// </summary>
    public class ustawienia : Form
    {
        #region Stale
        /// <summary>
        /// nr kolumny IP sprawdzarki w liscie sprawdzarek
        /// </summary>
        const int KOLUMNA_IP        = 0;
        /// <summary>
        /// nr kolumny opisu sprawdzarki w liscie sprawdzarek
        /// </summary>
        const int KOLUMNA_OPIS      = 1;
        /// <summary>
        /// nr kolumny statusu sprawdzarki w liscie sprawdzarek
        /// </summary>
        const int KOLUMNA_STATUS    = 2;
        /// <summary>
        /// nr kolumny danych statystycznych sprawdzarki w liscie sprawdzarek
        /// </summary>
        const int KOLUMNA_DANE_S    = 3;

        /// <summary>
        /// nr kolumny adresu MAC sprawdzarki w liscie sprawdzarek
        /// </summary>
        const int KOLUMNA_MACADRES  = 4;

        /// <summary>
        /// Status codes that statusSpr turns into the icon shown in the status column; any value
        /// other than OK or error gets the question-mark icon.
        /// </summary>
        const int STATUS_NIEZNANY   = 0;
        const int STATUS_OK         = 1;
        const int STATUS_BLAD       = 2;


        ///<summary>
        /// znak podziału danych w pliku sprawdzarek
        ///</summary>
        const char znakPodzialu = '\0';

        /// <summary>
        /// First local UDP port tried; on a bind failure the port is raised by one, up to
        /// ILOSC_PROB ports, so the range is P_NUMER_PORTU to P_NUMER_PORTU + ILOSC_PROB - 1.
        /// </summary>
        const int P_NUMER_PORTU = 1390;
        /// <summary>
        /// Used both as the number of ports tried and as the number of polling rounds while waiting
        /// for replies.
        /// </summary>
        const int ILOSC_PROB    = 100;
        // ALRINOR_BROADCAST points the search at another address, such as this machine's.
        static readonly string B_ADRES = Environment.GetEnvironmentVariable("ALRINOR_BROADCAST") ?? "255.255.255.255";
        /// <summary>
        /// Destination port for the broadcast queries and network-change packets.
        /// </summary>
        const int B_PORT = 65535;

        #endregion Stale

        #region Deklaracja
        /// <summary>
        /// Path taken from Form1 when the form is created; both loading and saving use it.
        /// </summary>
        String plikSprawdzarek = Form1.plikSprawdzarek;
        /// <summary>
        /// Entries in the same order as the grid rows; the index of a row is the index of its entry
        /// here.
        /// </summary>
        List<Form1.sprawdzarka> sprawdzarki = new List<Form1.sprawdzarka>();
        private System.ComponentModel.IContainer components;
        private DataGridView listaSprawdzarek;
        private Button pOK;
        private Button pAnuluj;
        private Button pWykryj;
        private ProgressBar progress;
        private Button pUstawienia;
        private Button pUstawieniaSieciowe;
        private Button pDodaj;
        private Button pUsun;
        private DataGridViewTextBoxColumn ip;
        private DataGridViewTextBoxColumn opis;
        private DataGridViewImageColumn status;
        private DataGridViewTextBoxColumn statystyka;
        private DataGridViewTextBoxColumn macAdres;
        public int koniec;
        private Graphics gr;
        private Font czcionka;
        /// <summary>
        /// Local port for sending and listening; it is a field, so a later scan in wyszukaj starts
        /// from the last port that worked.
        /// </summary>
        private int port = P_NUMER_PORTU;
        /// <summary>
        /// True while a scan or a network change is waiting for replies; each button handler and
        /// FormClosing check it first.
        /// </summary>
        private bool trwaWykrywanie = false;

        #endregion Deklaracja

        /// <summary>
        /// Standard designer dispose that also frees the component container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and buttons; the order of the columns in AddRange must match the
        /// KOLUMNA_ constants. Users cannot add or delete rows in the grid directly, so there is no
        /// placeholder new row and RowCount equals the number of real entries.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle stylNaglowka = new DataGridViewCellStyle();
            this.listaSprawdzarek = new DataGridView();
            this.ip = new DataGridViewTextBoxColumn();
            this.opis = new DataGridViewTextBoxColumn();
            this.status = new DataGridViewImageColumn();
            this.statystyka = new DataGridViewTextBoxColumn();
            this.macAdres = new DataGridViewTextBoxColumn();
            this.pOK = new Button();
            this.pAnuluj = new Button();
            this.pWykryj = new Button();
            this.progress = new ProgressBar();
            this.pUstawienia = new Button();
            this.pUstawieniaSieciowe = new Button();
            this.pDodaj = new Button();
            this.pUsun = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.listaSprawdzarek)).BeginInit();
            this.SuspendLayout();
            // 
            // listaSprawdzarek
            // 
            this.listaSprawdzarek.AllowUserToAddRows = false;
            this.listaSprawdzarek.AllowUserToDeleteRows = false;
            this.listaSprawdzarek.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            stylNaglowka.Alignment = DataGridViewContentAlignment.MiddleCenter;
            stylNaglowka.BackColor = SystemColors.Control;
            stylNaglowka.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            stylNaglowka.ForeColor = SystemColors.WindowText;
            stylNaglowka.SelectionBackColor = SystemColors.Highlight;
            stylNaglowka.SelectionForeColor = SystemColors.HighlightText;
            stylNaglowka.WrapMode = DataGridViewTriState.True;
            this.listaSprawdzarek.ColumnHeadersDefaultCellStyle = stylNaglowka;
            this.listaSprawdzarek.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.listaSprawdzarek.Columns.AddRange(new DataGridViewColumn[] {
            this.ip,
            this.opis,
            this.status,
            this.statystyka,
            this.macAdres});
            this.listaSprawdzarek.Location = new Point(0, 0);
            this.listaSprawdzarek.MultiSelect = false;
            this.listaSprawdzarek.Name = "listaSprawdzarek";
            this.listaSprawdzarek.RowHeadersVisible = false;
            this.listaSprawdzarek.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.listaSprawdzarek.Size = new Size(460, 286);
            this.listaSprawdzarek.TabIndex = 0;
            this.listaSprawdzarek.CellEndEdit += new DataGridViewCellEventHandler(this.listaSprawdzarek_CellEndEdit);
            this.listaSprawdzarek.RowsAdded += new DataGridViewRowsAddedEventHandler(this.listaSprawdzarek_RowsAdded);
            this.listaSprawdzarek.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.listaSprawdzarek_RowsRemoved);
            // 
            // ip
            // 
            this.ip.HeaderText = "IP Sprawdzarki";
            this.ip.MaxInputLength = 15;
            this.ip.Name = "ip";
            this.ip.ReadOnly = true;
            this.ip.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // opis
            // 
            this.opis.HeaderText = "Opis";
            this.opis.Name = "opis";
            this.opis.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // status
            // 
            this.status.HeaderText = "Status";
            this.status.Name = "status";
            this.status.ReadOnly = true;
            // 
            // statystyka
            // 
            this.statystyka.HeaderText = "Dane statystyczne";
            this.statystyka.Name = "statystyka";
            this.statystyka.ReadOnly = true;
            this.statystyka.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.statystyka.Visible = false;
            // 
            // macAdres
            // 
            this.macAdres.HeaderText = "MacAdres";
            this.macAdres.Name = "macAdres";
            this.macAdres.ReadOnly = true;
            this.macAdres.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.macAdres.Visible = false;
            // 
            // pOK
            // 
            this.pOK.Location = new Point(66, 306);
            this.pOK.Name = "pOK";
            this.pOK.Size = new Size(75, 23);
            this.pOK.TabIndex = 1;
            this.pOK.Text = "&OK";
            this.pOK.UseVisualStyleBackColor = true;
            this.pOK.Click += new EventHandler(this.pOK_Click);
            // 
            // pAnuluj
            // 
            this.pAnuluj.DialogResult = DialogResult.Cancel;
            this.pAnuluj.Location = new Point(287, 306);
            this.pAnuluj.Name = "pAnuluj";
            this.pAnuluj.Size = new Size(75, 23);
            this.pAnuluj.TabIndex = 2;
            this.pAnuluj.Text = "&Anuluj";
            this.pAnuluj.UseVisualStyleBackColor = true;
            this.pAnuluj.Click += new EventHandler(this.pAnuluj_Click);
            // 
            // pWykryj
            // 
            this.pWykryj.Location = new Point(521, 306);
            this.pWykryj.Name = "pWykryj";
            this.pWykryj.Size = new Size(134, 23);
            this.pWykryj.TabIndex = 8;
            this.pWykryj.Text = "&Detect checkers";
            this.pWykryj.UseVisualStyleBackColor = true;
            this.pWykryj.Click += new EventHandler(this.pWykryj_Click);
            // 
            // progress
            // 
            this.progress.ForeColor = Color.Lime;
            this.progress.Location = new Point(521, 335);
            this.progress.MarqueeAnimationSpeed = 1;
            this.progress.Name = "progress";
            this.progress.Size = new Size(135, 23);
            this.progress.Style = ProgressBarStyle.Continuous;
            this.progress.TabIndex = 4;
            this.progress.Visible = false;
            // 
            // pUstawienia
            // 
            this.pUstawienia.Location = new Point(521, 208);
            this.pUstawienia.Name = "pUstawienia";
            this.pUstawienia.Size = new Size(135, 23);
            this.pUstawienia.TabIndex = 6;
            this.pUstawienia.Text = "Ustawienia &logowania";
            this.pUstawienia.UseVisualStyleBackColor = true;
            this.pUstawienia.Visible = false;
            this.pUstawienia.VisibleChanged += new EventHandler(this.pUstawienia_VisibleChanged);
            this.pUstawienia.Click += new EventHandler(this.pUstawienia_Click);
            // 
            // pUstawieniaSieciowe
            // 
            this.pUstawieniaSieciowe.Location = new Point(521, 248);
            this.pUstawieniaSieciowe.Name = "pUstawieniaSieciowe";
            this.pUstawieniaSieciowe.Size = new Size(135, 23);
            this.pUstawieniaSieciowe.TabIndex = 7;
            this.pUstawieniaSieciowe.Text = "U&stawienia sieciowe";
            this.pUstawieniaSieciowe.UseVisualStyleBackColor = true;
            this.pUstawieniaSieciowe.Visible = false;
            this.pUstawieniaSieciowe.Click += new EventHandler(this.pUstawieniaSieciowe_Click);
            // 
            // pDodaj
            // 
            this.pDodaj.Location = new Point(521, 29);
            this.pDodaj.Name = "pDodaj";
            this.pDodaj.Size = new Size(134, 23);
            this.pDodaj.TabIndex = 3;
            this.pDodaj.Text = "&Dodaj sprawdzarkę";
            this.pDodaj.UseVisualStyleBackColor = true;
            this.pDodaj.Click += new EventHandler(this.pDodaj_Click);
            // 
            // pUsun
            // 
            this.pUsun.Location = new Point(521, 69);
            this.pUsun.Name = "pUsun";
            this.pUsun.Size = new Size(134, 23);
            this.pUsun.TabIndex = 4;
            this.pUsun.Text = "&Usuń sprawdzarkę";
            this.pUsun.UseVisualStyleBackColor = true;
            this.pUsun.Visible = false;
            this.pUsun.Click += new EventHandler(this.pUsun_Click);
            // 
            // ustawienia
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.pAnuluj;
            this.ClientSize = new Size(667, 362);
            this.Controls.Add(this.pUsun);
            this.Controls.Add(this.pDodaj);
            this.Controls.Add(this.pUstawieniaSieciowe);
            this.Controls.Add(this.pUstawienia);
            this.Controls.Add(this.progress);
            this.Controls.Add(this.pWykryj);
            this.Controls.Add(this.pAnuluj);
            this.Controls.Add(this.pOK);
            this.Controls.Add(this.listaSprawdzarek);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ustawienia";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Ustawienia sprawdzarek";
            this.FormClosing += new FormClosingEventHandler(this.ustawienia_FormClosing);
            this.Load += new EventHandler(this.ustawienia_Load);
            ((System.ComponentModel.ISupportInitialize)(this.listaSprawdzarek)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Creates the controls, replaces their captions with localised texts, prepares drawing on
        /// the progress bar and loads the saved checkers.
        /// </summary>
        public ustawienia()
        {
            InitializeComponent();
            this.Text = Texts.getValue("checkerSettingsDialogTitle");
            pDodaj.Text = Texts.getValue("addCheckerButton");
            pUsun.Text = Texts.getValue("removeCheckerButton");
            pUstawienia.Text = Texts.getValue("loggingSettingsButton");
            pUstawieniaSieciowe.Text = Texts.getValue("netSettingsButton");
            pWykryj.Text = Texts.getValue("detectCheckersButton");
            pOK.Text = Texts.getValue("okButton");
            pAnuluj.Text = Texts.getValue("cancelButton");
            listaSprawdzarek.Columns[KOLUMNA_IP].HeaderText = Texts.getValue("checkerIPColumn");
            listaSprawdzarek.Columns[KOLUMNA_OPIS].HeaderText = Texts.getValue("descriptionColumn");
            listaSprawdzarek.Columns[KOLUMNA_STATUS].HeaderText = Texts.getValue("statusColumn");
            listaSprawdzarek.Columns[KOLUMNA_DANE_S].HeaderText = Texts.getValue("statsDataColumn");
            listaSprawdzarek.Columns[KOLUMNA_MACADRES].HeaderText = Texts.getValue("macAddressColumn");
            

            // Graphics and font used by ustawProgres to draw the percentage over the bar.
            gr = progress.CreateGraphics();
            czcionka = new Font("Times New Roman", 12, FontStyle.Bold  , GraphicsUnit.Pixel);
            wpiszSprawdzarki();
        }

        #region Wpisuje_sprawdzarki
        /// <summary>
        /// Reads the file line by line and splits each line on znakPodzialu; only lines with
        /// exactly nine fields become entries, in the order type, IP, MAC, login, password,
        /// description, server IP, gateway, subnet mask. Each loaded entry gets a row with the
        /// unknown-status icon.
        /// </summary>
        private void wpiszSprawdzarki()
        {
            if (File.Exists(plikSprawdzarek))
            {
                using(StreamReader x = new StreamReader(plikSprawdzarek))
                {
                    if (x != null)
                    {
                        string linia="";
                        while (!x.EndOfStream)
                        {
                            linia = x.ReadLine();
                            string[] dane = linia.Split(znakPodzialu);
                            if (dane.Length == 9)
                            {
                                Form1.sprawdzarka sprawdzarka = new Form1.sprawdzarka();
                                sprawdzarka.typ = dane[0];
                                sprawdzarka.IP = naprawIP(dane[1]);
                                sprawdzarka.macAdres = dane[2];
                                sprawdzarka.login = dane[3];
                                sprawdzarka.haslo = dane[4];
                                sprawdzarka.opis = dane[5];
                                sprawdzarka.ipSerwera = dane[6];
                                sprawdzarka.brama = dane[7];
                                sprawdzarka.maskaPodsieci = dane[8];
                                // The UDP port is not saved in the file, so every loaded entry
                                // gets this value.
                                sprawdzarka.portUDP = "1001";
                                listaSprawdzarek.Rows.Add(new object[] { sprawdzarka.IP, sprawdzarka.opis, statusSpr(STATUS_NIEZNANY), "", sprawdzarka.macAdres});
                                sprawdzarki.Add(sprawdzarka);
                                
                            }
                        }
                       
                    }
                }
                
            }
            // Shows the per-checker buttons only when at least one row exists.
            if (listaSprawdzarek.RowCount > 0)
                pUstawienia.Visible = true;

        }

        #endregion Wpisuje_sprawdzarki
        /// <summary>
        /// Cancel is ignored during a scan; otherwise it marks the dialog as not saved and closes
        /// it.
        /// </summary>
        private void pAnuluj_Click(object sender, EventArgs e)
        {
            if (trwaWykrywanie)
                return;
            koniec = 0;
            this.Close();
        }

        /// <summary>
        /// Sorts the grid by the IP column and the list by IP so that row positions still line up
        /// with list positions, then selects the first row. With no rows nothing is done, which
        /// avoids indexing Rows[0].
        /// </summary>
        private void sortuj()
        {
                if (listaSprawdzarek.RowCount > 0)
                {
                    listaSprawdzarek.Sort(listaSprawdzarek.Columns[0], ListSortDirection.Ascending);
                    sprawdzarki.Sort(delegate(Form1.sprawdzarka p1, Form1.sprawdzarka p2) { return (p1.IP.CompareTo(p2.IP)); });
                    listaSprawdzarek.CurrentCell = listaSprawdzarek.Rows[0].Cells[0];
                }
        }
        /// <summary>
        /// Saves the list and closes. It first checks every pair of entries for the same IP; on a
        /// match the user is asked once, No aborts the save, and Yes ends both loops by setting i
        /// past the end.
        /// </summary>
        private void pOK_Click(object sender, EventArgs e)
        {
            if (trwaWykrywanie)
                return;
            for (int i = 0; i < sprawdzarki.Count -1; i++)
            {
                for (int j = i + 1; j < sprawdzarki.Count; j++)
                {
                    if (sprawdzarki[i].IP == sprawdzarki[j].IP)
                    {
                        if (pytanie(Texts.getValue("manyCheckersError")) == DialogResult.No)
                            return;
                        i = sprawdzarki.Count;
                        break;
                    }
                }
            }
            sortuj();
            try
            {
                // The attributes are reset to Archive before the delete, which clears a read-only
                // flag that would make File.Delete fail.
                if (File.Exists(plikSprawdzarek))
                {
                    File.SetAttributes(plikSprawdzarek, FileAttributes.Archive);
                    File.Delete(plikSprawdzarek);
                }
                using (StreamWriter x = new StreamWriter(plikSprawdzarek))
                    if (x != null)
                    {
                        string linia;
                        foreach (Form1.sprawdzarka s in sprawdzarki)
                        {
                            // Fields are written in the same nine-field order that
                            // wpiszSprawdzarki reads back.
                            linia = s.typ + znakPodzialu + s.IP + znakPodzialu + s.macAdres + znakPodzialu + s.login + znakPodzialu + s.haslo + znakPodzialu + s.opis + znakPodzialu + s.ipSerwera + znakPodzialu + s.brama + znakPodzialu + s.maskaPodsieci;
                            x.WriteLine(linia);
                        }
                        x.Close();
                        koniec = 1;
                    }
                    else
                    {
                        ShowError(Texts.getValue("errorWritingFile"));
                    }
            }
            catch (Exception me)
            {
                // Any I/O failure is reported, koniec stays unchanged, and the dialog still
                // closes.
                ShowError(Texts.getValue("error")+":\n" + me.Message);
            }
            this.Close();
        }
        #region Wyszukanie
        /// <summary>
        /// Broadcasts "L?T" and collects SPR replies for ILOSC_PROB rounds of about 80 ms each;
        /// czyWpisac also adds each new checker to the grid with the OK icon. Returns null when no
        /// local port could be bound, otherwise the list found, which may be empty.
        /// </summary>
        List<Form1.sprawdzarka> wyszukaj(bool czyWpisac)
        {
            UdpClient udpC = null;
            try
            {
                this.trwaWykrywanie = true;
                byte[] dataL = System.Text.Encoding.ASCII.GetBytes("L?T");
                int i = 0;
                // Sends the query from the first port that binds; each SocketException moves on to
                // the next port.
                for (; i < ILOSC_PROB; i++)
                {
                    try
                    {
                        UdpClient osc = new UdpClient(port);
                        osc.EnableBroadcast = true;
                        osc.Connect(B_ADRES, B_PORT);
                        osc.Send(dataL, dataL.Length);
                        osc.Close();
                        break;
                    }
                    catch (SocketException se)
                    {
                        if (++port >= P_NUMER_PORTU + ILOSC_PROB)
                        {
                            ShowError(Texts.getValue("connectionError")+":\n" + se.Message);
                            return null;
                        }
                    }
                }
                if (port >= P_NUMER_PORTU + ILOSC_PROB)
                {
                    ShowError(Texts.getValue("noFreePortError"));
                    return null;
                }
                IPEndPoint ie = new IPEndPoint(IPAddress.Broadcast, B_PORT);
                bool petla = true;
                int j = 0;
                // Reopens the same port for listening, retrying up to 1000 times with a 1 ms pause
                // before giving up.
                while (petla)
                {
                    try
                    {
                        udpC = new UdpClient(port);
                        petla = false;
                    }
                    catch (Exception ce)
                    {
                        Thread.Sleep(1);
                        if (++j == 1000)
                        {
                            ShowError(Texts.getValue("connectionError")+":\n" + ce.Message);
                            return null;
                        }
                    }
                }
                List<Form1.sprawdzarka> znalezione = new List<Form1.sprawdzarka>();

                progress.Visible = true;

                for (i = 0; i < ILOSC_PROB; i++)
                {
                    // DoEvents keeps the dialog painting and the progress text updating during the
                    // polling loop.
                    Application.DoEvents();
                    ustawProgres(i);

                    if (udpC.Available > 0) //dostalismy pakiet
                    {
                        
                        byte[] data = udpC.Receive(ref ie);
                        string dane = "";
                        // Each byte becomes one char, so the reply is read as single-byte text.
                        for ( int k = 0;  k < data.Length; k++)
                        {
                            dane += (char)data[k];
                        }
                        String[] splitString = dane.Split('/');
                        // A valid reply holds at least six slash-separated fields: "SPR" followed
                        // by the MAC, then IP, mask, gateway, server IP and UDP port. Shorter
                        // packets or other prefixes are skipped.
                        if (dane.Length < 3 || splitString.Length < 6)
                            continue;
                        string typ = dane.Substring(0, 3);
                        if (typ != "SPR")
                            continue;
                        
                        string macAdres = splitString[0].Substring(3).Trim();
                        string ipAdres = naprawIP(splitString[1]);
                        string maska = naprawIP(splitString[2]);
                        string brama = naprawIP(splitString[3]);
                        string ipServer = naprawIP(splitString[4]);
                        string portUDP = splitString[5];
                        bool czyPowtorka = false;
                        // A checker that answers more than once in the same scan is kept only
                        // once, matched by MAC.
                        foreach (Form1.sprawdzarka s in znalezione)
                        {
                            if (macAdres == s.macAdres)
                            {
                                czyPowtorka = true;
                                break;
                            }
                        }
                        if (czyPowtorka)
                            continue;
                        Form1.sprawdzarka sprawdzarka = new Form1.sprawdzarka();
                        sprawdzarka.IP = ipAdres; sprawdzarka.macAdres = macAdres;
                        sprawdzarka.brama = brama; sprawdzarka.maskaPodsieci = maska;
                        sprawdzarka.ipSerwera = ipServer; sprawdzarka.portUDP = portUDP;
                        sprawdzarka.typ = typ; sprawdzarka.haslo = "<default-password>";
                        sprawdzarka.login = "admin";
                        znalezione.Add(sprawdzarka);
                        if (czyWpisac)
                        {
                            listaSprawdzarek.Rows.Add(new object[] { sprawdzarka.IP, "", statusSpr(STATUS_OK), "", sprawdzarka.macAdres });
                            this.Update();
                        }
                    }
                    Thread.Sleep(80);
                }

                return znalezione;
            }
            finally
            {
                // Runs on every exit, including the early null returns, so the bar is hidden, the
                // busy flag cleared and the listening socket closed.
                progress.Visible = false;
                trwaWykrywanie = false;
                if (udpC != null)
                    udpC.Close();
            }
        }
        #endregion Wyszukanie

        /// <summary>
        /// Replaces the list with a fresh scan. The old list is copied first so descriptions can be
        /// carried over by MAC, and so it can be put back if the scan could not start.
        /// </summary>
        private void pWykryj_Click(object sender, EventArgs e)
        {
            if (trwaWykrywanie)
                return;
            try
            {
                pUstawienia.Visible = false;
                this.listaSprawdzarek.Rows.Clear();
                List<Form1.sprawdzarka> staraLista = null;
                if (sprawdzarki != null)
                {
                    staraLista = new List<Form1.sprawdzarka>(sprawdzarki);
                    sprawdzarki.Clear();
                }
                if ((sprawdzarki = wyszukaj(true)) == null)
                {
                    // A scan that could not start keeps the old list.
                    sprawdzarki = staraLista;
                    foreach (Form1.sprawdzarka s in sprawdzarki)
                        listaSprawdzarek.Rows.Add(new object[] { s.IP, s.opis, statusSpr(STATUS_NIEZNANY), "", s.macAdres });
                    pUstawienia.Visible = listaSprawdzarek.RowCount > 0;
                    return;
                }

                if (listaSprawdzarek.RowCount > 0)
                {
                    pUstawienia.Visible = true;
                }
                else
                {
                    ShowError(Texts.getValue("noPCFoundError"));
                }
                #region Przywracanie opisu
                // Rows were added in the same order as the returned list, so row i belongs to
                // sprawdzarki[i] until sortuj runs in finally.
                for (int i = 0; i < sprawdzarki.Count; i++)
                {
                    Form1.sprawdzarka sprawdzarkaCal = sprawdzarki[i];
                    foreach (Form1.sprawdzarka sprawdzarkaStara in staraLista)
                    {
                        if (sprawdzarkaCal.macAdres == sprawdzarkaStara.macAdres)
                        {
                            sprawdzarkaCal.opis = sprawdzarkaStara.opis;
                            listaSprawdzarek.Rows[i].Cells[KOLUMNA_OPIS].Value = sprawdzarkaStara.opis;
                            sprawdzarki[i] = sprawdzarkaCal;
                        }
                    }
                }
                #endregion Przywracanie opisu
            }
            catch (Exception me)
            {
                ShowError(me.ToString());
            }
            finally
            {
                trwaWykrywanie = false;
                sortuj();
            }
        }

        /// <summary>
        /// Modal error box owned by this dialog.
        /// </summary>
        public void ShowError(string s)
        {
            MessageBox.Show(this, s, Texts.getValue("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowInfo(string s)
        {
            MessageBox.Show(this, s, Texts.getValue("info"),
               MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Yes/No question whose default button is No.
        /// </summary>
        public DialogResult pytanie(string s)
        {
            return MessageBox.Show(this, s, Texts.getValue("question"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
        }
        private string naprawIP(string ip)
        {
            string[] splitIP = ip.Split('.');
            if (splitIP.Length != 4)
            {
                return "000.000.000.000";
            }

            return splitIP[0].PadLeft(3, '0') + "." + splitIP[1].PadLeft(3, '0') + "." + splitIP[2].PadLeft(3, '0') + "." + splitIP[3].PadLeft(3, '0');
        }

        /// <summary>
        /// Opens the login dialog for the selected checker; an empty login on return is treated as
        /// cancel and leaves the entry unchanged.
        /// </summary>
        private void pUstawienia_Click(object sender, EventArgs e)
        {
            if (trwaWykrywanie)
                return;
            Form1.sprawdzarka s = sprawdzarki[listaSprawdzarek.CurrentRow.Index];
            LoginForm logowanie = new LoginForm(s.login, s.haslo, s.opis);
            logowanie.ShowDialog();
            if (logowanie.login != "")
            {
                s.haslo = logowanie.haslo;
                s.login = logowanie.login;
                sprawdzarki[listaSprawdzarek.CurrentRow.Index] = s;
            }
        }

        /// <summary>
        /// Sends new network settings to the selected checker, then checks that it answers with its
        /// MAC at the new IP and shows OK or error in its status cell.
        /// </summary>
        private void pUstawieniaSieciowe_Click(object sender, EventArgs e)
        {
            if (trwaWykrywanie)
                return;
            if (listaSprawdzarek.RowCount < 1)
                return;
            int nrSprawdzarki = listaSprawdzarek.CurrentRow.Index;
            Form1.sprawdzarka s = sprawdzarki[nrSprawdzarki];
            netSettings neti = new netSettings(s.IP, s.brama, s.ipSerwera, s.maskaPodsieci);
            neti.ShowDialog(this);
            if (neti.ipBramki == "")
            {
                return;
            }
            // The entry and its grid cell take the new values even when the packet cannot be sent
            // afterwards.
            s.IP = neti.ipSprawdzarki;
            s.maskaPodsieci = neti.maskaPodsieci;
            s.brama = neti.ipBramki;
            s.ipSerwera = neti.ipserwera;
            sprawdzarki[nrSprawdzarki] = s;
            listaSprawdzarek.CurrentRow.Cells[KOLUMNA_IP].Value = s.IP;
            // Entries added by hand without a reply have an empty MAC, and the packet needs the
            // MAC to address the device, so those stop here.
            if (sprawdzarki[nrSprawdzarki].macAdres.Length < 5)
            {
                ShowError(Texts.getValue("pcNotDiscoveredError"));
                return;
            }
            // Packet layout: "IP" followed by the MAC, then the new IP, mask, gateway, server IP
            // and UDP port, separated by slashes.
            string napis = "IP" + sprawdzarki[nrSprawdzarki].macAdres + "/" + neti.ipSprawdzarki + "/" + neti.maskaPodsieci
               + "/" + neti.ipBramki + "/" + neti.ipserwera + "/" + sprawdzarki[nrSprawdzarki].portUDP;
            byte[] data = System.Text.Encoding.ASCII.GetBytes(napis);
            // Unlike wyszukaj, this always starts the port search from P_NUMER_PORTU.
            port = P_NUMER_PORTU;
            for (int i = 0; i < ILOSC_PROB; i++)
            {
                try
                {
                    UdpClient udpC = new UdpClient(port);
                    udpC.Connect(B_ADRES, B_PORT);
                    udpC.Send(data, data.Length);
                    udpC.Close();
                    break;
                }
                catch (SocketException)
                {
                    port++;
                }
            }
            // Reaching the end of the range means every port failed to bind; if the last port
            // tried works, port stays below the limit.
            if (port >= P_NUMER_PORTU + ILOSC_PROB)
            {
                ShowError(Texts.getValue("noFreePortError"));
                return;
            }
            listaSprawdzarek.Rows[nrSprawdzarki].Cells[KOLUMNA_STATUS].Value = statusSpr(STATUS_NIEZNANY);
            this.Text += " (" + Texts.getValue("wait...") + ")";
            this.Update();
            // Waits three seconds before querying, so the checker can apply the new settings and
            // answer at its new address.
            Thread.Sleep(3000);
            UdpClient udp = null;
            try
            {
                trwaWykrywanie = true;
                napis = "L?T";
                data = System.Text.Encoding.ASCII.GetBytes(napis);
                UdpClient osc = new UdpClient(port);
                osc.Connect(B_ADRES, B_PORT);
                osc.Send(data, data.Length);
                osc.Close();
                IPEndPoint ie = new IPEndPoint(IPAddress.Broadcast, B_PORT);
                udp = new UdpClient(port);
                progress.Visible = true;
                // Polls up to ILOSC_PROB times with 50 ms pauses; only a reply with both the same
                // MAC and the new IP counts as success.
                for (int i = 0; i < ILOSC_PROB; i++)
                {
                    Application.DoEvents();
                    ustawProgres(i);
                    if (udp.Available > 0) //dostalismy pakiet
                    {

                        data = udp.Receive(ref ie);
                        string dane = "";
                        for (int j = 0; j < data.Length; j++)
                        {
                            dane += (char)data[j];
                        }
                        String[] splitString = dane.Split('/');
                        if (dane.Length < 3 || splitString.Length < 2)
                            continue;
                        string typ = dane.Substring(0, 3);
                        if (typ != "SPR")
                            continue;
                        string macAdres = splitString[0].Substring(3).Trim();
                        string ipAdres = naprawIP(splitString[1]);
                        if (macAdres == sprawdzarki[nrSprawdzarki].macAdres && ipAdres == neti.ipSprawdzarki)
                        {
                            listaSprawdzarek.Rows[nrSprawdzarki].Cells[KOLUMNA_STATUS].Value = statusSpr(STATUS_OK);
                            return;
                        }
                    }
                    Thread.Sleep(50);
                }
                listaSprawdzarek.Rows[nrSprawdzarki].Cells[KOLUMNA_STATUS].Value = statusSpr(STATUS_BLAD);
            }
            catch
            {
                listaSprawdzarek.Rows[nrSprawdzarki].Cells[KOLUMNA_STATUS].Value = statusSpr(STATUS_BLAD);
            }
            finally
            {
                progress.Visible = false;
                trwaWykrywanie = false;
                if (udp != null)
                    udp.Close();
                this.Text = Texts.getValue("checkerSettingsDialogTitle");
            }
        }

        /// <summary>
        /// Ties the network-settings and remove buttons to the login-settings button, so setting
        /// pUstawienia.Visible shows or hides all three.
        /// </summary>
        private void pUstawienia_VisibleChanged(object sender, EventArgs e)
        {
            pUstawieniaSieciowe.Visible = pUsun.Visible = pUstawienia.Visible;
        }

        
        /// <summary>
        /// Hides the per-checker buttons once the last row is gone.
        /// </summary>
        private void listaSprawdzarek_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (listaSprawdzarek.RowCount < 1)
                pUstawienia.Visible = false;
        }

        private void listaSprawdzarek_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (listaSprawdzarek.RowCount > 0)
                pUstawienia.Visible = true;
        }

        /// <summary>
        /// Adds a checker by IP. It runs a scan without filling the grid and keeps the replies
        /// whose IP equals the entered one. With no match it adds one entry with an empty MAC,
        /// placeholder network fields and the error icon. Otherwise it adds every matching device,
        /// since several may share an IP, and reports the count when there is more than one.
        /// </summary>
        private void pDodaj_Click(object sender, EventArgs e)
        {
            if (trwaWykrywanie)
                return;
            daneSprawdzarki dane = new daneSprawdzarki("", "");
            dane.ShowDialog(this);
            try
            {
                if (dane.adresIP != "") //coś się stało, a nie kliknięto Anuluj
                {
                    Form1.sprawdzarka sprawdzarka = new Form1.sprawdzarka();
                    sprawdzarka.IP = dane.adresIP;
                    sprawdzarka.opis = dane.opis;

                    this.Text += "( " + Texts.getValue("wait...") + ")";
                    List<Form1.sprawdzarka> matchFound = new List<Form1.sprawdzarka>();
                    List<Form1.sprawdzarka> znalezione = wyszukaj(false);
                    // A scan that could not bind a port adds nothing; finally still restores the
                    // title.
                    if (znalezione == null)
                        return;
                    foreach (Form1.sprawdzarka p in znalezione)
                    {
                        if (p.IP == sprawdzarka.IP)
                            matchFound.Add(p);
                    }

                    if (matchFound.Count == 0)
                    {
                        sprawdzarka.macAdres = "";
                        sprawdzarka.login = "admin";
                        sprawdzarka.haslo = "<default-password>";
                        sprawdzarka.portUDP = "1001";
                        sprawdzarka.ipSerwera = sprawdzarka.brama = sprawdzarka.maskaPodsieci = "000.000.000.000";
                        sprawdzarka.typ = "???";
                        sprawdzarki.Add(sprawdzarka);
                        listaSprawdzarek.Rows.Add(new object[] { sprawdzarka.IP, sprawdzarka.opis, statusSpr(STATUS_BLAD), "", sprawdzarka.macAdres});
                        ShowError(Texts.getValue("pcNotAnsweredError"));
                    }
                    else
                    {
                        foreach (Form1.sprawdzarka sp in matchFound)
                        {
                            sprawdzarka = new Form1.sprawdzarka();
                            sprawdzarka.IP = sp.IP;
                            sprawdzarka.macAdres = sp.macAdres;
                            sprawdzarka.login = "admin";
                            sprawdzarka.haslo = "<default-password>";
                            sprawdzarka.portUDP = sp.portUDP;
                            sprawdzarka.ipSerwera = sp.ipSerwera;
                            sprawdzarka.brama = sp.brama;
                            sprawdzarka.maskaPodsieci = sp.maskaPodsieci;
                            sprawdzarka.typ = sp.typ;
                            sprawdzarka.opis = dane.opis;
                            sprawdzarki.Add(sprawdzarka);
                            listaSprawdzarek.Rows.Add(new object[] { sprawdzarka.IP, sprawdzarka.opis, statusSpr(STATUS_OK) ,"", sprawdzarka.macAdres});
                        }
                        if (matchFound.Count > 1)
                            ShowInfo(Texts.getValue("found") + matchFound.Count + nazwa(matchFound.Count) + Texts.getValue("withThisIP"));
                    }
                }
                sortuj();
                if (listaSprawdzarek.RowCount > 0)
                    pUsun.Enabled = true;
            }
            finally
            {
                this.Text = Texts.getValue("checkerSettingsDialogTitle");
            }
        }

        /// <summary>
        /// Builds the noun that follows a count. In Polish, remainders 5 to 19 modulo 100 give
        /// "sprawdzarek", and otherwise a last digit of 2 to 4 gives "sprawdzarki" and any other
        /// digit gives "sprawdzarek". Examples: 3 gives "sprawdzarki", 12 gives "sprawdzarek", 22
        /// gives "sprawdzarki", 25 gives "sprawdzarek". Other languages use the singular only for
        /// 1.
        /// </summary>
        private string nazwa(int x)
        {
            if (Texts.language == Texts.polish)
            {
                byte mod = (byte)(x % 100);
                if (mod >= 5 && mod <= 19)
                {
                    return " sprawdzarek";
                }
                mod = (byte)(x % 10);
                string S = " sprawdzar";
                switch (mod)
                {
                    case 2:        //Sprawdzarki
                    case 3:
                    case 4:
                        S += "ki";
                        break;
                    default:       //Sprawdzarek
                        S += "ek";
                        break;
                }
                return S;
            }
            else
            {
                if (x == 1)
                {
                    return " checker";
                }
                else
                {
                    return " checkers";
                }
            }
        }

        /// <summary>
        /// Returns the resource icon for a status code and sets its resolution metadata to 20 by 20
        /// DPI before it goes into the grid.
        /// </summary>
        private Bitmap statusSpr(int status)
        {
            Bitmap s;
            switch (status)
            {
                case STATUS_BLAD:
                    s = AlriNor.Properties.Resources.error;
                    break;
                case STATUS_OK:
                    s = AlriNor.Properties.Resources.ok;
                    break;
                default:
                    s = AlriNor.Properties.Resources.znakzapytania;                    
                    break;
            }
            s.SetResolution(20, 20);
            return s;
        }

        /// <summary>
        /// After confirmation, removes the selected checker. The list entry is removed first,
        /// because removing the grid row changes CurrentRow and its index would then point
        /// elsewhere.
        /// </summary>
        private void pUsun_Click(object sender, EventArgs e)
        {
            if (trwaWykrywanie)
                return;
            if (pytanie(Texts.getValue("foundWithThisIP") + ":\n" + listaSprawdzarek.CurrentRow.Cells[KOLUMNA_IP].Value + "?") == System.Windows.Forms.DialogResult.Yes)
            {
                sprawdzarki.RemoveAt(listaSprawdzarek.CurrentRow.Index);
                listaSprawdzarek.Rows.RemoveAt(listaSprawdzarek.CurrentRow.Index);
                if (listaSprawdzarek.RowCount == 0)
                    pUstawienia.Visible = false;
            }
        }
        /// <summary>
        /// Asks uxtheme to change the progress bar's theme; any failure, such as the DLL not being
        /// available, is ignored so the dialog still loads.
        /// </summary>
        private void ustawienia_Load(object sender, EventArgs e)
        {
            try
            {
                SetWindowTheme(this.progress.Handle, "", "");
            }
            catch
            {
            }

        }

        [System.Runtime.InteropServices.DllImport("uxtheme.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling = true)]
        static extern int SetWindowTheme(IntPtr hwnd, string appname, string idlist);

        /// <summary>
        /// Moves the bar to v and draws the percentage centred on it with the Graphics made in the
        /// constructor. With the bar's maximum of 100, v from 0 to 99 shows 1% to 100%; for example
        /// v = 49 gives (100 * 49) / 100 + 1 = 50%.
        /// </summary>
        public void ustawProgres(int v)
        {
            progress.Value = v;
            int procent = ((ILOSC_PROB * v) / progress.Maximum) + 1;
            gr.DrawString(procent + "%", czcionka, System.Drawing.Brushes.DarkBlue,
                 new PointF(progress.Width / 2 -
                 gr.MeasureString(procent + "%",
                 czcionka).Width / 2.0F, progress.Height / 2 - 
                 gr.MeasureString(procent + "%",
                 czcionka).Height / 2.0F - 2.0F));
        }

        /// <summary>
        /// Copies an edited description back into the matching list entry; edits to other columns
        /// are ignored here.
        /// </summary>
        private void listaSprawdzarek_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != KOLUMNA_OPIS)
                return;
            Form1.sprawdzarka spr = sprawdzarki[e.RowIndex];
            spr.opis = listaSprawdzarek.Rows[e.RowIndex].Cells[KOLUMNA_OPIS].Value.ToString();
            sprawdzarki[e.RowIndex] = spr;
        }

        /// <summary>
        /// Blocks closing the window, including by the Cancel key, while a scan or network check is
        /// still waiting for replies.
        /// </summary>
        private void ustawienia_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (trwaWykrywanie)
                e.Cancel = true;
        }
    }
}
