namespace WebApplicationBedsRateApi.Security
{
    /// <summary>
    /// Error body built from a message, written as { "message": "..." }.
    /// </summary>
    public class Response<T>
    {
        public Response(string message)
        {
            this.message = message;
        }

        public string message { get; set; }
    }
}

namespace WebApplicationBedsRateApi.Models
{
    /// <summary>
    /// The same error body under the name the content controller uses.
    /// </summary>
    public class ResponseVm<T> : WebApplicationBedsRateApi.Security.Response<T>
    {
        public ResponseVm(string message) : base(message) { }
    }
}
