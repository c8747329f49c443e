/*
 * Collects WPF timelines into a list and turns them into a Storyboard, either playing them all at
 * once or one after another. Builders can be merged with Combine, which keeps each timeline's
 * begin time, or with Sequence, which moves each later builder's begin times back by the length of
 * what comes before it. The conversion methods take their timing settings as arguments. Only the
 * BeginOnTarget methods read the builder's own settings properties, build the storyboard from them
 * and start it on Target.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Collections.Generic;

namespace App
{
	public class StoryboardBuilder : TimelineCollection<Timeline>
	{
		/// <summary>
		/// These defaults are read only by the BeginOnTarget methods. The parameterless
		/// ToParallelStoryboard and ToSequentialStoryboard overloads use their own fixed values and
		/// ignore these fields.
		/// </summary>
		FillBehavior _fillBehavior = FillBehavior.HoldEnd;
		SlipBehavior _slipBehavior = SlipBehavior.Grow;
		double _accelerationRatio = 0;
		bool _autoReverse = false;
		double _decelerationRatio = 0;

		Duration _duration = Duration.Automatic;
		TimeSpan? _beginTime = TimeSpan.Zero;

		/// <summary>
		/// A count of 1 plays the storyboard once, with no repeat.
		/// </summary>
		RepeatBehavior _repeatBehavior = new RepeatBehavior(1);

		int? _desiredFrameRate = null;
		double _speedRatio = 1;

		public StoryboardBuilder() { }

		public Duration Duration { get { return _duration; } set { _duration = value; } }
		public TimeSpan? BeginTime { get { return _beginTime; } set { _beginTime = value; } }
		public FillBehavior FillBehavior { get { return _fillBehavior; } set { _fillBehavior = value; } }
		public RepeatBehavior RepeatBehavior { get { return _repeatBehavior; } set { _repeatBehavior = value; } }
		public SlipBehavior SlipBehavior { get { return _slipBehavior; } set { _slipBehavior = value; } }
		public double AccelerationRatio { get { return _accelerationRatio; } set { _accelerationRatio = value; } }
		public bool AutoReverse { get { return _autoReverse; } set { _autoReverse = value; } }
		public double DecelerationRatio { get { return _decelerationRatio; } set { _decelerationRatio = value; } }
		public int? DesiredFrameRate { get { return _desiredFrameRate; } set { _desiredFrameRate = value; } }
		public double SpeedRatio { get { return _speedRatio; } set { _speedRatio = value; } }

		/// <summary>
		/// Used as the storyboard's Completed handler by the BeginOnTarget methods, but only when
		/// they are not given a handler of their own.
		/// </summary>
		public event EventHandler Completed;

        /// <summary>
        /// Only a FrameworkElement or FrameworkContentElement target is started by the
        /// BeginOnTarget methods. Any other object, or null, leaves the storyboard built but not
        /// started.
        /// </summary>
        public DependencyObject Target { get; set; }
        public bool IsControllable { get; set; }
        public HandoffBehavior HandoffBehavior { get; set; }

        /// <summary>
        /// Passed only on the FrameworkElement path of the BeginOnTarget methods. The
        /// FrameworkContentElement overload of Begin takes no template.
        /// </summary>
        public FrameworkTemplate Template { get; set; }

		/// <summary>
		/// Returns this builder so that calls can be chained. The target property is set as the
		/// attached Storyboard.TargetProperty on the timeline itself, and the handler is attached
		/// to that timeline's own Completed event.
		/// </summary>
		public StoryboardBuilder AddTimeline(Timeline timeline, PropertyPath targetProperty = null, EventHandler completed = null)
		{
			if (targetProperty != null)
				Storyboard.SetTargetProperty(timeline, targetProperty);

			if (completed != null)
				timeline.Completed += completed;

			Add(timeline);

			return this;
		}

		public StoryboardBuilder AddPause(int milliseconds, FillBehavior fillBehavior = FillBehavior.HoldEnd)
		{
			return AddPause(new Duration(TimeSpan.FromMilliseconds(milliseconds)), fillBehavior);
		}

		/// <summary>
		/// A ParallelTimeline with no children that only takes up time. In a sequential storyboard
		/// it delays the next timeline by its duration. In a parallel storyboard with Automatic
		/// duration it can make the storyboard last longer.
		/// </summary>
		public StoryboardBuilder AddPause(Duration duration, FillBehavior fillBehavior = FillBehavior.HoldEnd)
		{
            var parallel = new ParallelTimeline();
            parallel.Duration = duration;
            parallel.FillBehavior = fillBehavior;

            Add(parallel);

            return this;
		}

		public StoryboardBuilder Combine(StoryboardBuilder animation)
		{
			return Combine(this, animation);
		}
		/// <summary>
		/// Concatenates the two timeline lists without changing any begin times, so both play
		/// together when converted in parallel. The new builder keeps its default settings. Target,
		/// Template and the settings of the inputs are not copied.
		/// </summary>
		public static StoryboardBuilder Combine(StoryboardBuilder first, StoryboardBuilder second)
		{
			StoryboardBuilder combined = new StoryboardBuilder();

			combined.AddRange(first);
			combined.AddRange(second);

			return combined;
		}
		public static StoryboardBuilder Combine(params StoryboardBuilder[] animations)
		{
			StoryboardBuilder combined = new StoryboardBuilder();

			for (int pass = 0; pass < animations.Length; pass++)
			{
				combined.AddRange(animations[pass]);
			}
			
			return combined;
		}

		public StoryboardBuilder Sequence(StoryboardBuilder animation)
		{
			return Sequence(this, animation);
		}
		/// <summary>
		/// Shifts each timeline in second that has a BeginTime by the total duration of first, as
		/// reported by TimelineHelper. For example, if first lasts 2s, a timeline in second with
		/// BeginTime 0.5s moves to 2.5s. The timelines of second are changed in place. A null
		/// BeginTime is left as it is.
		/// </summary>
		public static StoryboardBuilder Sequence(StoryboardBuilder first, StoryboardBuilder second)
		{
			StoryboardBuilder combined = new StoryboardBuilder();
			combined.AddRange(first);

			TimeSpan duration = TimelineHelper.GetDuration(first);

			for (int pass = 0; pass < second.Count; pass++)
			{
				var beginTime = second[pass].BeginTime;

				if(beginTime.HasValue)
					second[pass].BeginTime = beginTime.Value.Add(duration);
			}

			combined.AddRange(second);

			return combined;
		}
		/// <summary>
		/// Runs a total forward through the builders. Before each builder is added, its begin times
		/// are shifted by the duration of everything combined so far. Example: A lasts 2s and B
		/// lasts 1s. A is shifted by 0, B by 2s and C by 3s. The input timelines are changed in
		/// place.
		/// </summary>
		public static StoryboardBuilder Sequence(params StoryboardBuilder[] animations)
		{
			StoryboardBuilder combined = new StoryboardBuilder();

			TimeSpan duration = TimeSpan.Zero;

			for (int pass = 0; pass < animations.Length; pass++)
			{
				for (int index = 0; index < animations[pass].Count; index++)
				{
					var beginTime = animations[pass][index].BeginTime;

					if (beginTime.HasValue)
						animations[pass][index].BeginTime = beginTime.Value.Add(duration);
				}

				combined.AddRange(animations[pass]);
				// Measured on the whole combined list, not the last builder alone. A shifted
				// builder's end time therefore already counts its offset.
				duration = TimelineHelper.GetDuration(combined);
			}

			return combined;
		}

		/// <summary>
		/// Converts to Storyboard
		/// </summary>
		public Storyboard ToParallelStoryboard(EventHandler completed = null)
		{
			return ToParallelStoryboard(Duration.Automatic, completed);
		}
		public Storyboard ToParallelStoryboard(Duration duration, EventHandler completed = null)
		{
			return ToParallelStoryboard(duration, FillBehavior.HoldEnd, completed);
		}
		public Storyboard ToParallelStoryboard(Duration duration, FillBehavior fillBehavior, EventHandler completed = null)
		{
			return ToParallelStoryboard(duration, fillBehavior, new RepeatBehavior(1), completed);
		}
		public Storyboard ToParallelStoryboard(Duration duration, RepeatBehavior repeatBehavior, EventHandler completed = null)
		{
			return ToParallelStoryboard(duration, FillBehavior.HoldEnd, repeatBehavior, completed);
		}
		public Storyboard ToParallelStoryboard(Duration duration, FillBehavior fillBehavior, RepeatBehavior repeatBehavior, EventHandler completed = null)
		{
			return ToParallelStoryboard(duration, TimeSpan.Zero, fillBehavior, repeatBehavior, SlipBehavior.Grow, 0, false, 0, null, 1, completed);
		}
		public Storyboard ToParallelStoryboard(Storyboard template, EventHandler completed = null)
		{
			return ToParallelStoryboard(template.Duration, template.BeginTime, template.FillBehavior, template.RepeatBehavior, template.SlipBehavior, template.AccelerationRatio, template.AutoReverse, template.DecelerationRatio, Timeline.GetDesiredFrameRate(template), template.SpeedRatio, completed);
		}
		/// <summary>
		/// Copies the given timing values onto a new Storyboard and adds this builder's timelines
		/// as its children in list order. The timelines' own begin times are kept, so they start
		/// together unless they were shifted before.
		/// </summary>
		public Storyboard ToParallelStoryboard(Duration duration, TimeSpan? beginTime, FillBehavior fillBehavior, RepeatBehavior repeatBehavior, SlipBehavior slipBehavior = SlipBehavior.Grow, double accelerationRatio = 0, bool autoReverse = false, double decelerationRatio = 0, int? desiredFrameRate = null, double speedRatio = 1, EventHandler completed = null)
		{
			Storyboard storyboard = new Storyboard();

			storyboard.Duration = duration;
			storyboard.BeginTime = beginTime;

			storyboard.FillBehavior = fillBehavior;
			storyboard.RepeatBehavior = repeatBehavior;
			storyboard.SlipBehavior = slipBehavior;

			storyboard.AccelerationRatio = accelerationRatio;
			storyboard.AutoReverse = autoReverse;
			storyboard.DecelerationRatio = decelerationRatio;

			Timeline.SetDesiredFrameRate(storyboard, desiredFrameRate);
			storyboard.SpeedRatio = speedRatio;

			// The timelines are added as they are, not as copies. Any change made to them later is
			// seen through this storyboard too.
			for (int pass = 0; pass < Count; pass++)
				storyboard.Children.Add(this[pass]);

			if (completed != null)
				storyboard.Completed += completed;

			return storyboard;
		}

		/// <summary>
		/// Converts to Storyboard, playing the Timelines one after another
		/// </summary>
		public Storyboard ToSequentialStoryboard(EventHandler completed = null)
		{
			return ToSequentialStoryboard(Duration.Automatic, completed);
		}
		public Storyboard ToSequentialStoryboard(Duration duration, EventHandler completed = null)
		{
			return ToSequentialStoryboard(duration, FillBehavior.HoldEnd, completed);
		}
		public Storyboard ToSequentialStoryboard(Duration duration, FillBehavior fillBehavior, EventHandler completed = null)
		{
			return ToSequentialStoryboard(duration, fillBehavior, new RepeatBehavior(1), completed);
		}
		public Storyboard ToSequentialStoryboard(Duration duration, RepeatBehavior repeatBehavior, EventHandler completed = null)
		{
			return ToSequentialStoryboard(duration, FillBehavior.HoldEnd, repeatBehavior, completed);
		}
		public Storyboard ToSequentialStoryboard(Duration duration, FillBehavior fillBehavior, RepeatBehavior repeatBehavior, EventHandler completed = null)
		{
			return ToSequentialStoryboard(duration, TimeSpan.Zero, fillBehavior, repeatBehavior, SlipBehavior.Grow, 0, false, 0, null, 1, completed);
		}
		public Storyboard ToSequentialStoryboard(Storyboard template, EventHandler completed = null)
		{
			return ToSequentialStoryboard(template.Duration, template.BeginTime, template.FillBehavior, template.RepeatBehavior, template.SlipBehavior, template.AccelerationRatio, template.AutoReverse, template.DecelerationRatio, Timeline.GetDesiredFrameRate(template), template.SpeedRatio, completed);
		}
		/// <summary>
		/// Sets the same storyboard values as the parallel form, but gives each child a begin time
		/// equal to the sum of the durations before it.
		/// </summary>
		public Storyboard ToSequentialStoryboard(Duration duration, TimeSpan? beginTime, FillBehavior fillBehavior, RepeatBehavior repeatBehavior, SlipBehavior slipBehavior = SlipBehavior.Grow, double accelerationRatio = 0, bool autoReverse = false, double decelerationRatio = 0, int? desiredFrameRate = null, double speedRatio = 1, EventHandler completed = null)
		{
			Storyboard storyboard = new Storyboard();

			storyboard.Duration = duration;
			storyboard.BeginTime = beginTime;

			storyboard.FillBehavior = fillBehavior;
			storyboard.RepeatBehavior = repeatBehavior;
			storyboard.SlipBehavior = slipBehavior;

			storyboard.AccelerationRatio = accelerationRatio;
			storyboard.AutoReverse = autoReverse;
			storyboard.DecelerationRatio = decelerationRatio;

			Timeline.SetDesiredFrameRate(storyboard, desiredFrameRate);
			storyboard.SpeedRatio = speedRatio;

			TimeSpan calculatedTime = TimeSpan.Zero;

			// Example: durations of 500ms, 300ms and 200ms give begin times of 0, 500ms and 800ms.
			// Any BeginTime set earlier, including by Sequence, is overwritten on the builder's
			// own timelines.
			for (int pass = 0; pass < Count; pass++)
			{
				this[pass].BeginTime = calculatedTime;
				storyboard.Children.Add(this[pass]);

				calculatedTime = calculatedTime.Add(TimelineHelper.GetDuration(this[pass]));
			}

			if (completed != null)
				storyboard.Completed += completed;

			return storyboard;
		}


		/// <summary>
		/// Short form of the parameterless ToParallelStoryboard, so its fixed defaults apply rather
		/// than the builder's properties. A null builder gives a null storyboard instead of an
		/// exception.
		/// </summary>
		public static Storyboard operator ~(StoryboardBuilder timeline)
		{
			if(timeline != null)
				return timeline.ToParallelStoryboard();

			return null;
		}
		/// <summary>
		/// Takes only the storyboard's children. Its duration, repeat and other settings are not
		/// carried over. A null storyboard throws here, because Children is read on it.
		/// </summary>
		public static implicit operator StoryboardBuilder(Storyboard storyboard)
		{
			StoryboardBuilder animation = new StoryboardBuilder();
			animation.AddRange(storyboard.Children);

			return animation;
		}

		
        /// <summary>
        /// Takes a snapshot of the builder's settings into locals and then passes them to the full
        /// ToParallelStoryboard overload. A handler given as an argument wins over the Completed
        /// event. The storyboard is returned even when it has not been started, so callers can
        /// still control it.
        /// </summary>
        public Storyboard BeginOnTargetParallel(EventHandler completed = null)
        {
            var Duration = this.Duration;
            var BeginTime = this.BeginTime;
            var FillBehavior = this.FillBehavior;
            var RepeatBehavior = this.RepeatBehavior;
            var SlipBehavior = this.SlipBehavior;
            var AccelerationRatio = this.AccelerationRatio;
            var AutoReverse = this.AutoReverse;
            var DecelerationRatio = this.DecelerationRatio;
            var DesiredFrameRate = this.DesiredFrameRate;
            var SpeedRatio = this.SpeedRatio;

            var storyboard = ToParallelStoryboard(Duration, BeginTime, FillBehavior, RepeatBehavior, SlipBehavior, AccelerationRatio, AutoReverse, DecelerationRatio, DesiredFrameRate, SpeedRatio, completed ?? Completed);

            var element = Target as FrameworkElement;
            var content = Target as FrameworkContentElement;

            if (element != null)
            {
                // The element is the default target for children without their own
                // Storyboard.Target. IsControllable must be true for later Pause, Resume or Stop
                // calls on this storyboard to affect it.
                storyboard.Begin(element, Template, HandoffBehavior, IsControllable);
            }
            else if (content != null)
            {
                storyboard.Begin(content, HandoffBehavior, IsControllable);
            }
            return storyboard;
        }
        /// <summary>
        /// Same as BeginOnTargetParallel, except that the children are laid out one after another.
        /// Because of this, their BeginTime values on this builder are overwritten each time it is
        /// called.
        /// </summary>
        public Storyboard BeginOnTargetSequential(EventHandler completed = null)
        {
            var Duration = this.Duration;
            var BeginTime = this.BeginTime;
            var FillBehavior = this.FillBehavior;
            var RepeatBehavior = this.RepeatBehavior;
            var SlipBehavior = this.SlipBehavior;
            var AccelerationRatio = this.AccelerationRatio;
            var AutoReverse = this.AutoReverse;
            var DecelerationRatio = this.DecelerationRatio;
            var DesiredFrameRate = this.DesiredFrameRate;
            var SpeedRatio = this.SpeedRatio;

            var storyboard = ToSequentialStoryboard(Duration, BeginTime, FillBehavior, RepeatBehavior, SlipBehavior, AccelerationRatio, AutoReverse, DecelerationRatio, DesiredFrameRate, SpeedRatio, completed ?? Completed);

            var element = Target as FrameworkElement;
            var content = Target as FrameworkContentElement;

            if (element != null)
            {
                storyboard.Begin(element, Template, HandoffBehavior, IsControllable);
            }
            else if (content != null)
            {
                storyboard.Begin(content, HandoffBehavior, IsControllable);
            }
            return storyboard;
        }
	}
}
