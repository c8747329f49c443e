using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common.UI.Helpers;

namespace App
{
	/// <summary>
	/// Animation steps on the element that StoryboardActionFactory.Create was called on. Each step
	/// leaves its property at the value it animates to, whatever its FillBehavior.
	/// </summary>
	public class StoryboardAction : StoryboardBuilder
	{
		private readonly FrameworkElement _element;

		public StoryboardAction(FrameworkElement element)
		{
			_element = element;
			Target = element;
		}

		/// <summary>
		/// The object the storyboard begins on; the element itself when none is given.
		/// </summary>
		public DependencyObject TargetObject
		{
			get { return Target; }
			set { Target = value ?? _element; }
		}

		public bool RehookNames { get; set; }

		public StoryboardAction MarginTo(int milliseconds, double left, double top, double right, double bottom, FillBehavior fillBehavior)
		{
			var margin = new Thickness(left, top, right, bottom);
			return Step(new ThicknessAnimation(margin, Span(milliseconds), fillBehavior), _element, FrameworkElement.MarginProperty, margin);
		}

		public StoryboardAction FadeIn(int milliseconds, FillBehavior fillBehavior)
		{
			return FadeTo(milliseconds, -1, 1.0, fillBehavior);
		}

		/// <summary>
		/// A negative from fades from the current opacity.
		/// </summary>
		public StoryboardAction FadeTo(int milliseconds, double from, double to, FillBehavior fillBehavior)
		{
			return Fade(milliseconds, from, to, null, fillBehavior);
		}

		public StoryboardAction Delay(int milliseconds, FillBehavior fillBehavior)
		{
			AddPause(milliseconds, fillBehavior);
			return this;
		}

		/// <summary>
		/// Slides the element's TranslateTransform; a null coordinate is left as it is.
		/// </summary>
		public StoryboardAction EasingRenderTranslationSlideTo(int milliseconds, double? x, double? y, IEasingFunction easing, FillBehavior fillBehavior)
		{
			var translation = _element.FindOrAddRenderTransform<TranslateTransform>();
			if (x.HasValue)
				Step(new DoubleAnimation(x.Value, Span(milliseconds), fillBehavior) { EasingFunction = easing }, translation, TranslateTransform.XProperty, x.Value);
			if (y.HasValue)
				Step(new DoubleAnimation(y.Value, Span(milliseconds), fillBehavior) { EasingFunction = easing }, translation, TranslateTransform.YProperty, y.Value);
			return this;
		}

		public StoryboardAction EasingFadeIn(int milliseconds, IEasingFunction easing, FillBehavior fillBehavior)
		{
			return Fade(milliseconds, -1, 1.0, easing, fillBehavior);
		}

		public StoryboardAction EasingFadeOut(int milliseconds, IEasingFunction easing, FillBehavior fillBehavior)
		{
			return Fade(milliseconds, -1, 0.0, easing, fillBehavior);
		}

		/// <summary>
		/// Width and height change together, as one step.
		/// </summary>
		public StoryboardAction EasingSizeSlideTo(int milliseconds, double width, double height, IEasingFunction easing, FillBehavior fillBehavior)
		{
			var size = new ParallelTimeline();
			size.Children.Add(Animate(new DoubleAnimation(width, Span(milliseconds), fillBehavior) { EasingFunction = easing }, _element, FrameworkElement.WidthProperty, width));
			size.Children.Add(Animate(new DoubleAnimation(height, Span(milliseconds), fillBehavior) { EasingFunction = easing }, _element, FrameworkElement.HeightProperty, height));
			Add(size);
			return this;
		}

		/// <summary>
		/// Starts the steps one after another.
		/// </summary>
		public Storyboard Play(EventHandler completed)
		{
			return BeginOnTargetSequential(completed);
		}

		/// <summary>
		/// Starts the steps one after another and calls the handler when the last has ended.
		/// </summary>
		public new Storyboard Completed(EventHandler handler)
		{
			return Play(handler);
		}

		/// <summary>
		/// Starts the steps together.
		/// </summary>
		public Storyboard Begin(EventHandler completed = null)
		{
			return BeginOnTargetParallel(completed);
		}

		private StoryboardAction Fade(int milliseconds, double from, double to, IEasingFunction easing, FillBehavior fillBehavior)
		{
			var animation = new DoubleAnimation(to, Span(milliseconds), fillBehavior) { EasingFunction = easing };
			if (from >= 0)
				animation.From = from;
			return Step(animation, _element, UIElement.OpacityProperty, to);
		}

		private StoryboardAction Step(AnimationTimeline animation, DependencyObject target, DependencyProperty property, object value)
		{
			Add(Animate(animation, target, property, value));
			return this;
		}

		private static AnimationTimeline Animate(AnimationTimeline animation, DependencyObject target, DependencyProperty property, object value)
		{
			Storyboard.SetTarget(animation, target);
			Storyboard.SetTargetProperty(animation, new PropertyPath(property));
			animation.Completed += (sender, e) => target.SetValue(property, value);
			return animation;
		}

		private static Duration Span(int milliseconds)
		{
			return new Duration(TimeSpan.FromMilliseconds(milliseconds));
		}
	}
}
