/*
 * Edits four IPv4 settings in poleIP fields: the checker, gateway and server addresses and the
 * subnet mask. The constructor fills the fields from its arguments and reads the local IPv4
 * address, mask and a gateway into private fields. pPobierz_Click copies those local values,
 * zero-padded by popraw, into the gateway, server and mask fields. pZapisz_Click runs checkIP on
 * the three addresses and asks at most once about an address outside the local private range. It
 * then copies all four fields into the public results and closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace AlriNor
{
	public class netSettings : System.Windows.Forms.Form
	{
		/// <summary>
		/// Returned by popraw for unusable input; it equals the designer's initial text of every
		/// poleIP field.
		/// </summary>
		const string sameZera="000.000.000.000";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lIP;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private poleIP tIPbramki;
		private poleIP tMaska;
		private poleIP tIPserwera;
		private System.Windows.Forms.Button pPobierz;
		private System.Windows.Forms.Button pZapisz;
		private System.Windows.Forms.Button pAnuluj;
		private System.Windows.Forms.Label label4;
		private poleIP tIPSprawdzarki;
		public string ipSprawdzarki="";
		public string ipBramki="";
		public string ipserwera="";
		public string maskaPodsieci="";
		private string adresLokalny="";
		private string bramaLokalna="";
		private string maskaLokalna="";

		public netSettings(string IPSprawdzarki, string IPBramki, string IPSerwera,string IPMaski)
		{   	InitializeComponent();
			this.Text=Texts.getValue("netSettingDialogTitle");
			label4.Text=Texts.getValue("checkerIP");
			label1.Text=Texts.getValue("gatewayIP");
			label3.Text=Texts.getValue("serverIP");label2.Text=Texts.getValue("subnetMask");
			pPobierz.Text=Texts.getValue("thisPCSettingsButton");
			pZapisz.Text=Texts.getValue("saveButton");
			pAnuluj.Text=Texts.getValue("cancelButton");
			tIPSprawdzarki.Text=IPSprawdzarki;
			tIPbramki.Text=IPBramki;
			tIPserwera.Text=IPSerwera;
			tMaska.Text=IPMaski;
			// Gateways are read from every running interface visited before the loop stops, with
			// no address-family filter, so bramaLokalna keeps the last one listed, which may be
			// IPv6.
			foreach (NetworkInterface c in NetworkInterface.GetAllNetworkInterfaces()) 
				{	if(c.OperationalStatus == OperationalStatus.Up) 
					{   foreach (GatewayIPAddressInformation d in c.GetIPProperties().GatewayAddresses) 
						{	bramaLokalna=d.Address.ToString(); 
						}
						foreach (UnicastIPAddressInformation d in c.GetIPProperties().UnicastAddresses) 
						{	if(d.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) 
							{	adresLokalny=d.Address.ToString(); 
								maskaLokalna=d.IPv4Mask.ToString();
								lIP.Text=Texts.getValue("thisPCIPMask")+adresLokalny+"/"+maskaLokalna;
								break;
							}
						}
						// lIP.Text always contains "/" once set, so a non-empty label ends the
						// search after the first interface with an IPv4 address.
						if (lIP.Text!="") break;
					}
				}
			// Selection lengths of zero leave each caret at the first digit, where poleIP's
			// overtype editing starts.
			tIPSprawdzarki.Focus();
			tIPSprawdzarki.SelectionStart=0;
			tIPSprawdzarki.SelectionLength=0;
			tIPbramki.SelectionStart=0;
			tIPbramki.SelectionLength=0;
			tIPserwera.SelectionStart=0;
			tIPserwera.SelectionLength=0;
			tMaska.SelectionStart=0;
			tMaska.SelectionLength=0;
		}
		void pAnuluj_Click(object sender, System.EventArgs e)
		{
			ipBramki=""; 
			Close();
		}
		string popraw(string we)
		{
			if (we==null) return sameZera;
			string[] b=we.Split(new char[]{'.'});
			if (b.Length!=4) return sameZera;
			return b[0].PadLeft(3,'0')+"."+b[1].PadLeft(3,'0')+"."+b[2].PadLeft(3,'0')+"."+b[3].PadLeft(3,'0');
		}
		void pPobierz_Click(object sender, System.EventArgs e)
		{
			// Each error is only a notice: the field is still overwritten, with sameZera when the
			// local value is missing.
			if (string.IsNullOrEmpty(bramaLokalna)) ShowError(Texts.getValue("cannotGetGateWay"));
			tIPbramki.Text=popraw(bramaLokalna);
			if (string.IsNullOrEmpty(adresLokalny)) ShowError(Texts.getValue("cannotGetAddress"));
			tIPserwera.Text=popraw(adresLokalny);
			if (string.IsNullOrEmpty(maskaLokalna)) ShowError(Texts.getValue("cannotGetMask"));
			tMaska.Text=popraw(maskaLokalna);
		}
		/// <summary>
		/// Reports through x: -1 after showing an error (first group 0, class E or D, or any group
		/// above 255), 0 when outside the local address's private range, and 1 otherwise.
		/// </summary>
		void checkIP(string ip, out int x)
		{
			// Relies on adresLokalny having been filled by the constructor; when it is empty,
			// grupyLokalne has a single element.
			string[] grupyLokalne=adresLokalny.Split(new char[]{'.'});
			string[] grupyIP=ip.Split(new char[]{'.'});
			int pierwszaGrupa=int.Parse(grupyIP[0]);
			if (pierwszaGrupa==0) 
				{ShowError(Texts.getValue("wrongAddress"));x=-1;return;}
			// The 240 test precedes the 224 test because 240 to 255 would also match the class D
			// mask.
			if ((pierwszaGrupa & 240)==240)
			{ShowError(Texts.getValue("eClassIP"));x=-1;return;}
			if ((pierwszaGrupa & 224)==224)
			{ShowError(Texts.getValue("dClassIP"));x=-1;return;}
			foreach(string s in grupyIP)
			if (int.Parse(s)>255) 
			{   ShowError(Texts.getValue("wrongValue")+s);
				x=-1;return;
			}
			// Same range rules as the checker dialog; with no local address none match and x is 1.
			if (grupyLokalne[0]=="10" && pierwszaGrupa!=10)
			{x=0;return;}
			if (grupyLokalne[0]=="172")
			{
				if (grupyIP[0]!=grupyLokalne[0] || int.Parse(grupyIP[1])<16 || int.Parse(grupyIP[1])>31)
				{x=0;return;}
			}
			if (grupyLokalne[0]=="192" && grupyLokalne[1]=="168" && (grupyIP[0]!=grupyLokalne[0] || grupyIP[1]!=grupyLokalne[1]))
			{
				x=0;return;
			}
			x=1;
		}
		void pZapisz_Click(object sender, System.EventArgs e)
		{	bool alert=false;int r;
			checkIP(tIPSprawdzarki.Text,out r);
			if (r==-1) return;
			if (r==0)
			{
				if (pytanie(Texts.getValue("outsideIP"))==DialogResult.No) return;
				else alert=true;
			}
			checkIP(tIPbramki.Text,out r);
			if (r==-1) return;
			if (r==0)
			{
				// With alert set, the && skips pytanie entirely.
				if (!alert && pytanie(Texts.getValue("outsideIP"))==DialogResult.No) return;
				else alert=true;
			}
			checkIP(tIPserwera.Text,out r);
			if (r==-1) return;
			if (r==0 && !alert && pytanie(Texts.getValue("outsideIP"))==DialogResult.No) return;
			
			// Reached only when every check passed or was accepted; the mask field is copied
			// without any check.
			ipSprawdzarki=tIPSprawdzarki.Text;
			ipBramki=tIPbramki.Text;
			ipserwera=tIPserwera.Text;
			maskaPodsieci=tMaska.Text;
			Close();
		}
		public void ShowError(string s)
		{
			MessageBox.Show(this, s, Texts.getValue("error"), MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
		public DialogResult pytanie(string s)
		{
		return MessageBox.Show(this, s, Texts.getValue("question"), MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#region Windows Forms Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.lIP = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.pPobierz = new System.Windows.Forms.Button();
			this.pZapisz = new System.Windows.Forms.Button();
			this.pAnuluj = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.tIPSprawdzarki = new AlriNor.poleIP();
			this.tIPserwera = new AlriNor.poleIP();
			this.tMaska = new AlriNor.poleIP();
			this.tIPbramki = new AlriNor.poleIP();
			this.SuspendLayout();
			// 
			// lIP
			// 
			this.lIP.AutoSize = true;
			this.lIP.Location = new System.Drawing.Point(29, 9);
			this.lIP.Name = "lIP";
			this.lIP.Size = new System.Drawing.Size(0, 13);
			this.lIP.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(15, 70);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(51, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "IP bramki";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 144);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(75, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Maska posieci";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(15, 104);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(120, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "IP serwera sprawdzarek";
			// 
			// pPobierz
			// 
			this.pPobierz.Location = new System.Drawing.Point(81, 175);
			this.pPobierz.Name = "pPobierz";
			this.pPobierz.Size = new System.Drawing.Size(260, 23);
			this.pPobierz.TabIndex = 45;
			this.pPobierz.Text = "&Pobierz ustawienia tego komputera";
			this.pPobierz.UseVisualStyleBackColor = true;
			this.pPobierz.Click += new System.EventHandler(this.pPobierz_Click);
			// 
			// pZapisz
			// 
			this.pZapisz.Location = new System.Drawing.Point(64, 231);
			this.pZapisz.Name = "pZapisz";
			this.pZapisz.Size = new System.Drawing.Size(75, 23);
			this.pZapisz.TabIndex = 6;
			this.pZapisz.Text = "&Zapisz";
			this.pZapisz.UseVisualStyleBackColor = true;
			this.pZapisz.Click += new System.EventHandler(this.pZapisz_Click);
			// 
			// pAnuluj
			// 
			this.pAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pAnuluj.Location = new System.Drawing.Point(245, 231);
			this.pAnuluj.Name = "pAnuluj";
			this.pAnuluj.Size = new System.Drawing.Size(75, 23);
			this.pAnuluj.TabIndex = 7;
			this.pAnuluj.Text = "&Anuluj";
			this.pAnuluj.UseVisualStyleBackColor = true;
			this.pAnuluj.Click += new System.EventHandler(this.pAnuluj_Click);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(15, 41);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(76, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "IP sprawdzarki";
			// 
			// tIPSprawdzarki
			// 
			this.tIPSprawdzarki.Location = new System.Drawing.Point(150, 34);
			this.tIPSprawdzarki.Name = "tIPSprawdzarki";
			this.tIPSprawdzarki.Size = new System.Drawing.Size(191, 20);
			this.tIPSprawdzarki.TabIndex = 1;
			this.tIPSprawdzarki.Text = "000.000.000.000";
			// 
			// tIPserwera
			// 
			this.tIPserwera.Location = new System.Drawing.Point(150, 101);
			this.tIPserwera.Name = "tIPserwera";
			this.tIPserwera.Size = new System.Drawing.Size(191, 20);
			this.tIPserwera.TabIndex = 3;
			this.tIPserwera.Text = "000.000.000.000";
			// 
			// tMaska
			// 
			this.tMaska.Location = new System.Drawing.Point(150, 137);
			this.tMaska.Name = "tMaska";
			this.tMaska.Size = new System.Drawing.Size(191, 20);
			this.tMaska.TabIndex = 4;
			this.tMaska.Text = "000.000.000.000";
			// 
			// tIPbramki
			// 
			this.tIPbramki.Location = new System.Drawing.Point(150, 70);
			this.tIPbramki.Name = "tIPbramki";
			this.tIPbramki.Size = new System.Drawing.Size(191, 20);
			this.tIPbramki.TabIndex = 2;
			this.tIPbramki.Text = "000.000.000.000";
			// 
			// netSettings
			// 
			this.AcceptButton = this.pZapisz;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.pAnuluj;
			this.ClientSize = new System.Drawing.Size(389, 258);
			this.ControlBox = false;
			this.Controls.Add(this.tIPSprawdzarki);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.pAnuluj);
			this.Controls.Add(this.pZapisz);
			this.Controls.Add(this.pPobierz);
			this.Controls.Add(this.tIPserwera);
			this.Controls.Add(this.tMaska);
			this.Controls.Add(this.tIPbramki);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lIP);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "netSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Ustawienia sieciowe";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

	}
}
