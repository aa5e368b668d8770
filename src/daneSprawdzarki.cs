/*
 * Collects an IPv4 address, typed into a fixed-layout poleIP field, plus a description. The
 * constructor finds the first IPv4 address and mask on a running interface and shows them.
 * pDodaj_Click validates the groups and the first group's class. It warns when the address lies
 * outside the private range of the local address, then copies the field values into adresIP and
 * opis and closes. Cancel closes with adresIP emptied.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace AlriNor
{
	public class daneSprawdzarki : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private poleIP tIP;
		private System.Windows.Forms.Button pDodaj;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tOpis;
		private System.Windows.Forms.Button pAnuluj;
		private System.Windows.Forms.Label lIP;
		public string adresIP="";
		public string opis="";
		string adresLokalny="",maskaLokalna;
		public daneSprawdzarki(string ip, string opis)
		{
			InitializeComponent();
			this.Text=Texts.getValue("priceCheckerFormTitle");
			label1.Text=Texts.getValue("ipAddress");
			label2.Text=Texts.getValue("description");
			pDodaj.Text=Texts.getValue("addButton");
			pAnuluj.Text=Texts.getValue("cancelButton");
			tIP.Focus();
			tIP.DeselectAll();tIP.SelectionStart=0;tIP.SelectionLength=0;
			// If no running interface has an IPv4 unicast address, adresLokalny stays empty and
			// lIP stays blank.
			foreach (NetworkInterface c in NetworkInterface.GetAllNetworkInterfaces()) 
				{	if(c.OperationalStatus == OperationalStatus.Up) 
					{	foreach (UnicastIPAddressInformation d in c.GetIPProperties().UnicastAddresses) 
						{	if(d.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) 
							{	adresLokalny=d.Address.ToString(); 
								maskaLokalna=d.IPv4Mask.ToString();
								lIP.Text=Texts.getValue("thisPCIPMask")+adresLokalny+"/"+maskaLokalna;
								break;
							}
						}
						// Once set, lIP.Text contains the "/" separator, so a non-empty label
						// means an address was found and the outer loop ends too.
						if (lIP.Text!="") break;
					}
				}
			

		}

		void pAnuluj_Click(object sender, System.EventArgs e)
		{
			adresIP=""; 
			Close();
		}
		void pDodaj_Click(object sender, System.EventArgs e)
		{
			bool alert=false;
			// With no local address, grupyLokalne is one empty string, so none of the range rules
			// below match and no warning appears.
			string[] grupyLokalne=adresLokalny.Split(new char[]{'.'});
			string[] grupyIP=tIP.Text.Split(new char[]{'.'});
			int pierwszaGrupa=int.Parse(grupyIP[0]);
			foreach(string s in grupyIP)
			if (int.Parse(s)>255) 
			{   ShowError(Texts.getValue("wrongValue")+s);
				tIP.Focus();return;
			}
			if (pierwszaGrupa==0) 
				{ShowError(Texts.getValue("wrongAddress"));tIP.Focus();return;}
			// Test 240 before 224: any first group from 240 to 255 also has its top three bits set
			// and would otherwise be reported as class D.
			if ((pierwszaGrupa & 240)==240)
			{ShowError(Texts.getValue("eClassIP"));tIP.Focus();return;}
			if ((pierwszaGrupa & 224)==224)
			{ShowError(Texts.getValue("dClassIP"));tIP.Focus();return;}
			// The checker groups are zero-padded ("010"), so the 10.x range is compared as a number.
			if (grupyLokalne[0]=="10" && pierwszaGrupa!=10)
			{alert=true;}
			if (grupyLokalne[0]=="172")
			{
				// For a local 172 address the second group must be 16 to 31, e.g. 172.020.x.x
				// passes and 172.015.x.x warns.
				if (grupyIP[0]!=grupyLokalne[0] || int.Parse(grupyIP[1])<16 || int.Parse(grupyIP[1])>31)
				{alert=true;}
			}
			if (grupyLokalne[0]=="192" && grupyLokalne[1]=="168" && (grupyIP[0]!=grupyLokalne[0] || grupyIP[1]!=grupyLokalne[1]))
			{
				alert=true;
			}
			if (alert==true)
			{
				// No, the default button in pytanie, returns to the field; Yes accepts the address
				// anyway.
				if (pytanie(Texts.getValue("outsideIP"))== DialogResult.No) {tIP.Focus();return;}
			}
			adresIP=tIP.Text;
			opis=tOpis.Text;
			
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
		void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.pDodaj = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.tOpis = new System.Windows.Forms.TextBox();
			this.pAnuluj = new System.Windows.Forms.Button();
			this.lIP = new System.Windows.Forms.Label();
			this.tIP = new AlriNor.poleIP();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(26, 50);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(47, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Adres IP";
			// 
			// pDodaj
			// 
			this.pDodaj.Location = new System.Drawing.Point(42, 140);
			this.pDodaj.Name = "pDodaj";
			this.pDodaj.Size = new System.Drawing.Size(75, 23);
			this.pDodaj.TabIndex = 3;
			this.pDodaj.Text = "&Dodaj";
			this.pDodaj.UseVisualStyleBackColor = true;
			this.pDodaj.Click += new System.EventHandler(this.pDodaj_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(26, 89);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(28, 13);
			this.label2.TabIndex = 9;
			this.label2.Text = "Opis";
			// 
			// tOpis
			// 
			this.tOpis.Location = new System.Drawing.Point(131, 89);
			this.tOpis.Multiline = true;
			this.tOpis.Name = "tOpis";
			this.tOpis.Size = new System.Drawing.Size(202, 20);
			this.tOpis.TabIndex = 2;
			// 
			// pAnuluj
			// 
			this.pAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pAnuluj.Location = new System.Drawing.Point(220, 140);
			this.pAnuluj.Name = "pAnuluj";
			this.pAnuluj.Size = new System.Drawing.Size(75, 23);
			this.pAnuluj.TabIndex = 4;
			this.pAnuluj.Text = "&Anuluj";
			this.pAnuluj.UseVisualStyleBackColor = true;
			this.pAnuluj.Click += new System.EventHandler(this.pAnuluj_Click);
			// 
			// lIP
			// 
			this.lIP.AutoSize = true;
			this.lIP.Location = new System.Drawing.Point(24, 21);
			this.lIP.Name = "lIP";
			this.lIP.Size = new System.Drawing.Size(0, 13);
			this.lIP.TabIndex = 12;
			// 
			// tIP
			// 
			this.tIP.AcceptsReturn = true;
			this.tIP.AcceptsTab = true;
			this.tIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.tIP.Location = new System.Drawing.Point(131, 43);
			this.tIP.MaxLength = 17;
			this.tIP.Name = "tIP";
			this.tIP.Size = new System.Drawing.Size(202, 21);
			this.tIP.TabIndex = 1;
			this.tIP.Text = "000.000.000.000";
			// 
			// daneSprawdzarki
			// 
			this.AcceptButton = this.pDodaj;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.pAnuluj;
			this.ClientSize = new System.Drawing.Size(370, 178);
			this.ControlBox = false;
			this.Controls.Add(this.lIP);
			this.Controls.Add(this.pAnuluj);
			this.Controls.Add(this.tOpis);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pDodaj);
			this.Controls.Add(this.tIP);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "daneSprawdzarki";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dane sprawdzarki";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
