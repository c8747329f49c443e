/*
 * Abstract base for application task view-models that raise property-change notifications and
 * expose an activation command. It can also send a crash measurement through a tracker supplied by
 * the subclass. Subclasses supply the version info, buy-page link, tracker and command.
 */
using System.ComponentModel;
using System.Diagnostics;
using Common.Core.Logging;
using Common.UI.Commands;
using GoogleAnalytics.MeasurementProtocol;
using GoogleAnalytics.MeasurementProtocol.Measurements;

namespace App
{
    public abstract class ApplicationTaskBase: INotifyPropertyChanged
    {
        protected abstract FileVersionInfo Info { get; }

        protected abstract string BuyPageLink { get; }
        
        protected abstract Tracker GoogleTracker { get; }

        public bool TrackAppCrach(IMeasurement weirdEvent)
        {
            bool value = false;
            // Returns false without sending anything when either the tracker or the event is null;
            // otherwise the result is whatever Track() reports.
            if (GoogleTracker != null)
            {
                if (weirdEvent != null)
                {
                    bool retValue = GoogleTracker.AddMeasurement(weirdEvent);
                    value = GoogleTracker.Track();

                    if (!value)
                        Logger.Log("Application crashes track is not sent");
                }
            }
            return value;
        }

        public abstract RelayCommand ActivateCommand
        { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // Copying the handler first means a subscriber removed between the null check and the
            // call cannot cause a null reference.
            PropertyChangedEventHandler localHandler = PropertyChanged;
            if (localHandler != null)
                localHandler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
