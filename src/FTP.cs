using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace AlriNor
{
	/// <summary>
	/// FTP client of the price checkers (RFC 959): control connection on port 21, passive mode,
	/// binary type. A transfer is opened with OpenDownload/OpenUpload and then moved block by
	/// block with DoDownload/DoUpload, which return the bytes of that block and 0 when it is done.
	/// Every failure throws an Exception with a message for the log.
	/// </summary>
	public class FTP
	{
		public string server="";
		public string user="";
		public string pass="";
		const int PORT=21;
		const int TIMEOUT=10000;
		private Socket sterowanie;
		private Socket polaczenieDanych;
		private FileStream plik;
		private byte[] bufor=new byte[8192];
		private string odpowiedz="";

		public void Connect(string server, string user, string pass)
		{
			this.server=server; this.user=user; this.pass=pass;
			try
			{
				sterowanie=polacz(adres(server), PORT);
			}
			catch(Exception e)
			{
				throw new Exception(Texts.getValue("cannotConnect")+server+" ("+e.Message+")");
			}
			try
			{
				if(czytajOdpowiedz()!=220)
					throw new Exception(Texts.getValue("cannotConnect")+odpowiedz);
				int kod=polecenie("USER "+user);
				if(kod==331)
					kod=polecenie("PASS "+pass);
				else if(kod!=230)
					throw new Exception(Texts.getValue("incorrectUser")+user);
				if(kod!=230&&kod!=202)
					throw new Exception(Texts.getValue("incorrectPass")+user);
				if(polecenie("TYPE I")!=200)
					throw new Exception(odpowiedz);
			}
			catch
			{
				zamknij();
				throw;
			}
		}

		public void ChangeDir(string katalog)
		{
			if(polecenie("CWD "+katalog)!=250)
				throw new Exception(odpowiedz);
		}

		public void MakeDir(string katalog)
		{
			if(polecenie("MKD "+katalog)!=257)
				throw new Exception(odpowiedz);
		}

		public string GetWorkingDirectory()
		{
			if(polecenie("PWD")!=257)
				throw new Exception(odpowiedz);
			// 257 "/checker_ftp" is the current folder.
			int p=odpowiedz.IndexOf('"');
			int k=odpowiedz.LastIndexOf('"');
			return k>p ? odpowiedz.Substring(p+1, k-p-1) : odpowiedz.Substring(4);
		}

		public void OpenDownload(string remoteFile, string localFile)
		{
			otworzDane("RETR "+remoteFile, remoteFile);
			try
			{
				plik=new FileStream(localFile, FileMode.Create, FileAccess.Write);
			}
			catch
			{
				zamknijDane();
				throw new Exception(Texts.getValue("file")+localFile+Texts.getValue("existsNoAccess"));
			}
		}

		public long DoDownload()
		{
			int n=odbierz(polaczenieDanych, bufor);
			if(n>0)
			{
				plik.Write(bufor, 0, n);
				return n;
			}
			zakonczTransfer();
			return 0;
		}

		/// <summary>
		/// The file is stored under its own name in the current remote folder.
		/// </summary>
		public void OpenUpload(string localFile)
		{
			try
			{
				plik=new FileStream(localFile, FileMode.Open, FileAccess.Read);
			}
			catch
			{
				throw new Exception(Texts.getValue("file")+localFile+Texts.getValue("existsNoAccess"));
			}
			try
			{
				otworzDane("STOR "+Path.GetFileName(localFile), Path.GetFileName(localFile));
			}
			catch
			{
				plik.Close();
				plik=null;
				throw;
			}
		}

		public long DoUpload()
		{
			int n=plik.Read(bufor, 0, bufor.Length);
			if(n>0)
			{
				try
				{
					polaczenieDanych.Send(bufor, n, SocketFlags.None);
				}
				catch(SocketException e)
				{
					zakonczTransfer();
					throw new Exception(Texts.getValue("winsockError")+e.Message);
				}
				return n;
			}
			zakonczTransfer();
			return 0;
		}

		public void Rozlacz()
		{
			try
			{
				if(sterowanie!=null)
					polecenie("QUIT");
			}
			catch
			{
			}
			zamknij();
		}

		/// <summary>
		/// The list keeps addresses zero-padded ("192.168.001.010"), so each group is read as a
		/// decimal number.
		/// </summary>
		private static IPAddress adres(string ip)
		{
			string[] grupy=ip.Split('.');
			if(grupy.Length!=4)
				throw new FormatException(ip);
			byte[] b=new byte[4];
			for(int i=0; i<4; i++)
				b[i]=byte.Parse(grupy[i]);
			return new IPAddress(b);
		}

		private static Socket polacz(IPAddress ip, int port)
		{
			var s=new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			s.ReceiveTimeout=s.SendTimeout=TIMEOUT;
			try
			{
				s.Connect(new IPEndPoint(ip, port));
			}
			catch
			{
				s.Close();
				throw;
			}
			return s;
		}

		/// <summary>
		/// Enters passive mode, connects the data channel and sends the transfer command; the
		/// server answers 125 or 150 when the transfer starts.
		/// </summary>
		private void otworzDane(string komenda, string nazwa)
		{
			if(polecenie("PASV")!=227)
				throw new Exception(Texts.getValue("pasvError")+odpowiedz);
			// 227 Entering Passive Mode (h1,h2,h3,h4,p1,p2)
			IPEndPoint punkt;
			try
			{
				int p=odpowiedz.IndexOf('(');
				string[] liczby=odpowiedz.Substring(p+1, odpowiedz.IndexOf(')', p)-p-1).Split(',');
				byte[] b=new byte[4];
				for(int i=0; i<4; i++)
					b[i]=byte.Parse(liczby[i].Trim());
				punkt=new IPEndPoint(new IPAddress(b), int.Parse(liczby[4].Trim())*256+int.Parse(liczby[5].Trim()));
			}
			catch
			{
				throw new Exception(Texts.getValue("pasvError")+odpowiedz);
			}
			try
			{
				polaczenieDanych=polacz(punkt.Address, punkt.Port);
			}
			catch(Exception e)
			{
				throw new Exception(Texts.getValue("cannotConnect")+e.Message);
			}
			int kod=polecenie(komenda);
			if(kod!=125&&kod!=150)
			{
				zamknijDane();
				throw new Exception(Texts.getValue("file")+nazwa+Texts.getValue("existsNoAccess"));
			}
		}

		/// <summary>
		/// Closes the data channel and the local file, then reads the server's end-of-transfer
		/// reply (226 or 250).
		/// </summary>
		private void zakonczTransfer()
		{
			zamknijDane();
			int kod=czytajOdpowiedz();
			if(kod!=226&&kod!=250)
				throw new Exception(odpowiedz);
		}

		private void zamknijDane()
		{
			if(plik!=null)
			{
				plik.Close();
				plik=null;
			}
			if(polaczenieDanych!=null)
			{
				polaczenieDanych.Close();
				polaczenieDanych=null;
			}
		}

		private void zamknij()
		{
			zamknijDane();
			if(sterowanie!=null)
			{
				sterowanie.Close();
				sterowanie=null;
			}
		}

		private int polecenie(string komenda)
		{
			if(sterowanie==null)
				throw new Exception(Texts.getValue("socketError"));
			byte[] b=Encoding.ASCII.GetBytes(komenda+"\r\n");
			try
			{
				sterowanie.Send(b);
			}
			catch(SocketException e)
			{
				throw new Exception(Texts.getValue("winsockError")+e.Message);
			}
			return czytajOdpowiedz();
		}

		/// <summary>
		/// Reads one reply and returns its code. A multi-line reply ("230-...") ends at the line
		/// that starts with the same code and a space.
		/// </summary>
		private int czytajOdpowiedz()
		{
			string linia=czytajLinie();
			if(linia.Length>3&&linia[3]=='-')
			{
				string koniec=linia.Substring(0, 3)+" ";
				while(!linia.StartsWith(koniec))
					linia=czytajLinie();
			}
			odpowiedz=linia;
			int kod;
			if(linia.Length<3||!int.TryParse(linia.Substring(0, 3), out kod))
				throw new Exception(Texts.getValue("socketError"));
			return kod;
		}

		private string czytajLinie()
		{
			var linia=new StringBuilder();
			byte[] b=new byte[1];
			while(odbierz(sterowanie, b)>0)
			{
				if(b[0]=='\n')
					return linia.ToString().TrimEnd('\r');
				linia.Append((char) b[0]);
			}
			throw new Exception(Texts.getValue("socketError"));
		}

		private static int odbierz(Socket s, byte[] b)
		{
			try
			{
				return s.Receive(b);
			}
			catch(SocketException e)
			{
				if(e.SocketErrorCode==SocketError.TimedOut||e.SocketErrorCode==SocketError.WouldBlock)
					throw new Exception(Texts.getValue("ftpTimeout"));
				throw new Exception(Texts.getValue("winsockError")+e.Message);
			}
		}
	}
}
