/*
 * Holds one settings-list entry: its title, an icon source and a target type.
 */
using System;

namespace Time
{
	public class SettingsItem
	{
		public SettingsItem(string title, string iconSource, Type targetType)
		{
			Title = title;
			IconSource = iconSource;
			TargetType = targetType;
		}

		public string Title { get; set; }
		public string IconSource { get; set; }
		public Type TargetType { get; set; }
	}
}
