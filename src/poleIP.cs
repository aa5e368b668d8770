/*
 * Overtype editor for the 15-character layout "ddd.ddd.ddd.ddd", with digits at 0-2, 4-6, 8-10 and
 * 12-14 and dots at 3, 7 and 11. OnKeyDown moves the caret or rewrites Text itself and suppresses
 * the key press, so typing never changes the length. Alt shortcuts and Ctrl+C are the only keys
 * let through.
 */
using System;
using System.Windows.Forms;
using System.Text;
namespace AlriNor
{
	public class poleIP:TextBox
	{
		public poleIP()
		{
	
		}
		public poleIP(string s)
		{
		this.Text=s;
		}
		protected override void OnKeyDown (KeyEventArgs e)
		{
			int i=this.SelectionStart;
			// A caret at or past the end returns to the last digit, 14, and the key is dropped.
			if (i>=15)
			{   this.SelectionStart=14;
				this.SelectionLength=0;
				e.SuppressKeyPress=true;
				return;				
			}
		// Alt shortcuts and Ctrl+C pass; any other key with Shift or Ctrl would type, paste or cut
		// free characters into the layout.
		if(e.Alt || e.Control || e.Shift)
			{e.SuppressKeyPress=!e.Alt && !(e.Control && e.KeyCode==System.Windows.Forms.Keys.C);
			return;}
 
  		if(e.KeyCode== System.Windows.Forms.Keys.Home)
  		{	 this.SelectionStart = 0; this.SelectionLength=0;
  			 e.SuppressKeyPress = true; 
  			 return;}
  		
		if(e.KeyCode== System.Windows.Forms.Keys.End)
  		{	 this.SelectionLength=0;
  			 this.SelectionStart = 14;
  			 e.SuppressKeyPress = true; 
  			 return;}
  		
		if ((e.KeyCode== System.Windows.Forms.Keys.OemPeriod) || (e.KeyCode== System.Windows.Forms.Keys.Oemcomma) || 
			(e.KeyCode== System.Windows.Forms.Keys.Decimal))
		{	string [] ss=this.Text.Split(new char[]{'.'});
			if (i<=3)
			{
				this.Text=ss[0].Substring(0,i).PadLeft(3,'0')+"."+ss[1]+"."+ss[2]+"."+ss[3];
				i=4;
			}
			else if (i<=7)
			{
				this.Text=ss[0]+"."+this.Text.Substring(4,i-4).PadLeft(3,'0')+"."+ss[2]+"."+ss[3];i=8;
			}
			else if (i<=11)
			{
				this.Text=ss[0]+"."+ss[1]+"."+this.Text.Substring(8,i-8).PadLeft(3,'0')+"."+ss[3];i=12;
			}
			else
			{
				this.Text=ss[0]+"."+ss[1]+"."+ss[2]+"."+this.Text.Substring(12,i-12).PadLeft(3,'0');
				i=14;
			}
			this.Select(i,0);
			e.SuppressKeyPress = true; 
  			return;
		}
		if ((e.KeyCode== System.Windows.Forms.Keys.Right) || ((e.KeyCode>=System.Windows.Forms.Keys.D0 && e.KeyCode<=System.Windows.Forms.Keys.D9) ||
		               (e.KeyCode>=System.Windows.Forms.Keys.NumPad0 && e.KeyCode<=System.Windows.Forms.Keys.NumPad9)))
		{
			if (i<16)
			{
				string ss=this.Text; int r=0;
				if (e.KeyCode!= System.Windows.Forms.Keys.Right)
				{
					// NumPad0 to NumPad9 have key codes 96 to 105, so subtracting 48 gives '0' to
					// '9'; for D0 to D9, KeyValue already equals those characters.
					if (e.KeyCode>= System.Windows.Forms.Keys.NumPad0 && e.KeyCode<=System.Windows.Forms.Keys.NumPad9)
					r= ((ushort)e.KeyCode -48);
					else
						r=e.KeyValue;
				// A caret put on a dot by the mouse writes into the next group's first digit.
				if (ss[i]=='.')
					i++;
				var sb= new StringBuilder(this.Text); sb[i]=Convert.ToChar(r);
				this.Text=sb.ToString();
				}
				// After a digit or Right, the caret moves one place, or two past a dot; at 14 it
				// stays on the last digit.
				if(i!=14)
				{
					if (ss[i+1]=='.')
						i+=2; else i++;
				}
			             this.Select(i, 0);
			}
			e.SuppressKeyPress = true; 
  			return;
		}
			if(e.KeyCode== System.Windows.Forms.Keys.Left)
			{
				if (i>0)
				{
					string ss=this.Text; 
					// Left skips back over a dot onto the previous group's last digit.
					if (ss[i-1]=='.')
						i-=2;
					else i--;
					this.Select(i, 0);
				}
				e.SuppressKeyPress = true; 
  			return;
			}
				if(e.KeyCode== System.Windows.Forms.Keys.Back)
				{
					if (i>0)
					{	if (this.Text[i-1]=='.')
							i-=2;
						else i--;
						// Backspace moves back like Left and writes '0' there, keeping the length
						// at 15.
						this.Text=this.Text.Substring(0,i)+'0'+this.Text.Substring(i+1);
						this.Select(i, 0);
					}
				e.SuppressKeyPress = true; 
  			return;
				}
			// Every other key, such as Delete or a letter, is swallowed.
			e.SuppressKeyPress=true;
		}
	
	}
}
