/*
 * Asks which of five data folders to send. The constructor takes the box captions from Texts as
 * folder1 to folder5. Send copies each box's state into dane by index, then sets ok and closes.
 * Cancel, which is also the form's CancelButton, only clears ok.
 */
using System;
using System.Windows.Forms;

namespace AlriNor
{
	/// <summary>
	/// Data-sending dialog: one box per folder, in the order of Form1's katalogiDoZapisu. After it
	/// closes, the caller reads ok (false when cancelled) and dane.
	/// </summary>
	public class Wysylka : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox[] katalogi;
		private System.Windows.Forms.Button pWyslij;
		private System.Windows.Forms.Button pAnuluj;
		public bool ok=false;
		public bool[] dane=new bool[5];
		public Wysylka()
		{
			InitializeComponent();
			this.Text=Texts.getValue("sendDialogTitle");
			for (int i=0; i<katalogi.Length; i++)
				katalogi[i].Text=Texts.getValue("folder"+(i+1));
			pWyslij.Text=Texts.getValue("sendButton");
			pAnuluj.Text=Texts.getValue("cancelButton");
		}
		void pWyslij_Click(object sender, System.EventArgs e)
		{
			// dane[i] follows box i, so dane[0] is the folder1 box; when cancelled, a fresh
			// dialog's dane stays all false.
			for (int i=0; i<katalogi.Length; i++)
				dane[i]=katalogi[i].Checked;
			ok=true;
			Close();
		}
		void pAnuluj_Click(object sender, System.EventArgs e)
		{
			ok=false;
			Close();
		}
		void InitializeComponent()
		{
			this.katalogi=new System.Windows.Forms.CheckBox[5];
			this.pWyslij=new System.Windows.Forms.Button();
			this.pAnuluj=new System.Windows.Forms.Button();
			this.SuspendLayout();
			for (int i=0; i<katalogi.Length; i++)
			{
				this.katalogi[i]=new System.Windows.Forms.CheckBox();
				this.katalogi[i].AutoSize=true;
				this.katalogi[i].Location=new System.Drawing.Point(20, 20+i*30);
				this.katalogi[i].Name="cKatalog"+(i+1);
				this.katalogi[i].TabIndex=i;
				this.katalogi[i].UseVisualStyleBackColor=true;
				this.Controls.Add(this.katalogi[i]);
			}
			// 
			// pWyslij
			// 
			this.pWyslij.Location=new System.Drawing.Point(120, 180);
			this.pWyslij.Name="pWyslij";
			this.pWyslij.Size=new System.Drawing.Size(75, 23);
			this.pWyslij.TabIndex=5;
			this.pWyslij.UseVisualStyleBackColor=true;
			this.pWyslij.Click+=new System.EventHandler(this.pWyslij_Click);
			// 
			// pAnuluj
			// 
			this.pAnuluj.DialogResult=System.Windows.Forms.DialogResult.Cancel;
			this.pAnuluj.Location=new System.Drawing.Point(330, 180);
			this.pAnuluj.Name="pAnuluj";
			this.pAnuluj.Size=new System.Drawing.Size(75, 23);
			this.pAnuluj.TabIndex=6;
			this.pAnuluj.UseVisualStyleBackColor=true;
			this.pAnuluj.Click+=new System.EventHandler(this.pAnuluj_Click);
			// 
			// Wysylka
			// 
			this.AcceptButton=this.pWyslij;
			this.AutoScaleDimensions=new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton=this.pAnuluj;
			this.ClientSize=new System.Drawing.Size(525, 220);
			this.ControlBox=false;
			this.Controls.Add(this.pAnuluj);
			this.Controls.Add(this.pWyslij);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.Name="Wysylka";
			this.ShowIcon=false;
			this.ShowInTaskbar=false;
			this.StartPosition=System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
