/*
 * Drives the builder's Windows Forms code in-process: the static constructor runs the entry point
 * once and records the main window's title and toolbar image count, then each test opens its own
 * FrmMain. Private members are reached by reflection through Field, Call and Press, and OnDialog
 * answers a modal dialog from Application.Idle, so it is armed before the click that opens one.
 * Build tests call romFunctions.BuildROM directly and walk its output with Record.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GBA_Rom_Builder;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

public class RomBuilderTests
{
	static string title;
	static int images;
	/// <summary>
	/// Created once when the type loads; every test writes here, so same-named files are
	/// overwritten by whichever test writes last.
	/// </summary>
	static string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "romtests")).FullName;

	static RomBuilderTests()
	{
		// CloseMain is attached before Main is invoked so it can read and close the main window
		// once the application goes idle.
		Application.Idle += CloseMain;
		typeof(FrmMain).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
	}
	static void CloseMain(object sender, EventArgs e)
	{
		// Detaches itself first so it runs only once; Controls[2] is taken to be the toolbar, and
		// the cast throws otherwise.
		Application.Idle -= CloseMain;
		Form f = Application.OpenForms[0];
		title = f.Text;
		images = ((ToolBar)f.Controls[2]).ImageList.Images.Count;
		f.Close();
	}

	static string Write(string name, byte[] data)
	{
		string path = Path.Combine(dir, name);
		File.WriteAllBytes(path, data);
		return path;
	}
	static string Zip(string name, string entry, byte[] data)
	{
		string path = Path.Combine(dir, name);
		using (ZipOutputStream z = new ZipOutputStream(File.Create(path)))
		{
			// A 10-byte readme.txt goes in first, so the ROM under test is the archive's second
			// entry, not its first.
			z.PutNextEntry(new ZipEntry("readme.txt"));
			z.Write(new byte[10], 0, 10);
			z.PutNextEntry(new ZipEntry(entry));
			z.Write(data, 0, data.Length);
		}
		return path;
	}
	static byte[] Bytes(int size, int seed)
	{
		byte[] b = new byte[size];
		new Random(seed).NextBytes(b);
		return b;
	}
	static object Field(object o, string name)
	{
		// Searches private instance and static fields alike; pass null for o when the field is
		// static, such as roms.
		return typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(o);
	}
	static void Call(FrmMain f, string method, params object[] args)
	{
		typeof(FrmMain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, args);
	}
	// answers the next modal dialog that the program opens
	static void OnDialog(Action<Form> answer)
	{
		// h starts as null so the anonymous method can name itself when it unsubscribes.
		EventHandler h = null;
		h = delegate
		{
			// The last open form is taken as the newest; while it is not modal, such as the main
			// window before the dialog appears, the handler waits for the next idle.
			Form d = Application.OpenForms[Application.OpenForms.Count - 1];
			if (!d.Modal)
				return;
			// Unsubscribing before answer keeps a dialog opened by the answer itself from being
			// caught by this same handler.
			Application.Idle -= h;
			answer(d);
		};
		Application.Idle += h;
	}
	static void Press(FrmMain f, string button)
	{
		Call(f, "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs((ToolBarButton)Field(f, button)));
	}
	// the main window on a system, every emulator chosen, with these ROMs added as Add adds them
	static FrmMain Open(int sys, params string[] files)
	{
		FrmMain f = new FrmMain();
		f.Show();
		// roms is one static list per system, shared by every FrmMain; fresh lists keep one test's
		// ROMs out of the next, and every emulator file is set beforehand.
		LinkedList[] roms = (LinkedList[])Field(null, "roms");
		for (int i = 0; i < roms.Length; i++)
		{
			((string[])Field(f, "emuFiles"))[i] = "emu.gba";
			roms[i] = new LinkedList();
		}
		// The array is indexed by sys, so its order must match the sysnum constants.
		Press(f, new string[] {"sysNES", "sysPCE", "sysGB", "sysSMS"}[sys]);
		foreach (string s1 in files)
		{
			// The expected orders in these tests show each inserted rom ahead of those before it,
			// so the list displays the files in reverse.
			roms[sys].Insert(new rom(s1, sys));
			romFunctions.DisplayROMs(roms[sys], (ListView)Field(f, "lvRoms"));
		}
		return f;
	}
	// checks one header record of the output at p and moves p past it
	static void Record(byte[] o, ref int p, int titleLength, string name, byte[] data, int flags, int follow)
	{
		// TrimEnd drops the NUL padding; the last title byte is always written as zero, so a
		// 32-byte title holds at most 31 characters.
		Assert.Equal(name, System.Text.Encoding.ASCII.GetString(o, p, titleLength).TrimEnd('\0'));
		// After the title come four 32-bit ints: data length, flags, screen-follow value and a
		// zero, so the header is titleLength + 16 bytes, 48 for PocketNES.
		Assert.Equal(new int[] {data.Length, flags, follow, 0}, new int[] {BitConverter.ToInt32(o, p + titleLength), BitConverter.ToInt32(o, p + titleLength + 4), BitConverter.ToInt32(o, p + titleLength + 8), BitConverter.ToInt32(o, p + titleLength + 12)});
		p += titleLength + 16;
		Assert.Equal(data, new ArraySegment<byte>(o, p, data.Length));
		p += data.Length;
	}

	[Fact]
	public void StartOpensTheMainWindowWithItsToolbarImages()
	{
		Assert.Equal("GBA ROM Builder 2.01", title);
		Assert.Equal(9, images);
	}

	[Fact]
	public void ChoosingASystemAsksForItsEmulatorOnceAndShowsItsMenuAndList()
	{
		FrmMain f = Open(FrmMain.sysnumNES, Write("a.nes", Bytes(100, 1)));
		string[] emuFiles = (string[])Field(f, "emuFiles");
		// Clearing PCE's emulator file makes the next switch to PCE ask for it; the dialog is
		// cancelled, and the switch still happens.
		emuFiles[FrmMain.sysnumPCE] = null;
		string asked = null;
		OnDialog(delegate(Form d) { asked = d.Text; d.DialogResult = DialogResult.Cancel; });
		Press(f, "sysPCE");
		Assert.Equal("Select PCEAdvance's rom.", asked);
		Assert.True(((ToolBarButton)Field(f, "sysPCE")).Pushed);
		Assert.False(((ToolBarButton)Field(f, "sysNES")).Pushed);
		Assert.Equal("50% CPU Clock", ((MenuItem)Field(f, "nesmenuPPUHack")).Text);
		ListView lv = (ListView)Field(f, "lvRoms");
		Assert.Empty(lv.Items);
		Press(f, "sysGB");
		Assert.False(((MenuItem)Field(f, "nesmenuPPUHack")).Visible);
		Press(f, "sysNES");
		Assert.Equal("a", lv.Items[0].SubItems[1].Text);
		f.Close();
	}

	[Fact]
	public void AddListsPlainAndZippedRomsByName()
	{
		byte[] zipped = Bytes(40000, 3);
		FrmMain f = Open(FrmMain.sysnumNES, Write("Zelda.nes", Bytes(100, 1)), Zip("Metroid.zip", "Metroid.nes", zipped), Write("A name longer than thirty-two characters.nes", Bytes(100, 2)));
		ListView lv = (ListView)Field(f, "lvRoms");
		// Titles are cut to 31 characters, and a zipped rom takes the name of the entry inside,
		// while the first column shows the archive's name.
		Assert.Equal(new string[] {"A name longer than thirty-two c", "Metroid", "Zelda"}, new string[] {lv.Items[0].SubItems[1].Text, lv.Items[1].SubItems[1].Text, lv.Items[2].SubItems[1].Text});
		Assert.Equal("Metroid.zip", lv.Items[1].Text);
		rom r = (rom)((LinkedList[])Field(null, "roms"))[FrmMain.sysnumNES].FindByIndex(1).data;
		Assert.Equal(zipped, r.Data);
		f.Close();
	}

	[Fact]
	public void RomSettingsMenuShowsTheSelectedRomsSettings()
	{
		FrmMain f = Open(FrmMain.sysnumNES, Write("a.nes", Bytes(100, 1)), Write("b.nes", Bytes(100, 2)));
		ListView lv = (ListView)Field(f, "lvRoms");
		MenuItem ppu = (MenuItem)Field(f, "nesmenuPPUHack");
		MenuItem memory = (MenuItem)Field(f, "nesmenuMemory");
		// Item 0 is b, the last file added; the memory dialog's Controls[1] is its NumericUpDown,
		// added second.
		lv.Items[0].Selected = true;
		ppu.PerformClick();
		OnDialog(delegate(Form d) { ((NumericUpDown)d.Controls[1]).Value = 1234; ((Button)d.AcceptButton).PerformClick(); });
		memory.PerformClick();
		rom b = (rom)Field(f, "currom");
		Assert.True(b.PPUSpeedHack && b.ScreenFollow);
		Assert.Equal(1234, b.ScreenFollowVal);
		lv.Items[0].Selected = false;
		lv.Items[1].Selected = true;
		Call(f, "setNES_Popup", null, EventArgs.Empty);
		Assert.False(ppu.Checked || memory.Checked);
		Assert.True(((MenuItem)Field(f, "nesmenuSprite")).Checked);
		ppu.PerformClick();
		rom a = (rom)Field(f, "currom");
		Assert.True(a.PPUSpeedHack);
		// on another system the menu no longer acts on this rom
		Press(f, "sysPCE");
		ppu.PerformClick();
		Assert.True(a.PPUSpeedHack);
		f.Close();
	}

	[Fact]
	public void DeleteRemovesTheSelectedRoms()
	{
		FrmMain f = Open(FrmMain.sysnumPCE, Write("a.pce", Bytes(100, 1)), Write("b.pce", Bytes(100, 2)), Write("c.pce", Bytes(100, 3)));
		ListView lv = (ListView)Field(f, "lvRoms");
		lv.Items[0].Selected = true;
		// The list reads c, b, a, so selecting items 0 and 2 leaves only b.
		lv.Items[2].Selected = true;
		Press(f, "DelROM");
		Assert.Single(lv.Items);
		Assert.Equal("b", lv.Items[0].SubItems[1].Text);
		f.Close();
	}

	[Fact]
	public void ChangeNameKeepsToTheSystemsLengthAndCancelKeepsTheName()
	{
		FrmMain f = Open(FrmMain.sysnumGB, Write("t.gb", new byte[0x8000]));
		ListView lv = (ListView)Field(f, "lvRoms");
		lv.Items[0].Selected = true;
		MenuItem rename = (MenuItem)Field(f, "menuGameRename");
		int maxLength = 0;
		// Controls[1] is txtName; a GB title takes at most 15 characters.
		OnDialog(delegate(Form d) { maxLength = ((TextBox)d.Controls[1]).MaxLength; d.Controls[1].Text = "Tetris"; ((Button)d.AcceptButton).PerformClick(); });
		rename.PerformClick();
		Assert.Equal(15, maxLength);
		OnDialog(delegate(Form d) { d.Controls[1].Text = "Other"; ((Button)d.CancelButton).PerformClick(); });
		rename.PerformClick();
		Assert.Equal("Tetris", lv.Items[0].SubItems[1].Text);
		f.Close();
	}

	[Fact]
	public void AboutShowsTheVersion()
	{
		FrmMain f = Open(FrmMain.sysnumNES);
		string about = null;
		OnDialog(delegate(Form d) { about = d.Controls[0].Text; ((Button)d.AcceptButton).PerformClick(); });
		((MenuItem)Field(f, "menuAbout")).PerformClick();
		Assert.Equal("GBA ROM Builder 2.01", about);
		f.Close();
	}

	[Fact]
	public void BuildWritesPocketNesHeaders()
	{
		byte[] emu = Bytes(1000, 9), plain = Bytes(24592, 1), zipped = Bytes(40000, 2);
		LinkedList roms = new LinkedList();
		roms.Insert(new rom(Write("Zelda.nes", plain), FrmMain.sysnumNES));
		rom r = new rom(Zip("Metroid.zip", "Metroid.nes", zipped), FrmMain.sysnumNES);
		// All four settings give flags 1 | 2 | 4 | 32 = 0x27.
		r.PPUSpeedHack = r.CPUSpeedHack = r.PALTiming = r.ScreenFollow = true;
		r.ScreenFollowVal = 0x1234;
		r.Text = "Metroid, a name of thirty-two ch";
		roms.Insert(r);
		romFunctions.BuildROM(roms, FrmMain.sysnumNES, Write("pocketnes.gba", emu), Path.Combine(dir, "nes.gba"));
		byte[] o = File.ReadAllBytes(Path.Combine(dir, "nes.gba"));
		Assert.Equal(emu, new ArraySegment<byte>(o, 0, emu.Length));
		int p = emu.Length;
		// Metroid, inserted last, comes first; its 32-character name loses its last character to
		// the terminating zero.
		Record(o, ref p, 32, "Metroid, a name of thirty-two c", zipped, 0x27, 0x1234);
		Record(o, ref p, 32, "Zelda", plain, 0, 0);
		Assert.Equal(o.Length, p);
	}

	[Fact]
	public void BuildWritesGoombaRomsWithTheirNames()
	{
		byte[] emu = Bytes(600, 9), gb = Bytes(0x8000, 1);
		System.Text.Encoding.ASCII.GetBytes("TETRIS\0\0\0\0\0\0\0\0\0").CopyTo(gb, 0x134);
		LinkedList roms = new LinkedList();
		rom r = new rom(Write("tetris.gb", gb), FrmMain.sysnumGB);
		Assert.Equal("TETRIS", r.Text.TrimEnd('\0'));
		r.Text = "Tetris DX";
		roms.Insert(r);
		romFunctions.BuildROM(roms, FrmMain.sysnumGB, Write("goomba.gba", emu), Path.Combine(dir, "gb.gba"));
		byte[] o = File.ReadAllBytes(Path.Combine(dir, "gb.gba"));
		// Goomba output has no header records: the rom follows the emulator with its title field
		// replaced by the new name, NUL-padded to 15 bytes.
		System.Text.Encoding.ASCII.GetBytes("Tetris DX\0\0\0\0\0\0").CopyTo(gb, 0x134);
		Assert.Equal(emu.Length + gb.Length, o.Length);
		Assert.Equal(gb, new ArraySegment<byte>(o, emu.Length, gb.Length));
	}

	[Fact]
	public void BuildWritesDrSmsHeadersMarkingGameGearRoms()
	{
		// SMS export (region 4), Game Gear (region 6), Game Gear behind a 512-byte copier header, and an 8 KB SMS rom
		byte[] emu = Bytes(500, 9), sms = new byte[0x8000], gg = new byte[0x8000], copier = new byte[512 + 0x8000], small = Bytes(0x2000, 1);
		sms[0] = gg[0] = copier[0] = 0xF3;
		sms[1] = gg[1] = copier[1] = 0xED;
		sms[0x7FFF] = 0x4C;
		gg[0x7FFF] = 0x6C;
		copier[512 + 0x7FFF] = 0x6C;
		LinkedList roms = new LinkedList();
		roms.Insert(new rom(Write("Small.sms", small), FrmMain.sysnumSMS));
		roms.Insert(new rom(Write("Shinobi.sms", copier), FrmMain.sysnumSMS));
		roms.Insert(new rom(Write("Sonic.gg", gg), FrmMain.sysnumSMS));
		roms.Insert(new rom(Write("Alex Kidd.sms", sms), FrmMain.sysnumSMS));
		romFunctions.BuildROM(roms, FrmMain.sysnumSMS, Write("drsms.gba", emu), Path.Combine(dir, "sms.gba"));
		byte[] o = File.ReadAllBytes(Path.Combine(dir, "sms.gba"));
		int p = emu.Length;
		Record(o, ref p, 28, "Alex Kidd", sms, 0, 0);
		Record(o, ref p, 28, "Sonic", gg, 4, 0);
		// The copier header stays in the written data, and the rom is still marked as Game Gear
		// with flag 4.
		Record(o, ref p, 28, "Shinobi", copier, 4, 0);
		Record(o, ref p, 28, "Small", small, 0, 0);
		Assert.Equal(o.Length, p);
	}
}
