/*
 * Uniform result of a hub call: messages (empty strings by default), a success flag, the typed
 * payload and the server's SaveResult code.
 */
using Daldevel.Hub.Interoperability.Common;

namespace Daldevel.Hub.Interoperability.Entries
{
    public class HubRequestResult<T>
    {
        public string Message { get; internal set; } = string.Empty;

        public string DetailedMessage { get; set; } = string.Empty;

        public bool Success { get; internal set; }

        public T Data { get; internal set; }

        public SaveResult Result { get; set; }
    }
}
