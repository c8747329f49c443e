/*
 * Extension method that builds a StoryboardAction for a framework element. It copies the optional
 * target object, template, name-rehook flag and handoff behavior onto the action, and the handoff
 * behavior defaults to SnapshotAndReplace.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace App
{
	public static class StoryboardActionFactory
	{
		public static StoryboardAction Create(this FrameworkElement target, DependencyObject targetObject = null, bool rehookNames = false, HandoffBehavior handoffBehavior = HandoffBehavior.SnapshotAndReplace, FrameworkTemplate template = null)
		{
			var storyboard = new StoryboardAction(target)
								{
									TargetObject = targetObject,
									Template = template,
									RehookNames = rehookNames,
									HandoffBehavior = handoffBehavior
								};
			return storyboard;
		}
	}
}
