using System;

namespace GBA_Rom_Builder
{
	// what FrmMain knows of each system and its emulator
	public class sysDataClass
	{
		public string EmuName;
		public string FileExtentions;
		public string Filter;
		/// <summary>
		/// Bytes given to each title in the built rom.
		/// </summary>
		public int MaxTitleLength;
		public int SysNum;
	}
}
