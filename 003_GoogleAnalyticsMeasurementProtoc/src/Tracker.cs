/*
 * Collects measurements in a locked queue and sends them as one GET request. Track calls BuildUri,
 * which writes the general fields first and then drains the whole queue into the same URL. On any
 * failure the queue is cleared, so those measurements are dropped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Common.Core.Helpers;
using Common.Core.Logging;
using GoogleAnalytics.MeasurementProtocol.Measurements;

namespace GoogleAnalytics.MeasurementProtocol
{
    public class Tracker
    {
        private readonly Queue<IMeasurement> _measurements;
        private readonly IMeasurement _generalMeasurements;

        public Tracker(GeneralMeasurements baseData)
        {
            _generalMeasurements = baseData;
            _measurements = new Queue<IMeasurement>();
        }

        /// <summary>
        /// Any exception is swallowed so that callers such as Track's error path can't fail a
        /// second time.
        /// </summary>
        public void Clean()
        {
            Logger.Log("Clean called");
            try
            {
                lock (_measurements)
                    _measurements.Clear();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returning true only means no exception was raised while building the URL and starting
        /// the request.
        /// </summary>
        public bool Track()
        {
            Logger.Log("Track called");
            try
            {
                var building = BuildUri();
                new InternetHelper().SendGETRequestAsync(building.ToString(), true);
                Logger.Log(string.Format("Track sent: {0}",building));
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(string.Format("Failed to send track \n {0}",ex.Message));
                // BuildUri may already have drained the queue; Clean discards anything left.
                Clean();
                return false;
            }
        }

        public bool AddMeasurement(IMeasurement value)
        {
            Logger.Log("AddMeasurement called");
            lock (_measurements)
            {
                // Duplicates are checked with Equals, and no measurement class overrides it, so
                // only the same instance counts; null is rejected.
                if (value != null && !_measurements.Contains(value))
                {
                    _measurements.Enqueue(value);
                    return true;
                }
            }
            return false;
        }

        public IMeasurement DequeMeasurement()
        {
            Logger.Log("DequeMeasurement called");
            lock (_measurements)
            {
                // Throws InvalidOperationException when the queue is empty.
                return _measurements.Dequeue();
            }
        }

        private StringBuilder BuildUri()
        {
            Logger.Log("BuildUri called");
            lock (_measurements)
            {
                var builder = new StringBuilder();
                lock (_generalMeasurements)
                {
                    builder.Append(_generalMeasurements);
                }
                // Drains every queued measurement, so each Track sends all pending hits in one
                // URL, each beginning with its own &.
                while (_measurements.Count > 0)
                {
                    var measurement = _measurements.Dequeue();
                    if (measurement != null)
                    {
                        builder.Append(measurement);
                    }
                }
                Logger.Log(string.Format("builded URI : {0}", builder));
                return builder;
            }
        }
    }
}
