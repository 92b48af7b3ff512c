using System;

namespace CityObjects{
	// Type of block or exit being spawn
	[Serializable]
	public enum ObjectType {
		/// <summary>
		/// Unity saves enum fields by index, so reordering these changes saved choices.
		/// </summary>
		CenterBlock,
		SideBlock,
		Exit
	}
}
