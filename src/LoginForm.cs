/*
 * Modal prompt for a login and a password. The constructor localizes the captions and pre-fills
 * both boxes. OK copies the boxes into the public login and haslo fields and closes only when both
 * are non-empty; Cancel closes with login emptied.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlriNor
{
	public class LoginForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tLogin;
		private System.Windows.Forms.TextBox tHaslo;
		private System.Windows.Forms.Button pOK;
		private System.Windows.Forms.Button pAnuluj;
		private System.Windows.Forms.CheckBox cPokazHaslo;
		public string login=""; public string haslo="";
		public LoginForm(string login, string haslo,string opis)
		{
			InitializeComponent();
			this.Text=Texts.getValue("ftpSettingsDialogTitle");
			label1.Text=Texts.getValue("loginTxt");
			label2.Text=Texts.getValue("passTxt");
			cPokazHaslo.Text=Texts.getValue("showPass");
			pOK.Text=Texts.getValue("okButton");
			pAnuluj.Text=Texts.getValue("cancelButton");
			tLogin.Text=login;tHaslo.Text=haslo;
		}
		
		void pAnuluj_Click(object sender, System.EventArgs e)
		{
			// After Cancel, or Esc through the form's cancel button, login is empty, whereas OK
			// never closes with an empty login.
			login=""; Close();
		}
		void pOK_Click(object sender, System.EventArgs e)
		{  login=tLogin.Text; haslo=tHaslo.Text;
		// Returning without Close keeps the dialog open; login is checked first, so with both
		// boxes empty only the login message appears.
		if (login.Length<1) {ShowError(Texts.getValue("enterLogin"));return;}
		if (haslo.Length<1) {ShowError(Texts.getValue("enterPass"));return;}
			Close();
		}
		public void ShowError(string s)
		{
			MessageBox.Show(this, s, Texts.getValue("error"), MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
		void cPokazHaslo_CheckedChanged(object sender, System.EventArgs e)
		{
			// PasswordChar '\0' shows the text as typed, and '*' masks it again, as the designer
			// sets it initially.
			if (cPokazHaslo.Checked )
			{
				tHaslo.PasswordChar= '\0';
			}
			else tHaslo.PasswordChar= '*';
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
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tLogin = new System.Windows.Forms.TextBox();
			this.tHaslo = new System.Windows.Forms.TextBox();
			this.pOK = new System.Windows.Forms.Button();
			this.pAnuluj = new System.Windows.Forms.Button();
			this.cPokazHaslo = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label1.Location = new System.Drawing.Point(22, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Login";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label2.Location = new System.Drawing.Point(22, 85);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(47, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Hasło";
			// 
			// tLogin
			// 
			this.tLogin.Location = new System.Drawing.Point(86, 47);
			this.tLogin.Name = "tLogin";
			this.tLogin.Size = new System.Drawing.Size(414, 20);
			this.tLogin.TabIndex = 1;
			// 
			// tHaslo
			// 
			this.tHaslo.Location = new System.Drawing.Point(86, 81);
			this.tHaslo.Name = "tHaslo";
			this.tHaslo.PasswordChar = '*';
			this.tHaslo.Size = new System.Drawing.Size(414, 20);
			this.tHaslo.TabIndex = 2;
			// 
			// pOK
			// 
			this.pOK.Location = new System.Drawing.Point(86, 140);
			this.pOK.Name = "pOK";
			this.pOK.Size = new System.Drawing.Size(75, 23);
			this.pOK.TabIndex = 4;
			this.pOK.Text = "&OK";
			this.pOK.UseVisualStyleBackColor = true;
			this.pOK.Click += new System.EventHandler(this.pOK_Click);
			// 
			// pAnuluj
			// 
			this.pAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pAnuluj.Location = new System.Drawing.Point(342, 140);
			this.pAnuluj.Name = "pAnuluj";
			this.pAnuluj.Size = new System.Drawing.Size(75, 23);
			this.pAnuluj.TabIndex = 5;
			this.pAnuluj.Text = "&Anuluj";
			this.pAnuluj.UseVisualStyleBackColor = true;
			this.pAnuluj.Click += new System.EventHandler(this.pAnuluj_Click);
			// 
			// cPokazHaslo
			// 
			this.cPokazHaslo.AutoSize = true;
			this.cPokazHaslo.Location = new System.Drawing.Point(86, 107);
			this.cPokazHaslo.Name = "cPokazHaslo";
			this.cPokazHaslo.Size = new System.Drawing.Size(86, 17);
			this.cPokazHaslo.TabIndex = 3;
			this.cPokazHaslo.Text = "&Pokaż hasło";
			this.cPokazHaslo.UseVisualStyleBackColor = true;
			this.cPokazHaslo.CheckedChanged += new System.EventHandler(this.cPokazHaslo_CheckedChanged);
			// 
			// LoginForm
			// 
			this.AcceptButton = this.pOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.pAnuluj;
			this.ClientSize = new System.Drawing.Size(525, 175);
			this.ControlBox = false;
			this.Controls.Add(this.cPokazHaslo);
			this.Controls.Add(this.pAnuluj);
			this.Controls.Add(this.pOK);
			this.Controls.Add(this.tHaslo);
			this.Controls.Add(this.tLogin);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LoginForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Ustawienia FTP";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
	}
}
