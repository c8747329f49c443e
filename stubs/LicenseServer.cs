// Stand-in for the licence server, which cannot be had here. It refuses every key: each request
// gets the answer that the server did not accept it.
using App;

namespace Common.Licensing
{
    public static class LicenseServer
    {
        public static RegistrationServiceResult Register(string serialNumber)
        {
            return new RegistrationServiceResult
            {
                IsCodeCorrect = true,
                IsOnline = true,
                IsConnected = true,
                HasServerResponse = true,
                IsResponseFormatValid = true,
                IsServerSucceeded = false
            };
        }
    }
}
