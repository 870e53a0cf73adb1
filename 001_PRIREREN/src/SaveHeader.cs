using System;
using PRIREREN.Enums;

namespace PRIREREN
{
	/// <summary>
	/// What the save list shows of a saved game. SaveManager.SaveWithIndex gives it its ID and
	/// creation date; the game fills the rest before saving.
	/// </summary>
	public class SaveHeader
	{
		public SaveHeader(bool autoSave)
		{
			AutoSave = autoSave;
			Comment = string.Empty;
			CreationDate = DateTime.Now;
		}

		public int ID { get; set; }
		public bool AutoSave { get; set; }
		public string Comment { get; set; }
		public DateTime CreationDate { get; set; }
		public string MissionNameIndex { get; set; }
		public CivilizationType PlayingCiv { get; set; }
		public string ProfileName { get; set; }
		public int Score { get; set; }
		public int TurnNumber { get; set; }
	}
}
