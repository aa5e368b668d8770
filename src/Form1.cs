/*
 * Keeps a list of networked devices loaded from a text file and, for the rows ticked in the grid's
 * last column, downloads files from each device over FTP, uploads local folders, or uploads a
 * chosen firmware file. Each of the three operation handlers rebuilds the per-row arrays ftp,
 * watki, zakonczone and bledy, starts one background thread per ticked row, then polls zakonczone
 * on the UI thread while pumping messages until every flag is true. Workers report back only
 * through zapiszLog and ustawStatus, which marshal onto the UI thread, and they check the volatile
 * przerwijOdczyt flag that the abort button sets. Window size, position, splitter, info-panel
 * state and language persist in the current user's registry between runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlriNor.Properties;
using Microsoft.Win32;

namespace AlriNor
{
 public partial class Form1 : Form
 {
  /// <summary>
  /// setLanguage joins these two values with the localized "from" word to build wersja.
  /// </summary>
  private static string numerWersji = "1.12";
  private static string dataWersji = "17/01/2014";
  public static string wersja = "";
  /// <summary>
  /// Field separator in the device list file; a line is loaded only if it splits into exactly nine
  /// fields.
  /// </summary>
  public const char znakPodzialu = '\x0';
  /// <summary>
  /// Subkey under HKEY_CURRENT_USER that holds the saved window layout and language.
  /// </summary>
  private const string scRejestru = "SOFTWARE\\sprAlriNor";
  /// <summary>
  /// Holds a bare relative name during the constructor's first odczytPliku call, which resolves it
  /// against the startup folder the constructor has just made current; the constructor then
  /// replaces it with an absolute path.
  /// </summary>
  public static string plikSprawdzarek = "alrinor.txt";
  /// <summary>
  /// Column indices into lista; they must match the order in which the designer adds the columns.
  /// </summary>
  private const int KOLUMNA_TYP_SPR = 0;
  private const int KOLUMNA_IP = 1;
  private const int KOLUMNA_STATUS = 2;
  private const int KOLUMNA_MACADRES = 3;
  private const int KOLUMNA_SYNCHRONIZACJA = 4;
  /// <summary>
  /// Status codes passed to statusSpr; any value it does not match, STATUS_NIEZNANY included, shows
  /// the question-mark image.
  /// </summary>
  private const int STATUS_NIEZNANY = 0;
  private const int STATUS_OK = 1;
  private const int STATUS_BLAD = 2;
  private const int STATUS_DOWNLOAD = 3;
  private const int STATUS_UPLOAD = 4;
  private const int STATUS_LACZENIE = 5;
  /// <summary>
  /// Local folders sent by the data upload, in this order; element i matches element i of the bool
  /// array returned by the Wysylka dialog. odczytPliku creates each one in the current directory if
  /// it is missing.
  /// </summary>
  private string[] katalogiDoZapisu = {
   "ADS",
   "ADS_WAV",
   "CONFIG",
   "SKINS",
   "BASE_OFFLINE"
  };
  /// <summary>
  /// Folders listed here are not walked recursively: only files named in plikiDozapisu are sent
  /// from them, and a failure to create them remotely is not logged.
  /// </summary>
  private List<string> katalogiSpecjalne = new List<string> {
   "BASE_OFFLINE"
  };
  /// <summary>
  /// Names are lowercase because uploadKatalogu lowercases each local file name before looking it
  /// up here.
  /// </summary>
  private List<string> plikiDozapisu = new List<string> {
   "towary.txt"
  };
  /// <summary>
  /// Files fetched from each device's checker_ftp folder during a statistics download.
  /// </summary>
  private string[] plikiDoPobrania = {
   "stats.txt"
  };
  /// <summary>
  /// Parsed device records kept in step with lista: grid row i describes device i, and workers
  /// index both with the same number.
  /// </summary>
  private List<sprawdzarka> sprawdzarki = new List<sprawdzarka>();
  /// <summary>
  /// Per-row arrays rebuilt for each operation and indexed by grid row; unticked rows keep null
  /// entries.
  /// </summary>
  private FTP[] ftp;
  private Thread[] watki;
  /// <summary>
  /// Starts true for every row and is cleared only for ticked rows, so the UI wait loop ends once
  /// every started worker has set its flag in its outer finally.
  /// </summary>
  private bool[] zakonczone;
  /// <summary>
  /// Set when a file upload fails, so the recursive folder walk and the folder loop in zapisDanych
  /// stop for that row.
  /// </summary>
  private bool[] bledy;
  /// <summary>
  /// Starts as the designer's splitter distance in pixels; cPanelInfo_CheckedChanged then stores
  /// and reads it as a percentage of the container height.
  /// </summary>
  private int polozeniePodzialu;
  /// <summary>
  /// Set by a "normal" command-line argument; Form1_Load then skips restoring the saved window
  /// state, panel state, splitter and language.
  /// </summary>
  private bool uruchamiajNormalnie;
  /// <summary>
  /// Volatile because workers poll it while the UI thread sets it in pClose_Click; resetStatusow
  /// clears it before every operation.
  /// </summary>
  private volatile bool przerwijOdczyt;

  /// <summary>
  /// The order matters: arguments are read first, controls are built, and the current directory is
  /// set before odczytPliku so relative file and folder names resolve against the program folder.
  /// </summary>
  public Form1(string[] args)
  {
   foreach(string arg in args)
   {
    if(arg=="normal")
    {
     uruchamiajNormalnie=true;
    }
   }
   InitializeComponent();
   Directory.SetCurrentDirectory(Application.StartupPath);
   polozeniePodzialu=splitContainer1.SplitterDistance;
   log.LanguageOption=RichTextBoxLanguageOptions.AutoKeyboard;
   odczytPliku();
   // With at least one device loaded, focus goes to the first row's IP cell.
   if(lista.RowCount>0)
   {
    lista.Select();
    lista.Rows[0].Cells[KOLUMNA_IP].Selected=true;
   }
   plikSprawdzarek=Application.StartupPath+Path.DirectorySeparatorChar+"alrinor.txt";
  }

  /// <summary>
  /// Appends one line to the log; when called from a worker thread it re-invokes itself
  /// synchronously on the UI thread. Lines containing the localized "error" or "end" words, or
  /// starting with "---", are coloured red.
  /// </summary>
  private void zapiszLog(string s)
  {
   if(log.InvokeRequired)
   {
    zapiszLogDelegate d=zapiszLog;
    log.Invoke(d, s);
   } else
   {
    if(log!=null)
    {
     if(s.IndexOf(Texts.getValue("error"), StringComparison.InvariantCultureIgnoreCase)>=0
         ||
         s.StartsWith("---")
         ||
         s.IndexOf(Texts.getValue("end"), StringComparison.OrdinalIgnoreCase)>=0)
     {
      log.AppendText(s+"\r\n");
      // RichTextBox stores the appended "\r\n" as a single character, so starting s.Length+1
      // before the end selects exactly s; for example, after appending "ab" the text is three
      // characters and the selection is 0..2.
      log.Select(log.Text.Length-s.Length-1, s.Length);
      log.SelectionColor=Color.Red;
     } else
     {
      log.AppendText(s+"\r\n");
     }
    }
   }
  }

  /// <summary>
  /// Rebuilds the grid and sprawdzarki together from the device file. Each line with exactly nine
  /// fields becomes a row (type, IP, unknown status, empty MAC cell, ticked) and a matching record;
  /// other lines are skipped without notice. A missing file leaves both empty, and any exception is
  /// shown in a message box.
  /// </summary>
  private void odczytPliku()
  {
   log.Clear();
   try
   {
    lista.Rows.Clear();
    sprawdzarki.Clear();
    if(File.Exists(plikSprawdzarek))
    {
     using(var sr=new StreamReader(plikSprawdzarek))
     {
      if(sr!=null)
      {
       String line="";
       while(!sr.EndOfStream)
       {
        line=sr.ReadLine();
        var spr=line.Split(znakPodzialu);
        if(spr.Length==9)
        {
         // lista.RowCount here is the index the new row will get; that row does not exist yet, so
         // statusSpr skips the tooltip in its unknown branch and the next statement sets it
         // instead.
         lista.Rows.Add(new Object[] {spr[0],
          spr[1], statusSpr(STATUS_NIEZNANY, lista.RowCount),
          "", true});
         lista.Rows[lista.RowCount-1].Cells[KOLUMNA_STATUS].ToolTipText=
          Texts.getValue("stateUnknown");
         var sp=new sprawdzarka();
         sp.typ=spr[0];
         sp.IP=spr[1];
         sp.macAdres=spr[2];
         sp.login=spr[3];
         sp.haslo=spr[4];
         sp.opis=spr[5];
         sp.ipSerwera=spr[6];
         sp.brama=spr[7];
         sp.maskaPodsieci=spr[8];
         sprawdzarki.Add(sp);
        }
       }
      }
     }
    }

    // pPobierz's EnabledChanged handler copies this state onto the other buttons and the firmware
    // menu item.
    pPobierz.Enabled=sprawdzarki.Count>0;
    // These folders are created relative to the current directory, which is the program folder at
    // this point.
    foreach(var katalog in katalogiDoZapisu)
    {
     if(!Directory.Exists(katalog))
     {
      Directory.CreateDirectory(katalog);
     }
    }
   }
   catch(Exception e)
   {
    blad(e.Message);
   }
  }

  /// <summary>
  /// Runs at the start of every operation: all rows return to the unknown status, the hide button
  /// becomes the abort button, and the abort flag is cleared.
  /// </summary>
  private void resetStatusow()
  {
   for(int i=0; i<lista.RowCount; i++)
   {
    lista.Rows[i].Cells[KOLUMNA_STATUS].Value=statusSpr(STATUS_NIEZNANY, i);
   }
   pClose.Text=Texts.getValue("abort");
   przerwijOdczyt=false;
  }

  public void blad(string s)
  {
   MessageBox.Show(this, s, Texts.getValue("error"),
    MessageBoxButtons.OK, MessageBoxIcon.Error);
  }

  public void info(string s)
  {
   MessageBox.Show(this, s, Texts.getValue("info"),
    MessageBoxButtons.OK, MessageBoxIcon.Information);
  }

  /// <summary>
  /// Yes/No question with No as the default button.
  /// </summary>
  public DialogResult pytanie(string s)
  {
   return MessageBox.Show(this, s, Texts.getValue("question"),
    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
  }

  /// <summary>
  /// Picks the unit word for a byte count. In Polish (language 0): 1 gives "bajt"; last two digits
  /// 5 to 19 give "bajtów"; otherwise a last digit of 2, 3 or 4 gives "bajty" and anything else
  /// "bajtów". For example 22 gives "bajty", 112 gives "bajtów" and 21 gives "bajtów". Any other
  /// language gets "byte" or "bytes".
  /// </summary>
  private String wyraz(long x)
  {
   if(Texts.language==0)
   {
    if(x==1)
    {
     return "bajt";
    }
    byte mod=(byte)(x%100);
    if(mod>=5&&mod<=19)
    {
     return "bajtów";
    }
    mod=(byte)(x%10);
    string s="bajt";
    switch(mod)
    {
     case 2:
     case 3:
     case 4:
      s+="y";
      break;

     default:
      s+="ów";
      break;
    }
    return s;
   }
   if(x==1)
   {
    return "byte";
   }
   return "bytes";
  }

  /// <summary>
  /// Maps a status code to its image and, as a side effect, sets that row's tooltip, so the row
  /// must already exist except in the unknown branch, which checks the index first. Every returned
  /// image has its resolution set to 20 by 20.
  /// </summary>
  private Bitmap statusSpr(int status, int numerWiersza)
  {
   Bitmap b;
   if(status==STATUS_LACZENIE)
   {
    b=Resources.laczenie;
    lista.Rows[numerWiersza].Cells[KOLUMNA_STATUS].ToolTipText=Texts.getValue("statusConnecting");
   } else
   {
    if(status==STATUS_BLAD)
    {
     b=Resources.error;
     lista.Rows[numerWiersza].Cells[KOLUMNA_STATUS].ToolTipText=Texts.getValue("operationError");
    } else
    {
     if(status==STATUS_OK)
     {
      b=Resources.ok;
      lista.Rows[numerWiersza].Cells[KOLUMNA_STATUS].ToolTipText=Texts.getValue("operationSuccess");
     } else
     {
      if(status==STATUS_DOWNLOAD)
      {
       b=Resources.download;
       lista.Rows[numerWiersza].Cells[KOLUMNA_STATUS].ToolTipText=Texts.getValue("statusDownloading");
      } else
      {
       if(status==STATUS_UPLOAD)
       {
        b=Resources.upload;
        lista.Rows[numerWiersza].Cells[KOLUMNA_STATUS].ToolTipText=Texts.getValue("statusUploading");
       } else
       {
        b=Resources.znakzapytania;
        if(numerWiersza<lista.RowCount)
        {
         lista.Rows[numerWiersza].Cells[KOLUMNA_STATUS].ToolTipText=Texts.getValue("stateUnknown");
        }
       }
      }
     }
    }
   }
   b.SetResolution(20, 20);
   return b;
  }

  /// <summary>
  /// Invoke blocks the worker until the cell has been updated on the UI thread.
  /// </summary>
  private void ustawStatus(int status, int numerWiersza)
  {
   // Worker threads set the status through here, so the grid is changed on the thread that owns it.
   if(lista.InvokeRequired)
   {
    lista.Invoke(new Action<int, int>(ustawStatus), status, numerWiersza);
   } else
   {
    lista.Rows[numerWiersza].Cells[KOLUMNA_STATUS].Value=statusSpr(status, numerWiersza);
   }
  }

  private void oProgramieToolStripMenuItem_Click(object sender, EventArgs e)
  {
   var oProg=new oProgramie();
   oProg.ShowDialog();
  }

  private void koniecToolStripMenuItem_Click(object sender, EventArgs e)
  {
   Close();
  }

  /// <summary>
  /// Opens the settings dialog modally and reloads the device list only when the dialog reports
  /// koniec equal to 1.
  /// </summary>
  private void ustawieniaToolStripMenuItem_Click(object sender, EventArgs e)
  {
   var ustaw=new ustawienia();
   ustaw.ShowDialog(this);
   if(ustaw.koniec==1)
   {
    odczytPliku();
   }
  }

  /// <summary>
  /// Commits any pending checkbox edit first, so a tick the user has just clicked counts. Requires
  /// at least one ticked row and an existing file named spt4.bin or spt5.bin, compared
  /// case-insensitively.
  /// </summary>
  private void aktualizacjaFirmwareuToolStripMenuItem_Click(object sender, EventArgs e)
  {
   lista.CommitEdit(DataGridViewDataErrorContexts.LeaveControl);
   int poczatek;
   for(poczatek=0; poczatek<lista.RowCount; poczatek++)
   {
    if(Convert.ToBoolean(lista.Rows[poczatek].Cells[KOLUMNA_SYNCHRONIZACJA].Value))
     break;
   }
   if(poczatek>=lista.RowCount)
   {
    blad(Texts.getValue("checkCheckers"));
    return;
   }
   // The open-file dialog can change the process's current directory, so it is restored before
   // anything else uses relative paths.
   var oldDir=Directory.GetCurrentDirectory();
   if(ofd.ShowDialog(this)==DialogResult.OK)
   {
    Directory.SetCurrentDirectory(oldDir);
    var nazwa=ofd.FileName;
    var nowaNazwa=Path.GetFileName(nazwa).ToLower();
    if(!File.Exists(nazwa))
    {
     blad(Texts.getValue("fileNotExists"));
     return;
    }
    if(nowaNazwa!="spt4.bin"&&nowaNazwa!="spt5.bin")
    {
     blad(Texts.getValue("wrongFile"));
     return;
    }
    log.Text="";
    zapiszLog(Texts.getValue("uploadingFirmware")+nowaNazwa);
    resetStatusow();
    watki=new Thread[sprawdzarki.Count];
    zakonczone=new bool[sprawdzarki.Count];
    bledy=new bool[sprawdzarki.Count];
    int i;
    for(i=0; i<zakonczone.Length; i++)
    {
     zakonczone[i]=true;
     bledy[i]=false;
    }
    pPobierz.Enabled=false;
    ustawieniaToolStripMenuItem.Enabled=false;
    aktualizacjaFirmwareuToolStripMenuItem.Enabled=false;
    ftp=new FTP[sprawdzarki.Count];
    for(i=0; i<sprawdzarki.Count; i++)
    {
     if(Convert.ToBoolean(lista.Rows[i].Cells[KOLUMNA_SYNCHRONIZACJA].Value))
     {
      zakonczone[i]=false;
      ftp[i]=new FTP();
      ftp[i].server=sprawdzarki[i].IP;
      ftp[i].pass=sprawdzarki[i].haslo;
      ftp[i].user=sprawdzarki[i].login;
      watki[i]=new Thread(zapisDanych);
      watki[i].IsBackground=true;
      // Argument layout for zapisDanych: folder-selection flags, row index, single-file mode, and
      // file path. With the third element true, the flags array is not read.
      watki[i].Start(new object[] {
       new[] { true }, i, true, ofd.FileName
      });
     }
    }
    // The UI thread sleeps 200 ms and then calls DoEvents, so that log and status updates which
    // workers send through Invoke can run; those workers stay blocked until the UI thread
    // processes them. The break restarts the scan from the first row after each pause.
    bool wszystkieTerminated;
    do
    {
     wszystkieTerminated=true;
     foreach(bool terminated in zakonczone)
     {
      if(!terminated)
      {
       wszystkieTerminated=false;
       Thread.Sleep(200);
       Application.DoEvents();
       Update();
       break;
      }
     }
    } while(!wszystkieTerminated);
    pClose.Text=Texts.getValue("hideButton");
    pClose.Enabled=true;
    pPobierz.Enabled=true;
    ustawieniaToolStripMenuItem.Enabled=true;
    aktualizacjaFirmwareuToolStripMenuItem.Enabled=true;
    zapiszLog(Texts.getValue("writeOpFinished"));
   }
  }

  /// <summary>
  /// Worker for the statistics download; its argument is an array holding the IP and the row index.
  /// A failure on one file is logged and the loop moves on; a failure to enter checker_ftp marks
  /// the row as failed. Once login succeeds the connection is always closed, and the outer finally
  /// sets zakonczone on every path, the early return for an unticked row included.
  /// </summary>
  private void odczytDanych(object s)
  {
   var arr=(object[]) s;
   var dest=(string) arr[0];
   var index=(int) arr[1];
   try
   {
    if(!Convert.ToBoolean(lista.Rows[index].Cells[KOLUMNA_SYNCHRONIZACJA].Value))
    {
     return;
    }
    try
    {
     ustawStatus(STATUS_LACZENIE, index);
     zapiszLog(Texts.getValue("loggingTo")+dest);
     ftp[index].Connect(
      sprawdzarki[index].IP,
      sprawdzarki[index].login,
      sprawdzarki[index].haslo
     );
    }
    catch(Exception e)
    {
     zapiszLog(Texts.getValue("errorLoggingTo")+dest+" ("+e.Message+")");
     ustawStatus(STATUS_BLAD, index);
     return;
    }
    zapiszLog(Texts.getValue("loggedTo")+dest);
    ustawStatus(STATUS_DOWNLOAD, index);
    zapiszLog(Texts.getValue("readingFiles")+dest);
    try
    {
     try
     {
      ftp[index].ChangeDir("checker_ftp");

      foreach(var fileName in plikiDoPobrania)
      {
       if(przerwijOdczyt)
       {
        ustawStatus(STATUS_BLAD, index);
        return;
       }
       try
       {
        zapiszLog(Texts.getValue("downloading")+fileName+Texts.getValue("from")+dest);
        // The local target is a folder named after the device IP in the current directory, created
        // by pPobierz_Click before the thread starts.
        ftp[index].OpenDownload(fileName, sprawdzarki[index].IP+"/"+fileName);
        long n;
        long sumN=0;
        // DoDownload is called until it returns zero or less; sumN totals the positive counts for
        // the log line.
        while((n=ftp[index].DoDownload())>0)
        {
         sumN+=n;
        }
        zapiszLog(String.Format("{0} {1} {2} {3} {4}", Texts.getValue("downloaded"),
         sumN, wyraz(sumN), Texts.getValue("from"), dest));
       }
       catch(Exception e)
       {
        zapiszLog(Texts.getValue("ERROR")+e.Message+" ("
         +Texts.getValue("on")+" "+dest+")");
       }
      }
     }
     catch(Exception e)
     {
      zapiszLog(Texts.getValue("ERROR")+e.Message);
      ustawStatus(STATUS_BLAD, index);
      return;
     }
    }
    finally
    {
     zapiszLog(Texts.getValue("disconnecting")+dest);
     ftp[index].Rozlacz();
    }
    // Reached only when no early return ran, so a row whose individual files failed still ends as
    // OK.
    ustawStatus(STATUS_OK, index);
   }
   finally
   {
    zakonczone[index]=true;
   }
  }

  /// <summary>
  /// Locks the tick column while an operation runs and unlocks it afterwards.
  /// </summary>
  private void wlaczSynchro(bool on)
  {
   lista.Columns[KOLUMNA_SYNCHRONIZACJA].ReadOnly=!on;
  }

  /// <summary>
  /// Follows the same thread-and-wait pattern as the firmware handler, but also locks the tick
  /// column and restores the buttons in a finally, so they come back even if setup throws.
  /// </summary>
  private void pPobierz_Click(object sender, EventArgs e)
  {
   int poczatek;
   for(poczatek=0; poczatek<lista.RowCount; poczatek++)
   {
    if(Convert.ToBoolean(lista.Rows[poczatek].Cells[KOLUMNA_SYNCHRONIZACJA].Value))
     break;
   }
   if(poczatek>=lista.RowCount)
   {
    blad(Texts.getValue("chooseCheckersForStats"));
    return;
   }

   try
   {
    log.Text="";
    zapiszLog(Texts.getValue("downloadingStats"));
    // Resets the current directory so the per-IP download folders are created in the program
    // folder.
    Directory.SetCurrentDirectory(Application.StartupPath);
    resetStatusow();
    watki=new Thread[sprawdzarki.Count];
    zakonczone=new bool[sprawdzarki.Count];
    bledy=new bool[sprawdzarki.Count];
    int i;
    for(i=0; i<zakonczone.Length; i++)
    {
     zakonczone[i]=true;
     bledy[i]=false;
    }
    pPobierz.Enabled=false;
    ustawieniaToolStripMenuItem.Enabled=false;
    aktualizacjaFirmwareuToolStripMenuItem.Enabled=false;
    wlaczSynchro(false);
    ftp=new FTP[sprawdzarki.Count];
    for(i=0; i<sprawdzarki.Count; i++)
    {
     if(Convert.ToBoolean(lista.Rows[i].Cells[KOLUMNA_SYNCHRONIZACJA].Value))
     {
      zakonczone[i]=false;
      if(!Directory.Exists(sprawdzarki[i].IP))
      {
       Directory.CreateDirectory(sprawdzarki[i].IP);
      }
      ftp[i]=new FTP();
      ftp[i].server=sprawdzarki[i].IP;
      ftp[i].pass=sprawdzarki[i].haslo;
      ftp[i].user=sprawdzarki[i].login;
      watki[i]=new Thread(odczytDanych);
      watki[i].IsBackground=true;
      watki[i].Start(new object[] {
       sprawdzarki[i].IP,
       i
      });
     }
    }
    bool wszystkieTerminated;
    do
    {
     wszystkieTerminated=true;
     foreach(bool terminated in zakonczone)
     {
      if(!terminated)
      {
       wszystkieTerminated=false;
       Thread.Sleep(200);
       Application.DoEvents();
       Update();
       break;
      }
     }
    } while(!wszystkieTerminated);
   }
   finally
   {
    pClose.Text=Texts.getValue("hideButton");
    pClose.Enabled=true;
    zapiszLog(Texts.getValue("endReadingOp"));
    wlaczSynchro(true);
    pPobierz.Enabled=true;
    ustawieniaToolStripMenuItem.Enabled=true;
    aktualizacjaFirmwareuToolStripMenuItem.Enabled=true;
    pClose.Visible=true;
   }
  }

  /// <summary>
  /// The Wysylka dialog chooses which folders to send; nothing happens if it returns with ok false
  /// or with every entry false. Its array lines up index by index with katalogiDoZapisu.
  /// </summary>
  private void pPrzeslij_Click(object sender, EventArgs e)
  {
   int poczatek;
   for(poczatek=0; poczatek<lista.RowCount; poczatek++)
   {
    if(Convert.ToBoolean(lista.Rows[poczatek].Cells[KOLUMNA_SYNCHRONIZACJA].Value))
     break;
   }
   if(poczatek>=lista.RowCount)
   {
    blad(Texts.getValue("checkCheckers"));
    return;
   }
   var dane=new Wysylka();
   dane.ShowDialog(this);
   if(!dane.ok)
   {
    return;
   }
   for(poczatek=0; poczatek<dane.dane.Length; poczatek++)
   {
    if(dane.dane[poczatek])
     break;
   }
   if(poczatek>=dane.dane.Length)
   {
    blad(Texts.getValue("noDataSelected"));
    return;
   }
   try
   {
    log.Text="";
    wlaczSynchro(false);
    resetStatusow();
    zapiszLog(Texts.getValue("beginningSendingData"));
    watki=new Thread[sprawdzarki.Count];
    zakonczone=new bool[sprawdzarki.Count];
    bledy=new bool[sprawdzarki.Count];
    int i;
    for(i=0; i<zakonczone.Length; i++)
    {
     zakonczone[i]=true;
     bledy[i]=false;
    }
    pPobierz.Enabled=false;
    ustawieniaToolStripMenuItem.Enabled=false;
    aktualizacjaFirmwareuToolStripMenuItem.Enabled=false;
    ftp=new FTP[sprawdzarki.Count];
    for(i=0; i<sprawdzarki.Count; i++)
    {
     if(Convert.ToBoolean(lista.Rows[i].Cells[KOLUMNA_SYNCHRONIZACJA].Value))
     {
      zakonczone[i]=false;
      ftp[i]=new FTP();
      ftp[i].server=sprawdzarki[i].IP;
      ftp[i].pass=sprawdzarki[i].haslo;
      ftp[i].user=sprawdzarki[i].login;
      watki[i]=new Thread(zapisDanych);
      watki[i].IsBackground=true;
      watki[i].Start(new object[] {
       dane.dane, i, false, ""
      });
     }
    }
    // Unlike the other two wait loops, this one has no break, so each pass sleeps 200 ms for every
    // unfinished row before checking again.
    bool wszystkieTerminated;
    do
    {
     wszystkieTerminated=true;
     foreach(bool terminated in zakonczone)
     {
      if(!terminated)
      {
       wszystkieTerminated=false;
       Thread.Sleep(200);
       Application.DoEvents();
       Update();
      }
     }
    } while(!wszystkieTerminated);
   }
   finally
   {
    zapiszLog(Texts.getValue("endWritingOp"));
    wlaczSynchro(true);
    pClose.Text=Texts.getValue("hideButton");
    pClose.Enabled=true;
    pPobierz.Enabled=true;
    ustawieniaToolStripMenuItem.Enabled=true;
    aktualizacjaFirmwareuToolStripMenuItem.Enabled=true;
   }
  }

  /// <summary>
  /// Sends one local file into the current remote folder over the row's connection and returns the
  /// total that DoUpload reported, or -1 if DoUpload throws. OpenUpload is outside the try, so its
  /// exceptions reach the caller.
  /// </summary>
  private long uploadPliku(string plik, int numerWatku, long wielkosc)
  {
   ftp[numerWatku].OpenUpload(plik);
   long returned;
   long sumReturned=0;
   try
   {
    while((returned=ftp[numerWatku].DoUpload())>0)
    {
     sumReturned+=returned;
    }
   } catch
   {
    return -1;
   }
   return sumReturned;
  }

  /// <summary>
  /// Uploads a local folder into the remote folder the caller has already created and entered:
  /// first subfolders (recursively), then files, and finally a change to ".." to climb back up.
  /// </summary>
  private void uploadKatalogu(string server, string sciezka, int numerWatku)
  {
   bool tylkoWybranePliki=false;
   // Special folders are not walked recursively; only their listed files are sent.
   if(katalogiSpecjalne.IndexOf(sciezka)>=0)
   {
    tylkoWybranePliki=true;
   } else
   {
    var katalogi=Directory.GetDirectories(sciezka);
    if(katalogi.Length>0)
    {
     foreach(var katalog in katalogi)
     {
      String nazwa=katalog;
      // The remote subfolder name is the text after the last separator; for example, "ADS\img"
      // gives "img".
      if(katalog.LastIndexOf(Path.DirectorySeparatorChar)>0)
      {
       nazwa=katalog.Substring(katalog.LastIndexOf(Path.DirectorySeparatorChar)+1);
      }
      // Each subfolder is created remotely and entered before recursing. The recursive call climbs
      // back out with "..", except after a failed file or an abort, where this level stops too.
      stworzKatalog(server, nazwa, numerWatku);
      uploadKatalogu(server, katalog, numerWatku);
      if(bledy[numerWatku]||przerwijOdczyt)
      {
       return;
      }
     }
    }
   }
   var pliki=Directory.GetFiles(sciezka);
   foreach(var plik in pliki)
   {
    try
    {
     if(tylkoWybranePliki)
     {
      String nazwaPliku=plik;
      if(nazwaPliku.LastIndexOf(Path.DirectorySeparatorChar)>0)
      {
       nazwaPliku=nazwaPliku.Substring(nazwaPliku.LastIndexOf(Path.DirectorySeparatorChar)+1).ToLower();
      }
      if(plikiDozapisu.IndexOf(nazwaPliku)<0)
      {
       continue;
      }
     }
     var fi=new FileInfo(plik);
     zapiszLog(Texts.getValue("writing")+Path.GetFileName(plik)+
      Texts.getValue("onChecker")+server+
      " ("+fi.Length+" "+wyraz(fi.Length)+")");
     var wyslane=uploadPliku(plik, numerWatku, fi.Length);
     // A failed file marks the row as failed and returns without climbing "..", and every caller
     // up the recursion stops as well through the bledy check.
     if(wyslane==-1)
     {
      zapiszLog(Texts.getValue("errorWritingFile")+plik+Texts.getValue("onChecker")+server+
       Texts.getValue(".aborting"));
      ustawStatus(STATUS_BLAD, numerWatku);
      bledy[numerWatku]=true;
      return;
     }
     zapiszLog(String.Format("{0} {1} {2} {3} {4}", Texts.getValue("uploaded"),
      wyslane, wyraz(wyslane), Texts.getValue("onChecker"), server));
     // After an abort, return immediately, also without climbing back.
     if(przerwijOdczyt)
     {
      return;
     }
    }
    catch(Exception e)
    {
     // Other exceptions for a file, such as one thrown by OpenUpload, are logged and the loop
     // continues with the next file.
     zapiszLog(Texts.getValue("ERROR")+e.Message+Texts.getValue("onChecker")+server);
    }
   }
   ftp[numerWatku].ChangeDir("..");
   String dir=ftp[numerWatku].GetWorkingDirectory();
   zapiszLog(Texts.getValue("changingFolder")+dir+Texts.getValue("onChecker")+server);
  }

  /// <summary>
  /// Creates a remote folder and enters it. A MakeDir failure is swallowed and logged only for
  /// folders not in katalogiSpecjalne; ChangeDir is attempted either way, and its exceptions
  /// propagate to the caller.
  /// </summary>
  private void stworzKatalog(string server, string nazwa, int numerWatku)
  {
   try
   {
    zapiszLog(Texts.getValue("creating")+nazwa+Texts.getValue("onChecker")+server);
    ftp[numerWatku].MakeDir(nazwa);
   }
   catch(Exception)
   {
    if(katalogiSpecjalne.IndexOf(nazwa)<0)
    {
     zapiszLog(Texts.getValue("errorCreatingFolder")+nazwa+Texts.getValue("onChecker")+server);
    }
   }
   zapiszLog(Texts.getValue("changingFolder")+nazwa+Texts.getValue("onChecker")+server);
   ftp[numerWatku].ChangeDir(nazwa);
  }

  /// <summary>
  /// Worker for both upload modes; its argument is an array holding the folder flags, row index,
  /// single-file flag and file path. Single-file mode sends the chosen file into checker_ftp.
  /// Folder mode goes through katalogiDoZapisu in order, checking for an abort before each folder
  /// and sending only those whose flag is true. The OK status is set after the outer finally, so
  /// only a run with no early return reaches it.
  /// </summary>
  private void zapisDanych(object ddz)
  {
   var arr=(object[]) ddz;
   var dozapisu=(bool[]) arr[0];
   var index=(int) arr[1];
   // The device IP serves as the log label and as the server name passed to the folder helpers.
   var dest=sprawdzarki[index].IP;
   var fileDozapisu=(bool) arr[2];
   var fileName=(string) arr[3];

   try
   {
    if(!Convert.ToBoolean(lista.Rows[index].Cells[KOLUMNA_SYNCHRONIZACJA].Value))
    {
     return;
    }
    try
    {
     ustawStatus(STATUS_LACZENIE, index);
     zapiszLog(Texts.getValue("loggingTo")+dest);
     ftp[index].Connect(
      sprawdzarki[index].IP,
      sprawdzarki[index].login,
      sprawdzarki[index].haslo
     );
    }
    catch(Exception e)
    {
     zapiszLog(Texts.getValue("errorLoggingTo")+dest+" ("+e.Message+")");
     ustawStatus(STATUS_BLAD, index);
     return;
    }
    zapiszLog(Texts.getValue("loggedTo")+dest);
    ustawStatus(STATUS_UPLOAD, index);
    try
    {
     try
     {
      ftp[index].ChangeDir("checker_ftp");
      if(fileDozapisu)
      {
       var fi=new FileInfo(fileName);
       zapiszLog(Texts.getValue("writing")+Path.GetFileName(fileName)+
        Texts.getValue("onChecker")+dest+
        " ("+fi.Length+" "+wyraz(fi.Length)+")");
       var wyslane=uploadPliku(fileName, index, fi.Length);
       if(wyslane==-1)
       {
        zapiszLog(Texts.getValue("errorUplodingFileTo")+dest);
        ustawStatus(STATUS_BLAD, index);
        return;
       } else
       {
        zapiszLog(String.Format("{0} {1} {2} {3} {4}", Texts.getValue("uploaded"),
         wyslane, wyraz(wyslane), Texts.getValue("onChecker"), dest));
       }
      } else
      {
       for(int i=0; i<katalogiDoZapisu.Length; i++)
       {
        if(przerwijOdczyt)
        {
         ustawStatus(STATUS_BLAD, index);
         return;
        }
        if(dozapisu[i])
        {
         stworzKatalog(dest, katalogiDoZapisu[i], index);
         uploadKatalogu(dest, katalogiDoZapisu[i], index);
         if(bledy[index])
         {
          return;
         }
        }
       }
      }
     }
     catch(Exception e)
     {

      zapiszLog(Texts.getValue("ERROR")+e.Message+Texts.getValue("onChecker")+dest);
      ustawStatus(STATUS_BLAD, index);
      return;
     }
    }
    finally
    {
     zapiszLog(Texts.getValue("disconnecting")+dest);
     ftp[index].Rozlacz();
    }
   }
   finally
   {
    zakonczone[index]=true;
   }
   ustawStatus(STATUS_OK, index);
  }

  /// <summary>
  /// Moves the caret to the end after each change so the newest line stays in view.
  /// </summary>
  private void log_TextChanged(object sender, EventArgs e)
  {
   log.SelectionStart=log.Text.Length;
   log.ScrollToCaret();
   log.Refresh();
  }

  /// <summary>
  /// Unless started with "normal", restores the saved state. Missing or unparsable values fall into
  /// empty catches, which keep the designer values; the saved size is applied only if it is at
  /// least MinimumSize in both directions. A missing language value ends up as 0 through the catch,
  /// and setLanguage runs in every case.
  /// </summary>
  private void Form1_Load(object sender, EventArgs e)
  {
   if(!uruchamiajNormalnie)
   {
    var stanOkna=odczytRejestru("stanOkna");
    if(stanOkna=="max")
    {
     WindowState=FormWindowState.Maximized;
    } else
    {
     WindowState=FormWindowState.Normal;
     try
     {
      var w=odczytRejestru("x");
      var rx=int.Parse(w);
      w=odczytRejestru("y");
      var ry=int.Parse(w);
      if(rx>=MinimumSize.Width)
      {
       if(ry>=MinimumSize.Height)
       {
        this.Size=new Size(rx, ry);
       }
      }

      w=odczytRejestru("px");
      var rpx=int.Parse(w);
      w=odczytRejestru("py");
      var rpy=int.Parse(w);
      this.Location=new Point(rpx, rpy);
     }
     catch
     {
     }
    }
    var stanLoga=odczytRejestru("stanLoga");
    // Any stored value other than "0", an empty one included, shows the panel.
    if(stanLoga=="0")
    {
     cPanelInfo.Checked=false;
    } else
    {
     cPanelInfo.Checked=true;
    }
    try
    {
     var distSt=odczytRejestru("sdist");
     var distans=int.Parse(distSt);
     splitContainer1.SplitterDistance=distans;
    }
    catch
    {
    }
    try
    {
     var jezyk=odczytRejestru("jezyk");
     var jezykId=int.Parse(jezyk);
     switch(jezykId)
     {
      case 1:
       Texts.language=1;
       break;

      default:
       Texts.language=0;
       break;
     }
    }
    catch
    {
     Texts.language=0;
    }
   }
   setLanguage();
  }

  /// <summary>
  /// Applies the current language to the menu, buttons, column headers and file dialog, and
  /// rebuilds wersja. Tooltips already set on status cells keep their old language until statusSpr
  /// next runs for that row.
  /// </summary>
  private void setLanguage()
  {
   if(Texts.language==0)
   {
    polskiToolStripMenuItem.Checked=true;
    angielskiToolStripMenuItem.Checked=false;
   } else
   {
    polskiToolStripMenuItem.Checked=false;
    angielskiToolStripMenuItem.Checked=true;
   }
   wersja=numerWersji+Texts.getValue("from")+dataWersji;
   Text=Texts.getValue("title");
   cPanelInfo.Text=Texts.getValue("infoPanelVisible");
   pPobierz.Text=Texts.getValue("downloadStatsButton");
   pPrzeslij.Text=Texts.getValue("uploadDataButton");
   pZaznacz.Text=Texts.getValue("checkAllButton");
   pOdznacz.Text=Texts.getValue("uncheckAllButton");
   pClose.Text=Texts.getValue("hideButton");
   programToolStripMenuItem.Text=Texts.getValue("programMenu");
   opcjeToolStripMenuItem.Text=Texts.getValue("optionsMenu");
   ustawieniaToolStripMenuItem.Text=Texts.getValue("priceCheckerSettingsMenu");
   aktualizacjaFirmwareuToolStripMenuItem.Text=Texts.getValue("firmwareUpdateMenu");
   koniecToolStripMenuItem.Text=Texts.getValue("exitMenu");
   oProgramieToolStripMenuItem.Text=Texts.getValue("aboutMenu");
   językToolStripMenuItem.Text=Texts.getValue("languageMenu");
   polskiToolStripMenuItem.Text=Texts.getValue("polishLang");
   angielskiToolStripMenuItem.Text=Texts.getValue("englishLang");
   lista.Columns[KOLUMNA_IP].HeaderText=Texts.getValue("checkerIPColumn");
   lista.Columns[KOLUMNA_TYP_SPR].HeaderText=Texts.getValue("typeColumn");
   lista.Columns[KOLUMNA_STATUS].HeaderText=Texts.getValue("statusColumn");
   lista.Columns[KOLUMNA_MACADRES].HeaderText=Texts.getValue("macAdresColumn");
   lista.Columns[KOLUMNA_SYNCHRONIZACJA].HeaderText=Texts.getValue("synchroColumn");
   ofd.Title=Texts.getValue("openFileTitle");
   ofd.Filter=Texts.getValue("openFileFilter");
  }

  /// <summary>
  /// Refuses to close while any worker thread is alive; otherwise saves the layout. Size and
  /// position are written only when the window is not maximized, so the last normal bounds stay
  /// stored for the next run.
  /// </summary>
  private void Form1_FormClosing(object sender, FormClosingEventArgs e)
  {
   if(watki!=null)
   {
    foreach(var t in watki)
    {
     if(t!=null&&t.IsAlive)
     {
      blad(Texts.getValue("waitForTheCommToEnd"));
      e.Cancel=true;
      return;
     }
    }
   }
   if(WindowState==FormWindowState.Maximized)
   {
    zapisRejestru("stanOkna", "max");
   } else
   {
    zapisRejestru("stanOkna", "normal");
    zapisRejestru("x", this.Size.Width.ToString());
    zapisRejestru("y", this.Size.Height.ToString());
    zapisRejestru("px", this.Location.X.ToString());
    zapisRejestru("py", this.Location.Y.ToString());
   }
   zapisRejestru("stanLoga", (cPanelInfo.Checked)?"1":"0");
   zapisRejestru("sdist", splitContainer1.SplitterDistance.ToString());
   zapisRejestru("jezyk", Texts.language.ToString());
  }

  /// <summary>
  /// Returns the stored string, or "" when the key or value is missing or anything throws; a
  /// missing subkey makes OpenSubKey return null, and the resulting exception is caught.
  /// </summary>
  private String odczytRejestru(String key)
  {
   try
   {
    var AppSubKey=Registry.CurrentUser.OpenSubKey(scRejestru, false);
    var s=(String) AppSubKey.GetValue(key);
    AppSubKey.Close();
    if(s==null)
    {
     s="";
    }
    return s;
   }
   catch
   {
    return "";
   }
  }

  /// <summary>
  /// Opens the subkey for writing; if that throws, as it does when OpenSubKey returns null, it
  /// creates the subkey and writes again.
  /// </summary>
  private void zapisRejestru(String key, String value)
  {
   RegistryKey AppSubKey;
   try
   {
    AppSubKey=Registry.CurrentUser.OpenSubKey(scRejestru, true);
    AppSubKey.SetValue(key, value, RegistryValueKind.String);
    AppSubKey.Close();
   }
   catch
   {
    AppSubKey=Registry.CurrentUser.CreateSubKey(scRejestru);
    AppSubKey.SetValue(key, value, RegistryValueKind.String);
    AppSubKey.Close();
   }
  }

  /// <summary>
  /// The button's text doubles as its mode: while it reads the localized "abort" word, a click sets
  /// the abort flag and disables the button; otherwise it hides the info panel. Workers check the
  /// flag between files and folders, not in the middle of a transfer.
  /// </summary>
  private void pClose_Click(object sender, EventArgs e)
  {
   if(pClose.Text==Texts.getValue("abort"))
   {
    przerwijOdczyt=true;
    zapiszLog(Texts.getValue("waitForCurrOps"));
    pClose.Text=Texts.getValue("wait...");
    pClose.Enabled=false;
   } else
   {
    cPanelInfo.Checked=false;
   }
  }

  /// <summary>
  /// The numeric keypad's + and - keys change the log font by one point. Shrinking happens only
  /// above 2, so the font stops at 2; for example 3 becomes 2, and at 2 the key does nothing.
  /// </summary>
  private void log_KeyDown(object sender, KeyEventArgs e)
  {
   var staraCzcionka=log.Font;
   if(e.KeyCode==Keys.Add)
   {
    log.Font=new Font(log.Font.FontFamily, log.Font.Size+1);
    e.SuppressKeyPress=true;
   } else if(e.KeyCode==Keys.Subtract)
   {
    if(staraCzcionka.Size>2)
    {
     log.Font=new Font(log.Font.FontFamily, log.Font.Size-1);
     e.SuppressKeyPress=true;
    }
   }
  }

  /// <summary>
  /// Ticks every row, then moves the current cell to the IP column of the current row.
  /// </summary>
  private void pZaznacz_Click(object sender, EventArgs e)
  {
   for(int i=0; i<lista.RowCount; i++)
   {
    lista.Rows[i].Cells[KOLUMNA_SYNCHRONIZACJA].Value=true;
   }
   lista.CurrentCell=lista.CurrentRow.Cells[KOLUMNA_IP];
  }

  /// <summary>
  /// Unticks every row, then moves the current cell to the IP column of the current row.
  /// </summary>
  private void pOdznacz_Click(object sender, EventArgs e)
  {
   for(int i=0; i<lista.RowCount; i++)
   {
    lista.Rows[i].Cells[KOLUMNA_SYNCHRONIZACJA].Value=false;
   }
   lista.CurrentCell=lista.CurrentRow.Cells[KOLUMNA_IP];
  }

  /// <summary>
  /// Mirrors pPobierz's enabled state onto the firmware menu item and the upload, check-all and
  /// uncheck-all buttons, so every place that toggles pPobierz toggles them too.
  /// </summary>
  private void pPobierz_EnabledChanged(object sender, EventArgs e)
  {
   aktualizacjaFirmwareuToolStripMenuItem.Enabled
    =pPrzeslij.Enabled
      =pZaznacz.Enabled=pOdznacz.Enabled=pPobierz.Enabled;
  }

  /// <summary>
  /// Scrolls the log to its end; it is called after the panel is shown, after a resize and after
  /// the splitter moves.
  /// </summary>
  private void fixLog()
  {
   log.SelectionStart=log.Text.Length;
   log.ScrollToCaret();
   log.Update();
  }

  /// <summary>
  /// Hiding stores the splitter position as a percentage of the height, pushes the splitter to the
  /// bottom and fixes it in place; showing converts the percentage back. For example, 206 in a
  /// 412-pixel container stores 50, which later becomes 300 in a 600-pixel container.
  /// </summary>
  private void cPanelInfo_CheckedChanged(object sender, EventArgs e)
  {
   if(!cPanelInfo.Checked)
   {
    polozeniePodzialu=splitContainer1.SplitterDistance*100/splitContainer1.Size.Height;
    splitContainer1.SplitterDistance=splitContainer1.Size.Height;
    splitContainer1.IsSplitterFixed=true;
   } else
   {
    splitContainer1.SplitterDistance=polozeniePodzialu*splitContainer1.Size.Height/100;
    splitContainer1.IsSplitterFixed=false;
    fixLog();
   }
  }

  /// <summary>
  /// Space toggles the current row's tick; the cast expects the cell to hold a bool, as odczytPliku
  /// and the check buttons set it.
  /// </summary>
  private void lista_KeyUp(object sender, KeyEventArgs e)
  {
   if(lista.RowCount>0&&e.KeyCode==Keys.Space)
   {
    lista.CurrentRow.Cells[KOLUMNA_SYNCHRONIZACJA].Value=!(bool) lista.CurrentRow.Cells[KOLUMNA_SYNCHRONIZACJA].Value;
   }
  }

  private void Form1_Resize(object sender, EventArgs e)
  {
   fixLog();
  }

  private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
  {
   fixLog();
  }

  /// <summary>
  /// Switches to language 0 and relabels the form at once.
  /// </summary>
  private void polskiToolStripMenuItem_Click(object sender, EventArgs e)
  {
   Texts.language=0;
   setLanguage();
  }

  /// <summary>
  /// Switches to language 1 and relabels the form at once.
  /// </summary>
  private void angielskiToolStripMenuItem_Click(object sender, EventArgs e)
  {
   Texts.language=1;
   setLanguage();
  }

  /// <summary>
  /// Lets zapiszLog re-invoke itself on the UI thread.
  /// </summary>
  private delegate void zapiszLogDelegate(string s);

  /// <summary>
  /// One device record; odczytPliku fills it from a nine-field line in the order typ, IP, macAdres,
  /// login, haslo, opis, ipSerwera, brama, maskaPodsieci and does not set portUDP.
  /// </summary>
  [Serializable]
  public struct sprawdzarka
  {
    public string IP;
    public string macAdres;
    public string maskaPodsieci;
    public string brama;
    public string ipSerwera;
    public string portUDP;
    public string haslo;
    public string login;
    public string opis;
    public string typ;
  }
 }
}
