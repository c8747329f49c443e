using System;
using System.Collections.Generic;
using System.Windows.Media.Animation;

namespace App
{
	public static class TimelineHelper
	{
		/// <summary>
		/// A timeline's own length, without its BeginTime: its Duration, or for a group with an
		/// automatic duration the end of its last child. Anything else counts as zero.
		/// </summary>
		public static TimeSpan GetDuration(Timeline timeline)
		{
			if (timeline.Duration.HasTimeSpan)
				return timeline.Duration.TimeSpan;

			var group = timeline as TimelineGroup;
			return group != null ? GetDuration(group.Children) : TimeSpan.Zero;
		}

		/// <summary>
		/// The end of the last of the timelines of a builder, each counted from its BeginTime.
		/// </summary>
		public static TimeSpan GetDuration(IEnumerable<Timeline> timelines)
		{
			TimeSpan end = TimeSpan.Zero;
			foreach (Timeline timeline in timelines)
			{
				TimeSpan timelineEnd = (timeline.BeginTime ?? TimeSpan.Zero) + GetDuration(timeline);
				if (timelineEnd > end)
					end = timelineEnd;
			}
			return end;
		}
	}
}
