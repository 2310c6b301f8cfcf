using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace GBA_Rom_Builder
{
	public class romFunctions
	{
		// lists the roms from the head on, so that item i is list node i
		public static void DisplayROMs(LinkedList list, ListView lv)
		{
			lv.Items.Clear();
			for(ListNode n = list.Head(); n != null; n = n.next)
			{
				rom r = (rom)n.data;
				lv.Items.Add(new ListViewItem(new string[] {r.NoDir, r.Text}));
			}
		}

		// writes the emulator, then each rom as that emulator expects it
		public static void BuildROM(LinkedList roms, int sys, string emuFile, string outFile)
		{
			BinaryWriter bw = new BinaryWriter(File.Create(outFile));
			bw.Write(File.ReadAllBytes(emuFile));
			for(ListNode n = roms.Head(); n != null; n = n.next)
			{
				rom r = (rom)n.data;
				// Zero-filled title buffer; longer text is cut to MaxTitleLength bytes.
				byte[] name = new byte[FrmMain.sysInfo[sys].MaxTitleLength];
				byte[] text = Encoding.ASCII.GetBytes(r.Text);
				Array.Copy(text, name, Math.Min(text.Length, name.Length));
				if(sys == FrmMain.sysnumGB)
				{
					// Goomba reads each game's name from the rom's own title
					byte[] data = (byte[])r.Data.Clone();
					// 0x134 is the Game Boy header's title field.
					Array.Copy(name, 0, data, 0x134, name.Length);
					bw.Write(data);
					continue;
				}
				// PocketNES and PCEAdvance header; DrSMS's layout is not published, so it takes
				// the same one, with bit 2 marking a Game Gear rom as the Sega emulators' headers do
				int flags = 0;
				// All four settings give 1|2|4|32 = 0x27.
				if(r.PPUSpeedHack)
					flags |= 1;
				if(r.CPUSpeedHack)
					flags |= 2;
				if(r.PALTiming || r.isGG)
					flags |= 4;
				if(r.ScreenFollow)
					flags |= 32;
				// The last title byte is always zero, so a 32-byte title holds at most 31
				// characters.
				bw.Write(name, 0, name.Length - 1);
				bw.Write((byte)0);
				// After the title come size, flags, follow value and a zero, then the rom data.
				bw.Write(r.Size);
				bw.Write(flags);
				bw.Write(r.ScreenFollowVal);
				bw.Write(0);
				bw.Write(r.Data);
			}
			bw.Close();
		}
	}
}
