// Replaces BestHTTP (v2)'s HTTPMethods and HTTPRequestStates enums.
namespace BestHTTP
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

        /// <summary>Sent and running; also the state seen by fragment callbacks of a streamed download.</summary>
        Processing,

        /// <summary>A response arrived (any status code); Response is set.</summary>
        Finished,

        /// <summary>Network failure; Exception is set, Response is null.</summary>
        Error,

        /// <summary>Abort() was called; Response is null.</summary>
        Aborted,

        /// <summary>The TCP connect did not succeed within ConnectTimeout; Exception is set.</summary>
        ConnectionTimedOut,

        /// <summary>No response (or no more body data) within Timeout; Exception is set.</summary>
        TimedOut
    }
}
