/*
 * Keeps a separate list of ROMs for each emulator system and builds a GBA image from the chosen
 * system's list. Main fills the static per-system lists and the sysInfo table before the form is
 * shown. The toolbar toggle buttons set curSys, ask for that system's emulator file if none is
 * stored, and redisplay that system's list. Selecting a row sets currom, which the ROM settings
 * menu reads and edits; each system switch clears it. Building passes the current list, the system
 * number and the stored emulator path to romFunctions.BuildROM.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace GBA_Rom_Builder
{
	public class FrmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton AddROM;
		private System.Windows.Forms.ToolBarButton Sep1;
		private System.Windows.Forms.ToolBarButton sysNES;
		private System.Windows.Forms.ToolBarButton sysPCE;
		private System.Windows.Forms.ToolBarButton sysGB;
		private System.Windows.Forms.ToolBarButton DelROM;
		private System.Windows.Forms.ToolBarButton BuildROM;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ToolBarButton Sep2;
		private System.Windows.Forms.ToolBarButton romSettings;
		private System.Windows.Forms.MenuItem nesmenuPPUHack;
		private System.Windows.Forms.MenuItem nesmenuCPUHack;
		private System.Windows.Forms.MenuItem nesmenuPALTiming;
		private System.Windows.Forms.MenuItem nesmenuSprite;
		private System.Windows.Forms.MenuItem nesmenuMemory;
		private System.Windows.Forms.MenuItem menuGameRename;
		private System.Windows.Forms.MenuItem menuSep1;
		private System.Windows.Forms.MenuItem menuFollow;
		private System.Windows.Forms.ListView lvRoms;
		private System.Windows.Forms.ColumnHeader clmFileName;
		private System.Windows.Forms.ColumnHeader clmCap;
		private System.Windows.Forms.ToolBarButton sysSMS;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.StatusBarPanel statusBarPanel3;
		private System.Windows.Forms.ToolBarButton programSettings;
		private System.Windows.Forms.ContextMenu menuProgramSettings;
		private System.Windows.Forms.MenuItem menuAbout;
		private System.Windows.Forms.ContextMenu menuROMOptions;
		private System.Windows.Forms.MenuItem menuChangeEmu;
		private System.Windows.Forms.MenuItem menuSep;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// System numbers index roms, sysInfo and emuFiles; sysnumNONE (-1) means no system is
		/// chosen yet, so handlers test for it before indexing.
		/// </summary>
		public const int sysnumNONE =-1;
		public const int sysnumNES=0;
		public const int sysnumPCE=1;
		public const int sysnumGB=2;
		public const int sysnumSMS=3;

		public const double appVersion = 2.01;

		/// <summary>
		/// Sizes the three per-system arrays; Main fills each index explicitly, so any system
		/// number it skips leaves a null entry.
		/// </summary>
		private const int TotalSystems=4;
		/// <summary>
		/// Static, so each system's list survives switching between systems while the program runs.
		/// </summary>
		private static LinkedList[] roms = new LinkedList[TotalSystems];
		public static sysDataClass[] sysInfo = new sysDataClass[TotalSystems];
		/// <summary>
		/// ROM last selected in lvRoms; null until a row is selected and reset on every system
		/// switch, and the menu handlers do nothing while it is null.
		/// </summary>
		private rom currom;

		public int curSys=sysnumNONE;
		/// <summary>
		/// Path of the GBA emulator file for each system, null until one is picked; SetEmulator
		/// prompts only while the entry is null.
		/// </summary>
		private string[] emuFiles = new string[TotalSystems];
		public FrmMain()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components=new System.ComponentModel.Container ();
			System.Resources.ResourceManager resources=new System.Resources.ResourceManager (typeof (FrmMain));
			this.openFileDialog1=new System.Windows.Forms.OpenFileDialog ();
			this.toolBar1=new System.Windows.Forms.ToolBar ();
			this.AddROM=new System.Windows.Forms.ToolBarButton ();
			this.DelROM=new System.Windows.Forms.ToolBarButton ();
			this.BuildROM=new System.Windows.Forms.ToolBarButton ();
			this.Sep1=new System.Windows.Forms.ToolBarButton ();
			this.sysNES=new System.Windows.Forms.ToolBarButton ();
			this.sysPCE=new System.Windows.Forms.ToolBarButton ();
			this.sysGB=new System.Windows.Forms.ToolBarButton ();
			this.sysSMS=new System.Windows.Forms.ToolBarButton ();
			this.Sep2=new System.Windows.Forms.ToolBarButton ();
			this.romSettings=new System.Windows.Forms.ToolBarButton ();
			this.menuROMOptions=new System.Windows.Forms.ContextMenu ();
			this.nesmenuPPUHack=new System.Windows.Forms.MenuItem ();
			this.nesmenuCPUHack=new System.Windows.Forms.MenuItem ();
			this.nesmenuPALTiming=new System.Windows.Forms.MenuItem ();
			this.menuFollow=new System.Windows.Forms.MenuItem ();
			this.nesmenuSprite=new System.Windows.Forms.MenuItem ();
			this.nesmenuMemory=new System.Windows.Forms.MenuItem ();
			this.menuSep1=new System.Windows.Forms.MenuItem ();
			this.menuGameRename=new System.Windows.Forms.MenuItem ();
			this.programSettings=new System.Windows.Forms.ToolBarButton ();
			this.menuProgramSettings=new System.Windows.Forms.ContextMenu ();
			this.menuAbout=new System.Windows.Forms.MenuItem ();
			this.imageList1=new System.Windows.Forms.ImageList (this.components);
			this.saveFileDialog1=new System.Windows.Forms.SaveFileDialog ();
			this.lvRoms=new System.Windows.Forms.ListView ();
			this.clmFileName=new System.Windows.Forms.ColumnHeader ();
			this.clmCap=new System.Windows.Forms.ColumnHeader ();
			this.statusBar1=new System.Windows.Forms.StatusBar ();
			this.statusBarPanel1=new System.Windows.Forms.StatusBarPanel ();
			this.statusBarPanel2=new System.Windows.Forms.StatusBarPanel ();
			this.statusBarPanel3=new System.Windows.Forms.StatusBarPanel ();
			this.menuChangeEmu=new System.Windows.Forms.MenuItem ();
			this.menuSep=new System.Windows.Forms.MenuItem ();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit ();
			this.SuspendLayout ();
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance=System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange (new System.Windows.Forms.ToolBarButton[] {
				this.AddROM,
				this.DelROM,
				this.BuildROM,
				this.Sep1,
				this.sysNES,
				this.sysPCE,
				this.sysGB,
				this.sysSMS,
				this.Sep2,
				this.romSettings,
				this.programSettings});
			this.toolBar1.DropDownArrows=true;
			this.toolBar1.ImageList=this.imageList1;
			this.toolBar1.Location=new System.Drawing.Point (0, 0);
			this.toolBar1.Name="toolBar1";
			this.toolBar1.ShowToolTips=true;
			this.toolBar1.Size=new System.Drawing.Size (456, 28);
			this.toolBar1.TabIndex=8;
			this.toolBar1.ButtonClick+=new System.Windows.Forms.ToolBarButtonClickEventHandler (this.toolBar1_ButtonClick);
			this.toolBar1.MouseLeave+=new System.EventHandler (this.toolBar1_MouseLeave);
			this.toolBar1.MouseMove+=new System.Windows.Forms.MouseEventHandler (this.toolBar1_MouseMove);
			// 
			// AddROM
			// 
			this.AddROM.ImageIndex=0;
			this.AddROM.ToolTipText="Add ROMs";
			// 
			// DelROM
			// 
			this.DelROM.ImageIndex=2;
			this.DelROM.ToolTipText="Delete Selected ROMs";
			// 
			// BuildROM
			// 
			this.BuildROM.ImageIndex=1;
			this.BuildROM.ToolTipText="Build";
			// 
			// Sep1
			// 
			this.Sep1.Style=System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// sysNES
			// 
			this.sysNES.ImageIndex=3;
			this.sysNES.Style=System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.sysNES.ToolTipText="Change to PocketNES";
			// 
			// sysPCE
			// 
			this.sysPCE.ImageIndex=4;
			this.sysPCE.Style=System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.sysPCE.ToolTipText="Change to PCEAdvance";
			// 
			// sysGB
			// 
			this.sysGB.ImageIndex=5;
			this.sysGB.Style=System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.sysGB.ToolTipText="Change to Goomba";
			// 
			// sysSMS
			// 
			this.sysSMS.ImageIndex=7;
			this.sysSMS.Style=System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.sysSMS.ToolTipText="Change to DrSMS";
			// 
			// Sep2
			// 
			this.Sep2.Style=System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// romSettings
			// 
			this.romSettings.DropDownMenu=this.menuROMOptions;
			this.romSettings.ImageIndex=6;
			this.romSettings.Style=System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.romSettings.ToolTipText="ROM Settings";
			// 
			// menuROMOptions
			// 
			this.menuROMOptions.MenuItems.AddRange (new System.Windows.Forms.MenuItem[] {
				this.nesmenuPPUHack,
				this.nesmenuCPUHack,
				this.nesmenuPALTiming,
				this.menuFollow,
				this.menuSep1,
				this.menuGameRename});
			this.menuROMOptions.Popup+=new System.EventHandler (this.setNES_Popup);
			// 
			// nesmenuPPUHack
			// 
			this.nesmenuPPUHack.Index=0;
			this.nesmenuPPUHack.Text="Enable PPU Hack";
			this.nesmenuPPUHack.Click+=new System.EventHandler (this.nesmenuPPUHack_Click);
			// 
			// nesmenuCPUHack
			// 
			this.nesmenuCPUHack.Index=1;
			this.nesmenuCPUHack.Text="Disable CPU Hack";
			this.nesmenuCPUHack.Click+=new System.EventHandler (this.nesmenuCPUHack_Click);
			// 
			// nesmenuPALTiming
			// 
			this.nesmenuPALTiming.Index=2;
			this.nesmenuPALTiming.Text="PAL Timing";
			this.nesmenuPALTiming.Click+=new System.EventHandler (this.nesmenuPALTiming_Click);
			// 
			// menuFollow
			// 
			this.menuFollow.Index=3;
			this.menuFollow.MenuItems.AddRange (new System.Windows.Forms.MenuItem[] {
				this.nesmenuSprite,
				this.nesmenuMemory});
			this.menuFollow.Text="Following";
			// 
			// nesmenuSprite
			// 
			this.nesmenuSprite.Index=0;
			this.nesmenuSprite.RadioCheck=true;
			this.nesmenuSprite.Text="Sprite";
			this.nesmenuSprite.Click+=new System.EventHandler (this.nesmenuSprite_Click);
			// 
			// nesmenuMemory
			// 
			this.nesmenuMemory.Index=1;
			this.nesmenuMemory.RadioCheck=true;
			this.nesmenuMemory.Text="Memory";
			this.nesmenuMemory.Click+=new System.EventHandler (this.nesmenuMemory_Click);
			// 
			// menuSep1
			// 
			this.menuSep1.Index=4;
			this.menuSep1.Text="-";
			// 
			// menuGameRename
			// 
			this.menuGameRename.Index=5;
			this.menuGameRename.Shortcut=System.Windows.Forms.Shortcut.F2;
			this.menuGameRename.Text="Change Name";
			this.menuGameRename.Click+=new System.EventHandler (this.menuGameRename_Click);
			// 
			// programSettings
			// 
			this.programSettings.DropDownMenu=this.menuProgramSettings;
			this.programSettings.ImageIndex=8;
			this.programSettings.Style=System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.programSettings.ToolTipText="Program Settings";
			// 
			// menuProgramSettings
			// 
			this.menuProgramSettings.MenuItems.AddRange (new System.Windows.Forms.MenuItem[] {
				this.menuChangeEmu,
				this.menuSep,
				this.menuAbout});
			this.menuProgramSettings.Popup+=new System.EventHandler (this.menuProgramSettings_Popup);
			// 
			// menuAbout
			// 
			this.menuAbout.Index=2;
			this.menuAbout.Text="About";
			this.menuAbout.Click+=new System.EventHandler (this.menuAbout_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize=new System.Drawing.Size (16, 16);
			this.imageList1.ImageStream=((System.Windows.Forms.ImageListStreamer)(resources.GetObject ("imageList1.ImageStream")));
			this.imageList1.TransparentColor=System.Drawing.Color.Silver;
			// 
			// lvRoms
			// 
			this.lvRoms.Anchor=((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.lvRoms.Columns.AddRange (new System.Windows.Forms.ColumnHeader[] {
				this.clmFileName,
				this.clmCap});
			this.lvRoms.FullRowSelect=true;
			this.lvRoms.Location=new System.Drawing.Point (0, 32);
			this.lvRoms.Name="lvRoms";
			this.lvRoms.Size=new System.Drawing.Size (454, 120);
			this.lvRoms.TabIndex=9;
			this.lvRoms.View=System.Windows.Forms.View.Details;
			this.lvRoms.SelectedIndexChanged+=new System.EventHandler (this.lvRoms_SelectedIndexChanged);
			// 
			// clmFileName
			// 
			this.clmFileName.Text="File Name";
			this.clmFileName.Width=141;
			// 
			// clmCap
			// 
			this.clmCap.Text="Display Name";
			this.clmCap.Width=146;
			// 
			// statusBar1
			// 
			this.statusBar1.Location=new System.Drawing.Point (0, 157);
			this.statusBar1.Name="statusBar1";
			this.statusBar1.Panels.AddRange (new System.Windows.Forms.StatusBarPanel[] {
				this.statusBarPanel1,
				this.statusBarPanel2,
				this.statusBarPanel3});
			this.statusBar1.Size=new System.Drawing.Size (456, 16);
			this.statusBar1.TabIndex=10;
			this.statusBar1.Text="statusBar1";
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.Text="statusBarPanel1";
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.Text="statusBarPanel2";
			// 
			// statusBarPanel3
			// 
			this.statusBarPanel3.AutoSize=System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel3.Text="statusBarPanel3";
			// 
			// menuChangeEmu
			// 
			this.menuChangeEmu.Index=0;
			this.menuChangeEmu.Text="Change emulators file";
			this.menuChangeEmu.Click+=new System.EventHandler (this.menuChangeEmu_Click);
			// 
			// menuSep
			// 
			this.menuSep.Index=1;
			this.menuSep.Text="-";
			// 
			// FrmMain
			// 
			this.AutoScaleBaseSize=new System.Drawing.Size (5, 13);
			this.ClientSize=new System.Drawing.Size (456, 173);
			this.Controls.Add (this.statusBar1);
			this.Controls.Add (this.lvRoms);
			this.Controls.Add (this.toolBar1);
			this.MaximizeBox=false;
			this.Name="FrmMain";
			this.Text="GBA ROM Builder";
			this.Load+=new System.EventHandler (this.FrmMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit ();
			this.ResumeLayout (false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Lists and system data must exist before the form runs, since every handler indexes
			// them by curSys.
			roms[sysnumNES] = new LinkedList();
			roms[sysnumPCE] = new LinkedList();
			roms[sysnumGB] = new LinkedList();
			roms[sysnumSMS] = new LinkedList();

			sysInfo[sysnumNES]=new sysDataClass();
			sysInfo[sysnumPCE]=new sysDataClass();
			sysInfo[sysnumGB]=new sysDataClass();
			sysInfo[sysnumSMS]=new sysDataClass();

			sysInfo[sysnumNES].EmuName="PocketNES";
			sysInfo[sysnumNES].FileExtentions="nes";
			sysInfo[sysnumNES].Filter="NES ROMs (*.NES)|*.nes";
			// Caps the display name length; menuGameRename_Click passes it to the rename dialog.
			sysInfo[sysnumNES].MaxTitleLength=32;
			sysInfo[sysnumNES].SysNum=sysnumNES;

			sysInfo[sysnumPCE].EmuName="PCEAdvance";
			sysInfo[sysnumPCE].FileExtentions="pce";
			sysInfo[sysnumPCE].Filter="PCE ROMs (*.PCE)|*.pce";
			sysInfo[sysnumPCE].MaxTitleLength=32;
			sysInfo[sysnumPCE].SysNum=sysnumPCE;

			sysInfo[sysnumGB].EmuName="Goomba";
			sysInfo[sysnumGB].FileExtentions="gb";
			sysInfo[sysnumGB].Filter="GB ROMs (*.GB)|*.gb";
			sysInfo[sysnumGB].MaxTitleLength=15;
			sysInfo[sysnumGB].SysNum=sysnumGB;

			sysInfo[sysnumSMS].EmuName="DrSMS";
			// Two extensions separated by a semicolon, matching the two patterns in Filter.
			sysInfo[sysnumSMS].FileExtentions="sms;gg";
			sysInfo[sysnumSMS].Filter="SMS/GG ROMs (*.sms;*.gg)|*.sms;*.gg";
			sysInfo[sysnumSMS].MaxTitleLength=28;
			sysInfo[sysnumSMS].SysNum=sysnumSMS;
			Application.Run(new FrmMain());
		}

		/// <summary>
		/// The title names the system's emulator, but the filter is .gba because the file picked
		/// here is the emulator's GBA image, not a game ROM.
		/// </summary>
		private void SetupOpenDialog(int emuNum)
		{
	
			openFileDialog1.Title ="Select " + sysInfo[emuNum].EmuName + "'s rom.";
			openFileDialog1.Filter = "Gameboy Advance ROMS (*.gba)|*.gba";
		}
		/// <summary>
		/// Prompts for the emulator file only while none is stored, so cancelling means the next
		/// switch to this system asks again. It then reuses the NES-named menu items for every
		/// system: PCE relabels two of them, and GB and SMS hide all but Change Name.
		/// </summary>
		private void SetEmulator(int emuNum)
		{


			if(emuFiles[emuNum]==null)
			{
				SetupOpenDialog(emuNum);
				if(openFileDialog1.ShowDialog()==DialogResult.OK)
				{
					emuFiles[emuNum]=openFileDialog1.FileName;
				}
			}

			// The NES labels are written back here because an earlier switch to PCE may have
			// renamed these items.
			if(emuNum==sysnumNES)
			{
				nesmenuPPUHack.Visible=true;
				nesmenuPPUHack.Text = "Enable PPU Hack";
				nesmenuCPUHack.Visible= true;
				nesmenuCPUHack.Text = "Disable CPU Hack";
				nesmenuPALTiming.Visible=true;
				nesmenuPALTiming.Text = "PAL Timing";
				menuFollow.Visible =true;
				menuSep1.Visible =true;
			}
			else if(emuNum == sysnumPCE)
			{
				nesmenuPPUHack.Visible=true;
				nesmenuPPUHack.Text = "50% CPU Clock";
				nesmenuCPUHack.Visible= true;
				nesmenuCPUHack.Text = "Disable CPU Hack";
				nesmenuPALTiming.Visible=true;
				nesmenuPALTiming.Text = "US ROM";
				menuFollow.Visible =true;
				menuSep1.Visible =true;
			}
			else if(emuNum==sysnumGB||emuNum==sysnumSMS)
			{
				nesmenuPPUHack.Visible=false;
				nesmenuCPUHack.Visible=false;
				nesmenuPALTiming.Visible=false;
				menuFollow.Visible =false;
				menuSep1.Visible =false;
			}
		}
		private void FrmMain_Load(object sender, System.EventArgs e)
		{
			this.Text =   "GBA ROM Builder " + appVersion ;
		}
		/// <summary>
		/// Mirrors the hovered button's tooltip in the status bar, testing only X because the
		/// buttons sit in one row; both edges are exclusive, and separators have no tooltip text,
		/// so hovering one blanks the bar.
		/// </summary>
		private void toolBar1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bool showingbuttontip = false;
			//set the tooltip of the button
			foreach(ToolBarButton b in toolBar1.Buttons)
			{
				if(e.X>b.Rectangle.Left)
					if(e.X<b.Rectangle.Left+b.Rectangle.Width)
					{
						statusBar1.Text = b.ToolTipText;
						showingbuttontip=true;
					}
			}
			if(!showingbuttontip)
				statusBar1.Text="";
		}
		private void toolBar1_MouseLeave(object sender, System.EventArgs e)
		{
			statusBar1.Text="";
		}

		/// <summary>
		/// Sets Pushed only on the clicked button, so the four toggles act as a single choice.
		/// currom is cleared because it belonged to the previous system's list.
		/// </summary>
		private void unpushToolButtons(object pushed, int sys)
		{
			foreach(ToolBarButton b in toolBar1.Buttons)
				b.Pushed = (b==pushed);
			curSys=sys;
			currom=null;

			SetEmulator(curSys);
			romFunctions.DisplayROMs(roms[curSys], lvRoms);
			
		}
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string message;
			ListView.SelectedIndexCollection s;

			#region Add ROM Button
			if (e.Button == AddROM)
			{
				if (curSys != sysnumNONE)
				{
					// ";*.zip" extends the system's own pattern list. For example, NES becomes
					// "NES ROMs (*.NES)|*.nes;*.zip|Zip Files…", so the first filter also shows
					// zip files.
					openFileDialog1.Filter = sysInfo[curSys].Filter + ";*.zip|Zip Files (*.zip)|*.zip|All Files (*.*)|*.*";
					openFileDialog1.Multiselect = true;
					if (openFileDialog1.ShowDialog() == DialogResult.OK)
					{
						foreach (string s1 in openFileDialog1.FileNames)
						{
							// Insert puts each file at the list head, so list index 0 is always
							// the most recently added ROM.
							roms[curSys].Insert(new rom(s1, curSys));
							romFunctions.DisplayROMs(roms[curSys], lvRoms);
						}
					}
				}
			}
			#endregion Add ROM Button
			#region Delete ROM Button
			else if(e.Button==DelROM)
			{
				// It'll be hell but I have to do it this way to delete multiple roms
				s=this.lvRoms.SelectedIndices;
				// The selected ROM objects are collected first and removed afterwards, because
				// deleting by index while iterating would shift later indices. For example,
				// removing index 1 and then index 2 would actually remove the ROM originally at
				// index 3.
				rom[] deletedRoms = new rom[s.Count];
				int deleteCount = 0;
				// currom must be non-null, so nothing is deleted unless a row was selected since
				// the last system switch.
				if(curSys != sysnumNONE && currom!=null)
				{
					foreach(int i in s)
					{
						deletedRoms[deleteCount] = (rom)roms[curSys].FindByIndex(i).data;
						deleteCount++;
					}
					foreach (rom r in deletedRoms)
						roms[curSys].Delete(r);
				}
				if(curSys != sysnumNONE)
					romFunctions.DisplayROMs(roms[curSys], lvRoms);
			}
			#endregion Delete ROM Button
			#region Build ROM Button
			else if(e.Button==BuildROM)
			{
				if(curSys!=sysnumNONE)
				{
					saveFileDialog1.Filter = "Gameboy Advance ROMs (*.gba)|*.gba";
					if(saveFileDialog1.ShowDialog()==DialogResult.OK)
					{
						// The existing file is deleted only after Yes; No returns without building
						// anything.
						if(File.Exists(saveFileDialog1.FileName))
						{
							message = "The file " + saveFileDialog1.FileName + " already exists, is it okay to overwrite?";
							if(MessageBox.Show(message, "Confirmation", MessageBoxButtons.YesNo)==DialogResult.Yes)
								File.Delete(saveFileDialog1.FileName);
							else
								return;
						}
						romFunctions.BuildROM(roms[curSys], curSys, emuFiles[curSys], saveFileDialog1.FileName);
					}

				}
			}
			#endregion

			#region Set Emulator To NES Button
			else if (e.Button == sysNES)
				unpushToolButtons(sysNES, sysnumNES);
			#endregion Set Emulator To NES Button
			#region Set Emulator To PCE Button
			else if (e.Button == sysPCE)
				unpushToolButtons(sysPCE, sysnumPCE);
			#endregion Set Emulator To PCE Button
			#region Set Emulator To GB Button
			else if (e.Button == sysGB)
				unpushToolButtons(sysGB, sysnumGB);
			#endregion Set Emulator To GB Button
			#region Set Emulator To SMS Button
			else if (e.Button == sysSMS)
				unpushToolButtons(sysSMS, sysnumSMS);
			#endregion Set Emulator To SMS Button
		}

		/// <summary>
		/// Copies the selected ROM's flags into the check marks each time the menu opens; with no
		/// selection, the marks from the last time are left unchanged. Sprite and Memory are
		/// opposite views of ScreenFollow.
		/// </summary>
		private void setNES_Popup(object sender, System.EventArgs e)
		{
			if(currom!=null)
			{
				nesmenuPPUHack.Checked=currom.PPUSpeedHack;
				nesmenuCPUHack.Checked=currom.CPUSpeedHack;
				nesmenuPALTiming.Checked=currom.PALTiming;
				nesmenuSprite.Checked=!currom.ScreenFollow;
				nesmenuMemory.Checked=currom.ScreenFollow;
			}
		}
		/// <summary>
		/// The toggle relies on the popup having just loaded the mark from currom, so flipping the
		/// mark also flips the ROM's flag.
		/// </summary>
		private void nesmenuPPUHack_Click(object sender, System.EventArgs e)
		{
			if(currom!=null)
			{
				nesmenuPPUHack.Checked = !nesmenuPPUHack.Checked;
				currom.PPUSpeedHack=nesmenuPPUHack.Checked;			
			}

		}

		private void nesmenuCPUHack_Click(object sender, System.EventArgs e)
		{
			if(currom!=null)
			{
				nesmenuCPUHack.Checked = !nesmenuCPUHack.Checked;
				currom.CPUSpeedHack=nesmenuCPUHack.Checked;			
			}

		}

		private void nesmenuPALTiming_Click(object sender, System.EventArgs e)
		{
			if(currom!=null)
			{
				nesmenuPALTiming.Checked = !nesmenuPALTiming.Checked;
				currom.PALTiming=nesmenuPALTiming.Checked;			
			}
		}

		/// <summary>
		/// The follow mode switches to sprite before the value dialog opens; if the dialog is
		/// cancelled, the mode stays changed and ScreenFollowVal keeps its old value.
		/// </summary>
		private void nesmenuSprite_Click(object sender, System.EventArgs e)
		{
			if(currom!=null)
			{
				nesmenuSprite.Checked=true;
				nesmenuMemory.Checked=false;
				currom.ScreenFollow=false;
				dlgValInput cd = new dlgValInput();
				if(cd.ShowDialog(this)==DialogResult.OK)
                    currom.ScreenFollowVal=cd.GetVal();

			}		
		}

		/// <summary>
		/// Same as the sprite handler, but sets ScreenFollow to true.
		/// </summary>
		private void nesmenuMemory_Click(object sender, System.EventArgs e)
		{
			if(currom!=null)
			{
				nesmenuSprite.Checked=false;
				nesmenuMemory.Checked=true;
				currom.ScreenFollow=true;
				dlgValInput cd = new dlgValInput();
				if(cd.ShowDialog(this)==DialogResult.OK)
					currom.ScreenFollowVal=cd.GetVal();
			}		
		}
		/// <summary>
		/// The list is redisplayed even when the dialog is cancelled; the length limit comes from
		/// the current system.
		/// </summary>
		private void menuGameRename_Click(object sender, System.EventArgs e)
		{
			if(currom!=null)
			{
				dlgTextInput cd = new dlgTextInput();
				cd.SetMaxLen(sysInfo[curSys].MaxTitleLength, "Enter new rom name", currom.Text);
				if(cd.ShowDialog(this)==DialogResult.OK)
					currom.Text=cd.GetNewName();
				romFunctions.DisplayROMs(roms[curSys], lvRoms);
			}
		}

		/// <summary>
		/// Maps the first selected row to the list node at the same position. Clearing the
		/// selection leaves currom pointing at the last selected ROM.
		/// </summary>
		private void lvRoms_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lvRoms.SelectedItems.Count > 0)
			{
				int ind=lvRoms.SelectedItems[0].Index;
				this.currom=(rom)roms[curSys].FindByIndex(ind).data;
			}
		}

		private void menuProgramSettings_Popup(object sender, System.EventArgs e)
		{
		
		}

		private void menuAbout_Click(object sender, System.EventArgs e)
		{
			dlgAbout cd = new dlgAbout();
			cd.ShowDialog(this);
		}

		/// <summary>
		/// Replaces the stored emulator path for the current system; cancelling keeps the old one.
		/// </summary>
		private void menuChangeEmu_Click(object sender, System.EventArgs e)
		{
			if(curSys==sysnumNONE)
				return;
			SetupOpenDialog(curSys);
			if(openFileDialog1.ShowDialog()==DialogResult.OK)
			{
				emuFiles[curSys]=openFileDialog1.FileName;
			}
		}

	}
}
