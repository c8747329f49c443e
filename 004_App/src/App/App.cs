using System;
using System.ServiceModel;

namespace App {
    /// <summary>
    /// Client host
    /// </summary>
    public sealed class ClientEndpoint {
        /// <summary>
        /// Constructor
        /// </summary>
        public ClientEndpoint() { }

        /// <summary>
        /// Associated WCF URI
        /// </summary>
        public ServiceUriBase AssociatedWCFUri { get; set; }

        /// <summary>
        /// Endpoint address
        /// </summary>
        public EndpointAddress Address { get { return new EndpointAddress(AssociatedWCFUri.EndpointAddressUri); } }

        /// <summary>
        /// Client binding
        /// </summary>
        public System.ServiceModel.Channels.Binding ClientBinding { get; set; }
    }

    /// <summary>
    /// Service host
    /// </summary>
    public sealed class ServiceHostManager {
        #region Retry method
        /// <summary>
        /// Counts calls of TryOpenHost in the current retry run. Success or reaching the limit sets
        /// it back to 0.
        /// </summary>
        byte retryCounter = 0; 
        /// <summary>
        /// Retry method
        /// </summary>
        /// <returns>True if open</returns>
        public bool TryOpenHost() {
            retryCounter++;

            // The count rises before this test, so a run makes at most 9 open attempts and the
            // 10th call returns false.
            if(retryCounter >= 10) {
                retryCounter = 0;
                return false;
            }

            try {
                lock(syncRoot) {
                    // An already open host is returned as is. A host in any other state, including
                    // closed or faulted, is replaced.
                    if(serviceHost != null) {
                        if(serviceHost.State == CommunicationState.Opened) return true;
                    }
                    if(ServiceSingletonInstance != null) {
                        // The instance is hosted only when its runtime type equals ServiceType
                        // exactly. A subclass instance falls back to hosting by type.
                        if(ServiceSingletonInstance.GetType() == ServiceType) serviceHost = new ServiceHost(ServiceSingletonInstance, new Uri(AssociatedWCFUri.ServiceUri));
                        else serviceHost = new ServiceHost(ServiceType, new Uri(AssociatedWCFUri.ServiceUri));
                    }
                    else serviceHost = new ServiceHost(ServiceType, new Uri(AssociatedWCFUri.ServiceUri));
                    // ServiceUri ends with a separator, so the relative EndpointName resolves to
                    // AssociatedWCFUri.EndpointAddressUri, the address clients use.
                    serviceHost.AddServiceEndpoint(ContractType, HostBinding, AssociatedWCFUri.EndpointName);
                    // Subscribed before Open so a fault during opening is reported too.
                    serviceHost.Faulted += OnFaulted;
                    serviceHost.Open();
                    retryCounter = 0;
                    return true;
                }
            }
            catch {
                // Close the failed host and try again:
                if(serviceHost != null)
                    try { serviceHost.Close(); }
                    catch { }
                // Retries at once with no delay. The counter bounds the recursion depth.
                return TryOpenHost();
            }
        } //TryOpenHost
        #endregion

        #region Close method
        /// <summary>
        /// Closes service host
        /// </summary>
        public void CloseHost() {
            // The closed host stays referenced, and the next TryOpenHost replaces it since it is
            // not Opened. Fault subscribers are dropped and must subscribe again.
            if(serviceHost != null)
                try { serviceHost.Close(); }
                catch { }
            /* Erase handlers */
            HostFaulted = null;
        } //CloseHost
        #endregion

        #region Events
        /// <summary>
        /// Faulted event
        /// </summary>
        public event Action<ServiceHostManager> HostFaulted;


        /// <summary>
        /// Adapts the WCF Faulted signature to the HostFaulted event.
        /// </summary>
        void OnFaulted(object sender,EventArgs e) {
            OnHostFaulted();
        }//OnFaulted

        void OnHostFaulted() {
            if(HostFaulted != null) HostFaulted(this);
        }//OnHostFaulted
        #endregion

        #region Private fields
        ServiceHost serviceHost;

        object syncRoot = new object();
        #endregion

        #region Service properties
        #region Service binding
        /// <summary>
        /// Service binding
        /// </summary>
        public System.ServiceModel.Channels.Binding HostBinding { get; set; }
        #endregion

        #region Service instance type
        /// <summary>
        /// Service instance type
        /// </summary>
        public Type ServiceType { get; set; }
        #endregion

        #region Service instance
        /// <summary>
        /// Service instance
        /// </summary>
        public object ServiceSingletonInstance { get; set; }
        #endregion

        #region Service reference
        /// <summary>
        /// Service reference for URI
        /// </summary>
        public ServiceUriBase AssociatedWCFUri { get; set; }
        #endregion

        #region Service access contract
        /// <summary>
        /// Service contract
        /// </summary>
        public Type ContractType { get; set; }
        #endregion

        #region Host state
        /// <summary>
        /// Number of failed open attempts
        /// </summary>
        public byte FailureCount { get { return retryCounter; } }

        /// <summary>
        /// Lock object
        /// </summary>
        public object SyncRoot { get { return syncRoot; } set { syncRoot = value; } }

        /// <summary>
        /// Underlying service host
        /// </summary>
        public ServiceHost Host { get { return serviceHost; } set { serviceHost = value; } }
        #endregion
        #endregion
    }//ServiceHostManager
}
