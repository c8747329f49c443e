using System.ServiceModel;
namespace Common.SingleInstance
{
    /// <summary>
    /// Service for notifying currently instantiated AsrClient.
    /// </summary>
    [ServiceContract]
    public interface ISingleInstanceService
    {
        /// <summary>
        /// Method used for getting the ID of the service.
        /// </summary>
        /// <returns>ID of the service.</returns>
        [OperationContract]
        string GetID();

        /// <summary>
        /// Method used for passing the command line arguments that were passed to an AsrClient.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        [OperationContract(IsOneWay = true)]
        void SendArguments(string[] args);
    }
}
