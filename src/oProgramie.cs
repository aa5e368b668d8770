/*
 * Shows the about box. The constructor fills the title and labels from Texts, adds Form1.wersja to
 * the version label and builds the mail link from the mailtoLink text. Clicking the link passes
 * its LinkData to Process.Start, which opens the mailto text with the system's mail handler. OK
 * closes the form, and Dispose also frees the container that owns the tooltip.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace AlriNor
{
	/// <summary>
	/// About dialog: program name, version with its date, and a mail link whose subject carries
	/// the version.
	/// </summary>
	public class oProgramie : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lTytul;
		private System.Windows.Forms.Label lWersja;
		private System.Windows.Forms.LinkLabel lMail;
		private System.Windows.Forms.ToolTip podpowiedz;
		private System.Windows.Forms.Button pOK;
		public oProgramie()
		{
			InitializeComponent();
			this.Text=Texts.getValue("aboutDialogTitle");
			lTytul.Text=Texts.getValue("title");
			lWersja.Text=Texts.getValue("version")+Form1.wersja;
			// The label shows the part between the first '<' and the first '>', so a text x<y>z
			// shows y.
			string mail=Texts.getValue("mailtoLink");
			// The link shows the address between '<' and '>' and opens the whole mailto text.
			lMail.Text=mail.Substring(mail.IndexOf('<')+1, mail.IndexOf('>')-mail.IndexOf('<')-1);
			// Form1.wersja goes after the whole mailtoLink text, past the part the label shows, so
			// the version ends the mail text.
			lMail.Links[0].LinkData="mailto:"+mail+Form1.wersja;
			podpowiedz.SetToolTip(lMail, Texts.getValue("toolTipTxt"));
			pOK.Text=Texts.getValue("okButton");
		}
		void lMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start((string)e.Link.LinkData);
		}
		void pOK_Click(object sender, System.EventArgs e)
		{
			Close();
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
		void InitializeComponent()
		{
			this.components=new System.ComponentModel.Container();
			this.lTytul=new System.Windows.Forms.Label();
			this.lWersja=new System.Windows.Forms.Label();
			this.lMail=new System.Windows.Forms.LinkLabel();
			this.podpowiedz=new System.Windows.Forms.ToolTip(this.components);
			this.pOK=new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lTytul
			// 
			this.lTytul.AutoSize=true;
			this.lTytul.Font=new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lTytul.Location=new System.Drawing.Point(22, 20);
			this.lTytul.Name="lTytul";
			this.lTytul.TabIndex=0;
			// 
			// lWersja
			// 
			this.lWersja.AutoSize=true;
			this.lWersja.Location=new System.Drawing.Point(22, 55);
			this.lWersja.Name="lWersja";
			this.lWersja.TabIndex=1;
			// 
			// lMail
			// 
			this.lMail.AutoSize=true;
			this.lMail.Location=new System.Drawing.Point(22, 85);
			this.lMail.Name="lMail";
			this.lMail.TabIndex=2;
			this.lMail.TabStop=true;
			this.lMail.LinkClicked+=new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lMail_LinkClicked);
			// 
			// pOK
			// 
			this.pOK.DialogResult=System.Windows.Forms.DialogResult.OK;
			this.pOK.Location=new System.Drawing.Point(160, 120);
			this.pOK.Name="pOK";
			this.pOK.Size=new System.Drawing.Size(75, 23);
			this.pOK.TabIndex=3;
			this.pOK.UseVisualStyleBackColor=true;
			this.pOK.Click+=new System.EventHandler(this.pOK_Click);
			// 
			// oProgramie
			// 
			this.AcceptButton=this.pOK;
			this.AutoScaleDimensions=new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton=this.pOK;
			this.ClientSize=new System.Drawing.Size(395, 155);
			this.Controls.Add(this.pOK);
			this.Controls.Add(this.lMail);
			this.Controls.Add(this.lWersja);
			this.Controls.Add(this.lTytul);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.Name="oProgramie";
			this.ShowIcon=false;
			this.ShowInTaskbar=false;
			this.StartPosition=System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
