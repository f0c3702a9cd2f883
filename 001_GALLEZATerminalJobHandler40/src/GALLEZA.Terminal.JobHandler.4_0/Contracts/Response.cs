/*
 * Holds one untyped value, d, wrapping a job result that is not a string.
 */
namespace GALLEZA.JobHandler.Contracts
{
    public class Response
    {
        public object d { get; set; }
    }
}
