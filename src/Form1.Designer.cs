namespace AlriNor
{
 partial class Form1
 {
  private System.ComponentModel.IContainer components = null;

  protected override void Dispose(bool disposing)
  {
   if(disposing&&(components!=null))
   {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
   System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1=new System.Windows.Forms.DataGridViewCellStyle();
   System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2=new System.Windows.Forms.DataGridViewCellStyle();
   System.ComponentModel.ComponentResourceManager resources=new System.ComponentModel.ComponentResourceManager(typeof(Form1));
   this.lista=new System.Windows.Forms.DataGridView();
   this.kolumnaTyp=new System.Windows.Forms.DataGridViewTextBoxColumn();
   this.IPsprawdzarki=new System.Windows.Forms.DataGridViewTextBoxColumn();
   this.status=new System.Windows.Forms.DataGridViewImageColumn();
   this.macAdres=new System.Windows.Forms.DataGridViewTextBoxColumn();
   this.synchronizacja=new System.Windows.Forms.DataGridViewCheckBoxColumn();
   this.pPobierz=new System.Windows.Forms.Button();
   this.pPrzeslij=new System.Windows.Forms.Button();
   this.menuStrip1=new System.Windows.Forms.MenuStrip();
   this.programToolStripMenuItem=new System.Windows.Forms.ToolStripMenuItem();
   this.ustawieniaToolStripMenuItem=new System.Windows.Forms.ToolStripMenuItem();
   this.aktualizacjaFirmwareuToolStripMenuItem=new System.Windows.Forms.ToolStripMenuItem();
   this.toolStripMenuItem1=new System.Windows.Forms.ToolStripSeparator();
   this.koniecToolStripMenuItem=new System.Windows.Forms.ToolStripMenuItem();
   this.opcjeToolStripMenuItem=new System.Windows.Forms.ToolStripMenuItem();
   this.ofd=new System.Windows.Forms.OpenFileDialog();
   this.logpanel=new System.Windows.Forms.Panel();
   this.lProgres=new System.Windows.Forms.Label();
   this.pClose=new System.Windows.Forms.Button();
   this.log=new System.Windows.Forms.RichTextBox();
   this.dataGridViewImageColumn1=new System.Windows.Forms.DataGridViewImageColumn();
   this.pZaznacz=new System.Windows.Forms.Button();
   this.pOdznacz=new System.Windows.Forms.Button();
   this.cPanelInfo=new System.Windows.Forms.CheckBox();
   this.splitContainer1=new System.Windows.Forms.SplitContainer();
   this.językToolStripMenuItem=new System.Windows.Forms.ToolStripMenuItem();
   this.toolStripMenuItem2=new System.Windows.Forms.ToolStripSeparator();
   this.oProgramieToolStripMenuItem=new System.Windows.Forms.ToolStripMenuItem();
   this.polskiToolStripMenuItem=new System.Windows.Forms.ToolStripMenuItem();
   this.angielskiToolStripMenuItem=new System.Windows.Forms.ToolStripMenuItem();
   ((System.ComponentModel.ISupportInitialize)(this.lista)).BeginInit();
   this.menuStrip1.SuspendLayout();
   this.logpanel.SuspendLayout();
   this.splitContainer1.Panel1.SuspendLayout();
   this.splitContainer1.Panel2.SuspendLayout();
   this.splitContainer1.SuspendLayout();
   this.SuspendLayout();
   // 
   // lista
   // 
   this.lista.AllowUserToAddRows=false;
   this.lista.AllowUserToDeleteRows=false;
   this.lista.AutoSizeColumnsMode=System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
   dataGridViewCellStyle1.Alignment=System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
   dataGridViewCellStyle1.BackColor=System.Drawing.SystemColors.Control;
   dataGridViewCellStyle1.Font=new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
   dataGridViewCellStyle1.ForeColor=System.Drawing.SystemColors.WindowText;
   dataGridViewCellStyle1.SelectionBackColor=System.Drawing.SystemColors.Highlight;
   dataGridViewCellStyle1.SelectionForeColor=System.Drawing.SystemColors.HighlightText;
   dataGridViewCellStyle1.WrapMode=System.Windows.Forms.DataGridViewTriState.True;
   this.lista.ColumnHeadersDefaultCellStyle=dataGridViewCellStyle1;
   this.lista.ColumnHeadersHeightSizeMode=System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
   this.lista.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
    this.kolumnaTyp,
    this.IPsprawdzarki,
    this.status,
    this.macAdres,
    this.synchronizacja});
   dataGridViewCellStyle2.Alignment=System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
   dataGridViewCellStyle2.BackColor=System.Drawing.SystemColors.Window;
   dataGridViewCellStyle2.Font=new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
   dataGridViewCellStyle2.ForeColor=System.Drawing.SystemColors.ControlText;
   dataGridViewCellStyle2.SelectionBackColor=System.Drawing.SystemColors.Highlight;
   dataGridViewCellStyle2.SelectionForeColor=System.Drawing.SystemColors.HighlightText;
   dataGridViewCellStyle2.WrapMode=System.Windows.Forms.DataGridViewTriState.False;
   this.lista.DefaultCellStyle=dataGridViewCellStyle2;
   this.lista.Dock=System.Windows.Forms.DockStyle.Fill;
   this.lista.Location=new System.Drawing.Point(0, 0);
   this.lista.Name="lista";
   this.lista.RowHeadersVisible=false;
   this.lista.SelectionMode=System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
   this.lista.Size=new System.Drawing.Size(534, 206);
   this.lista.TabIndex=0;
   this.lista.KeyUp+=new System.Windows.Forms.KeyEventHandler(this.lista_KeyUp);
   // 
   // kolumnaTyp
   // 
   this.kolumnaTyp.HeaderText="Typ";
   this.kolumnaTyp.Name="kolumnaTyp";
   this.kolumnaTyp.ReadOnly=true;
   this.kolumnaTyp.Visible=false;
   // 
   // IPsprawdzarki
   // 
   this.IPsprawdzarki.HeaderText="IP Sprawdzarki";
   this.IPsprawdzarki.Name="IPsprawdzarki";
   this.IPsprawdzarki.ReadOnly=true;
   this.IPsprawdzarki.SortMode=System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
   // 
   // status
   // 
   this.status.HeaderText="Status";
   this.status.Image=global::AlriNor.Properties.Resources.znakzapytania;
   this.status.Name="status";
   this.status.ReadOnly=true;
   // 
   // macAdres
   // 
   this.macAdres.HeaderText="macAdres";
   this.macAdres.Name="macAdres";
   this.macAdres.ReadOnly=true;
   this.macAdres.Visible=false;
   // 
   // synchronizacja
   // 
   this.synchronizacja.HeaderText="Synchronizacja";
   this.synchronizacja.Name="synchronizacja";
   // 
   // pPobierz
   // 
   this.pPobierz.Anchor=((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
   this.pPobierz.Enabled=false;
   this.pPobierz.Location=new System.Drawing.Point(537, 28);
   this.pPobierz.Name="pPobierz";
   this.pPobierz.Size=new System.Drawing.Size(106, 23);
   this.pPobierz.TabIndex=1;
   this.pPobierz.Text="Pobierz &statystyki";
   this.pPobierz.UseVisualStyleBackColor=true;
   this.pPobierz.EnabledChanged+=new System.EventHandler(this.pPobierz_EnabledChanged);
   this.pPobierz.Click+=new System.EventHandler(this.pPobierz_Click);
   // 
   // pPrzeslij
   // 
   this.pPrzeslij.Anchor=((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
   this.pPrzeslij.Enabled=false;
   this.pPrzeslij.Location=new System.Drawing.Point(537, 66);
   this.pPrzeslij.Name="pPrzeslij";
   this.pPrzeslij.Size=new System.Drawing.Size(106, 23);
   this.pPrzeslij.TabIndex=2;
   this.pPrzeslij.Text="Prześlij &dane";
   this.pPrzeslij.UseVisualStyleBackColor=true;
   this.pPrzeslij.Click+=new System.EventHandler(this.pPrzeslij_Click);
   // 
   // menuStrip1
   // 
   this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
    this.programToolStripMenuItem,
    this.opcjeToolStripMenuItem});
   this.menuStrip1.Location=new System.Drawing.Point(0, 0);
   this.menuStrip1.Name="menuStrip1";
   this.menuStrip1.Size=new System.Drawing.Size(655, 24);
   this.menuStrip1.TabIndex=3;
   this.menuStrip1.Text="menuStrip1";
   // 
   // programToolStripMenuItem
   // 
   this.programToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
    this.ustawieniaToolStripMenuItem,
    this.aktualizacjaFirmwareuToolStripMenuItem,
    this.toolStripMenuItem1,
    this.koniecToolStripMenuItem});
   this.programToolStripMenuItem.Name="programToolStripMenuItem";
   this.programToolStripMenuItem.Size=new System.Drawing.Size(59, 20);
   this.programToolStripMenuItem.Text="&Program";
   // 
   // ustawieniaToolStripMenuItem
   // 
   this.ustawieniaToolStripMenuItem.Name="ustawieniaToolStripMenuItem";
   this.ustawieniaToolStripMenuItem.ShortcutKeys=((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.U)));
   this.ustawieniaToolStripMenuItem.Size=new System.Drawing.Size(263, 22);
   this.ustawieniaToolStripMenuItem.Text="&Ustawienia sprawdzarek";
   this.ustawieniaToolStripMenuItem.Click+=new System.EventHandler(this.ustawieniaToolStripMenuItem_Click);
   // 
   // aktualizacjaFirmwareuToolStripMenuItem
   // 
   this.aktualizacjaFirmwareuToolStripMenuItem.Enabled=false;
   this.aktualizacjaFirmwareuToolStripMenuItem.Name="aktualizacjaFirmwareuToolStripMenuItem";
   this.aktualizacjaFirmwareuToolStripMenuItem.ShortcutKeys=((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control|System.Windows.Forms.Keys.Shift)
    |System.Windows.Forms.Keys.F)));
   this.aktualizacjaFirmwareuToolStripMenuItem.Size=new System.Drawing.Size(263, 22);
   this.aktualizacjaFirmwareuToolStripMenuItem.Text="&Aktualizacja firmware'u";
   this.aktualizacjaFirmwareuToolStripMenuItem.Click+=new System.EventHandler(this.aktualizacjaFirmwareuToolStripMenuItem_Click);
   // 
   // toolStripMenuItem1
   // 
   this.toolStripMenuItem1.Name="toolStripMenuItem1";
   this.toolStripMenuItem1.Size=new System.Drawing.Size(260, 6);
   // 
   // koniecToolStripMenuItem
   // 
   this.koniecToolStripMenuItem.Name="koniecToolStripMenuItem";
   this.koniecToolStripMenuItem.ShortcutKeys=((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt|System.Windows.Forms.Keys.X)));
   this.koniecToolStripMenuItem.Size=new System.Drawing.Size(263, 22);
   this.koniecToolStripMenuItem.Text="&Koniec";
   this.koniecToolStripMenuItem.Click+=new System.EventHandler(this.koniecToolStripMenuItem_Click);
   // 
   // opcjeToolStripMenuItem
   // 
   this.opcjeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
    this.językToolStripMenuItem,
    this.toolStripMenuItem2,
    this.oProgramieToolStripMenuItem});
   this.opcjeToolStripMenuItem.Name="opcjeToolStripMenuItem";
   this.opcjeToolStripMenuItem.ShortcutKeys=System.Windows.Forms.Keys.F1;
   this.opcjeToolStripMenuItem.ShowShortcutKeys=false;
   this.opcjeToolStripMenuItem.Size=new System.Drawing.Size(47, 20);
   this.opcjeToolStripMenuItem.Text="&Opcje";
   // 
   // ofd
   // 
   this.ofd.CheckFileExists=false;
   this.ofd.CheckPathExists=false;
   this.ofd.Filter="Plik z programem (*.bin) | *.bin";
   this.ofd.InitialDirectory=".";
   this.ofd.ShowReadOnly=true;
   this.ofd.Title="Wybierz plik z progrmem";
   // 
   // logpanel
   // 
   this.logpanel.Anchor=((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom)
    |System.Windows.Forms.AnchorStyles.Left)
    |System.Windows.Forms.AnchorStyles.Right)));
   this.logpanel.AutoSizeMode=System.Windows.Forms.AutoSizeMode.GrowAndShrink;
   this.logpanel.Controls.Add(this.lProgres);
   this.logpanel.Controls.Add(this.pClose);
   this.logpanel.Controls.Add(this.log);
   this.logpanel.Location=new System.Drawing.Point(3, 3);
   this.logpanel.Name="logpanel";
   this.logpanel.Size=new System.Drawing.Size(528, 196);
   this.logpanel.TabIndex=4;
   // 
   // lProgres
   // 
   this.lProgres.AutoSize=true;
   this.lProgres.Location=new System.Drawing.Point(9, 203);
   this.lProgres.Name="lProgres";
   this.lProgres.Size=new System.Drawing.Size(0, 13);
   this.lProgres.TabIndex=2;
   // 
   // pClose
   // 
   this.pClose.Anchor=System.Windows.Forms.AnchorStyles.Bottom;
   this.pClose.Location=new System.Drawing.Point(200, 173);
   this.pClose.Name="pClose";
   this.pClose.Size=new System.Drawing.Size(75, 23);
   this.pClose.TabIndex=1;
   this.pClose.Text="Sc&howaj";
   this.pClose.UseVisualStyleBackColor=true;
   this.pClose.Click+=new System.EventHandler(this.pClose_Click);
   // 
   // log
   // 
   this.log.Anchor=((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom)
    |System.Windows.Forms.AnchorStyles.Left)
    |System.Windows.Forms.AnchorStyles.Right)));
   this.log.DetectUrls=false;
   this.log.Location=new System.Drawing.Point(0, 0);
   this.log.MaxLength=0;
   this.log.Name="log";
   this.log.ReadOnly=true;
   this.log.Size=new System.Drawing.Size(522, 170);
   this.log.TabIndex=0;
   this.log.Text="";
   this.log.TextChanged+=new System.EventHandler(this.log_TextChanged);
   this.log.KeyDown+=new System.Windows.Forms.KeyEventHandler(this.log_KeyDown);
   // 
   // dataGridViewImageColumn1
   // 
   this.dataGridViewImageColumn1.HeaderText="Status";
   this.dataGridViewImageColumn1.Image=global::AlriNor.Properties.Resources.znakzapytania;
   this.dataGridViewImageColumn1.Name="dataGridViewImageColumn1";
   this.dataGridViewImageColumn1.ReadOnly=true;
   this.dataGridViewImageColumn1.Width=117;
   // 
   // pZaznacz
   // 
   this.pZaznacz.Anchor=((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
   this.pZaznacz.Enabled=false;
   this.pZaznacz.Location=new System.Drawing.Point(537, 116);
   this.pZaznacz.Name="pZaznacz";
   this.pZaznacz.Size=new System.Drawing.Size(106, 23);
   this.pZaznacz.TabIndex=5;
   this.pZaznacz.Text="&Zaznacz wszystkie";
   this.pZaznacz.UseVisualStyleBackColor=true;
   this.pZaznacz.Click+=new System.EventHandler(this.pZaznacz_Click);
   // 
   // pOdznacz
   // 
   this.pOdznacz.Anchor=((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
   this.pOdznacz.Enabled=false;
   this.pOdznacz.Location=new System.Drawing.Point(537, 155);
   this.pOdznacz.Name="pOdznacz";
   this.pOdznacz.Size=new System.Drawing.Size(106, 23);
   this.pOdznacz.TabIndex=6;
   this.pOdznacz.Text="Odznacz &wszystkie";
   this.pOdznacz.UseVisualStyleBackColor=true;
   this.pOdznacz.Click+=new System.EventHandler(this.pOdznacz_Click);
   // 
   // cPanelInfo
   // 
   this.cPanelInfo.Anchor=((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Right)));
   this.cPanelInfo.AutoEllipsis=true;
   this.cPanelInfo.Checked=true;
   this.cPanelInfo.CheckState=System.Windows.Forms.CheckState.Checked;
   this.cPanelInfo.Location=new System.Drawing.Point(537, 207);
   this.cPanelInfo.Name="cPanelInfo";
   this.cPanelInfo.Size=new System.Drawing.Size(118, 43);
   this.cPanelInfo.TabIndex=7;
   this.cPanelInfo.Text="Panel &informacyjny widoczny";
   this.cPanelInfo.UseVisualStyleBackColor=true;
   this.cPanelInfo.CheckedChanged+=new System.EventHandler(this.cPanelInfo_CheckedChanged);
   // 
   // splitContainer1
   // 
   this.splitContainer1.Anchor=((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom)
    |System.Windows.Forms.AnchorStyles.Left)
    |System.Windows.Forms.AnchorStyles.Right)));
   this.splitContainer1.Location=new System.Drawing.Point(0, 27);
   this.splitContainer1.Name="splitContainer1";
   this.splitContainer1.Orientation=System.Windows.Forms.Orientation.Horizontal;
   this.splitContainer1.Panel1.Controls.Add(this.lista);
   this.splitContainer1.Panel2.Controls.Add(this.logpanel);
   this.splitContainer1.Panel2MinSize=0;
   this.splitContainer1.Size=new System.Drawing.Size(534, 412);
   this.splitContainer1.SplitterDistance=206;
   this.splitContainer1.TabIndex=8;
   this.splitContainer1.SplitterMoved+=new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
   // 
   // językToolStripMenuItem
   // 
   this.językToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
    this.polskiToolStripMenuItem,
    this.angielskiToolStripMenuItem});
   this.językToolStripMenuItem.Name="językToolStripMenuItem";
   this.językToolStripMenuItem.Size=new System.Drawing.Size(152, 22);
   this.językToolStripMenuItem.Text="&Język";
   // 
   // toolStripMenuItem2
   // 
   this.toolStripMenuItem2.Name="toolStripMenuItem2";
   this.toolStripMenuItem2.Size=new System.Drawing.Size(149, 6);
   // 
   // oProgramieToolStripMenuItem
   // 
   this.oProgramieToolStripMenuItem.Name="oProgramieToolStripMenuItem";
   this.oProgramieToolStripMenuItem.Size=new System.Drawing.Size(152, 22);
   this.oProgramieToolStripMenuItem.Text="&O programie";
   this.oProgramieToolStripMenuItem.Click+=new System.EventHandler(this.oProgramieToolStripMenuItem_Click);
   // 
   // polskiToolStripMenuItem
   // 
   this.polskiToolStripMenuItem.Name="polskiToolStripMenuItem";
   this.polskiToolStripMenuItem.Size=new System.Drawing.Size(152, 22);
   this.polskiToolStripMenuItem.Text="&Polski";
   this.polskiToolStripMenuItem.Click+=new System.EventHandler(this.polskiToolStripMenuItem_Click);
   // 
   // angielskiToolStripMenuItem
   // 
   this.angielskiToolStripMenuItem.Name="angielskiToolStripMenuItem";
   this.angielskiToolStripMenuItem.Size=new System.Drawing.Size(152, 22);
   this.angielskiToolStripMenuItem.Text="&Angielski";
   this.angielskiToolStripMenuItem.Click+=new System.EventHandler(this.angielskiToolStripMenuItem_Click);
   // 
   // Form1
   // 
   this.AutoScaleDimensions=new System.Drawing.SizeF(6F, 13F);
   this.AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
   this.ClientSize=new System.Drawing.Size(655, 438);
   this.Controls.Add(this.splitContainer1);
   this.Controls.Add(this.cPanelInfo);
   this.Controls.Add(this.pOdznacz);
   this.Controls.Add(this.pZaznacz);
   this.Controls.Add(this.pPrzeslij);
   this.Controls.Add(this.pPobierz);
   this.Controls.Add(this.menuStrip1);
   this.Icon=((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
   this.KeyPreview=true;
   this.MainMenuStrip=this.menuStrip1;
   this.MinimumSize=new System.Drawing.Size(500, 400);
   this.Name="Form1";
   this.StartPosition=System.Windows.Forms.FormStartPosition.CenterScreen;
   this.Text="Program do obsługi sprawdzarek AlriNor";
   this.FormClosing+=new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
   this.Load+=new System.EventHandler(this.Form1_Load);
   this.Resize+=new System.EventHandler(this.Form1_Resize);
   ((System.ComponentModel.ISupportInitialize)(this.lista)).EndInit();
   this.menuStrip1.ResumeLayout(false);
   this.menuStrip1.PerformLayout();
   this.logpanel.ResumeLayout(false);
   this.logpanel.PerformLayout();
   this.splitContainer1.Panel1.ResumeLayout(false);
   this.splitContainer1.Panel2.ResumeLayout(false);
   this.splitContainer1.ResumeLayout(false);
   this.ResumeLayout(false);
   this.PerformLayout();
  }

  private System.Windows.Forms.DataGridView lista;
  private System.Windows.Forms.Button pPobierz;
  private System.Windows.Forms.Button pPrzeslij;
  private System.Windows.Forms.MenuStrip menuStrip1;
  private System.Windows.Forms.ToolStripMenuItem programToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem ustawieniaToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem aktualizacjaFirmwareuToolStripMenuItem;
  private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
  private System.Windows.Forms.ToolStripMenuItem koniecToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem opcjeToolStripMenuItem;
  private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
  private System.Windows.Forms.OpenFileDialog ofd;
  private System.Windows.Forms.Panel logpanel;
  private System.Windows.Forms.RichTextBox log;
  private System.Windows.Forms.Button pClose;
  private System.Windows.Forms.Label lProgres;
  private System.Windows.Forms.Button pZaznacz;
  private System.Windows.Forms.Button pOdznacz;
  private System.Windows.Forms.CheckBox cPanelInfo;
  private System.Windows.Forms.SplitContainer splitContainer1;
  private System.Windows.Forms.DataGridViewTextBoxColumn kolumnaTyp;
  private System.Windows.Forms.DataGridViewTextBoxColumn IPsprawdzarki;
  private System.Windows.Forms.DataGridViewImageColumn status;
  private System.Windows.Forms.DataGridViewTextBoxColumn macAdres;
  private System.Windows.Forms.DataGridViewCheckBoxColumn synchronizacja;
  private System.Windows.Forms.ToolStripMenuItem językToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem polskiToolStripMenuItem;
  private System.Windows.Forms.ToolStripMenuItem angielskiToolStripMenuItem;
  private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
  private System.Windows.Forms.ToolStripMenuItem oProgramieToolStripMenuItem;
 }
}
