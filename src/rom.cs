using System;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Text;
using System.IO;


namespace GBA_Rom_Builder
{
	public class rom
	{
		private string prvFileName; 
		private string prvNoDir;
		private string prvText;
		private byte prvGameSystem;
		private int prvSize;
		private bool prvIsGG;
		private bool prvIsZip;
		private bool prvPPUSpeedHack;
		private bool prvCPUSpeedHack;
		private bool prvPALTiming;
		private bool prvScreenFollow;
		private int prvScreenFollowVal;
		private byte[] prvData;

		public rom(string FileName, int sys)
		{
			prvFileName=FileName;
			ValidateRom(sys);
		}
		/// <summary>
		/// Loads the whole file into Data and derives the display name and, for SMS, the Game Gear
		/// flag.
		/// </summary>
		public void ValidateRom(int sys)
		{
			string[] foldersplit = FileName.Split('\\', '/');
			string noDir = foldersplit[foldersplit.GetUpperBound(0)];
			Stream fs1=null;
			ZipEntry largest=null;
			byte[] rom=null;

			//setup the rom stream
			if(noDir.Substring(noDir.Length-3, 3).ToLower()=="zip")
			{
				IsZip=true;
				ZipFile file = new ZipFile(FileName);
				foreach(ZipEntry z in file)
				{
					// The first entry seeds the search and only a strictly larger one replaces it,
					// so among equal sizes the earliest entry wins.
					if (largest==null)
						largest=z;
					if(z.Size>largest.Size)
						largest=z;
				}
				fs1=file.GetInputStream(largest);
			}
			else
				fs1=File.OpenRead(FileName);

			// Size comes from the zip entry because a zip input stream does not report its length.
			rom = new byte[IsZip ? largest.Size : fs1.Length];
			StreamUtils.ReadFully(fs1, rom);
			Data=rom;

			NoDir=noDir;
			Size = rom.Length;
			fs1.Close();
	
			//find the rom name
			if(sys == FrmMain.sysnumGB)
				Text = System.Text.Encoding.ASCII.GetString(rom, 0x134, FrmMain.sysInfo[FrmMain.sysnumGB].MaxTitleLength);
			else
			{
				Text = Path.GetFileNameWithoutExtension(noDir);
				if(Text.Length > FrmMain.sysInfo[sys].MaxTitleLength)
					Text = Text.Substring(0, FrmMain.sysInfo[sys].MaxTitleLength-1);
			}
			// find the system
			if(sys==FrmMain.sysnumSMS) // sms/gg
			{
				int headerOffset=0;
				// A length 512 past a multiple of 0x4000 marks a prepended 512-byte header; a
				// 0x8200-byte file therefore has its marker byte read at 0x81FF.
				if(rom.Length % 0x4000 == 512)
					headerOffset=512;
				// The length test keeps the read in bounds; an upper nibble above 4 at that byte
				// is taken as Game Gear.
				if(rom.Length > 0x7FFF + headerOffset && (rom[0x7FFF + headerOffset] & 0xF0)>0x40)
					isGG=true;
			}
		}
		public string FileName
		{
			get {return prvFileName;}
			set {prvFileName = value;}
		}
		public string Text
		{
			get {return prvText;}
			set {prvText = value;}
		}
		public string NoDir
		{
			get{return prvNoDir;}
			set{prvNoDir = value;}
		}
		public byte GameSystem
		{
			get{return prvGameSystem;}
			set{prvGameSystem = value;}
		}
		public int Size
		{
			get{return prvSize;}
			set{prvSize = value;}
		}
		public int ScreenFollowVal
		{
			get{return prvScreenFollowVal;}
			set{prvScreenFollowVal = value;}
		}
		public bool PPUSpeedHack
		{
			get {return prvPPUSpeedHack;}
			set{prvPPUSpeedHack = value;}
		}
		public bool CPUSpeedHack
		{
			get{return prvCPUSpeedHack;}
			set{prvCPUSpeedHack = value;}
		}

		public bool PALTiming
		{
			get{return prvPALTiming;}
			set{prvPALTiming = value;}
		}
		public bool ScreenFollow
		{
			get{return prvScreenFollow;}
			set{prvScreenFollow = value;}
			
		}
		public bool isGG
		{
			get{return prvIsGG;}
			set{prvIsGG=value;}
		}
		public byte[] Data
		{
			get{return prvData;}
			set{prvData=value;}
		}
		public bool IsZip
		{
			get{return prvIsZip;}
			set{prvIsZip=value;}
		}
	}
}
