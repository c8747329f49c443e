using System.Collections.Generic;
using System.Windows.Media.Animation;

namespace App
{
	/// <summary>
	/// The timelines of a StoryboardBuilder, in the order they were added.
	/// </summary>
	public class TimelineCollection<T> : List<T> where T : Timeline
	{
	}
}
