/*
 * One job's outcome, as JSON text or a wrapped object, with its request and channel.
 */
namespace GALLEZA.JobHandler.Contracts
{
    public class ServiceResponse
    {
        public Response Result { get; set; }
        public string Json { get; set; }
        public string job { get; set; }
        public string channel { get; set; }
    }
}
