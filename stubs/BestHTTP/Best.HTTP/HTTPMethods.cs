// Replaces Best.HTTP (v3)'s HTTPMethods and HTTPRequestStates enums.
namespace Best.HTTP
{
    public enum HTTPMethods
    {
        Get,
        Post
    }

    public enum HTTPRequestStates
    {
        /// <summary>Created, Send() not called yet.</summary>
        Initial,

        /// <summary>Sent and running.</summary>
        Processing,

        /// <summary>A response arrived (any status code); the callback gets it.</summary>
        Finished,

        /// <summary>Network failure; the callback gets a null response.</summary>
        Error,

        /// <summary>Aborted; the callback gets a null response.</summary>
        Aborted,

        /// <summary>The TCP connect did not succeed in time (20 s); null response.</summary>
        ConnectionTimedOut,

        /// <summary>No response (or no more body data) in time (60 s); null response.</summary>
        TimedOut
    }
}
