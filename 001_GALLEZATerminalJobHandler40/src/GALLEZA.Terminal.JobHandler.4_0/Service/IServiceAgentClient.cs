/*
 * Declares string access to the RT parameter and the symbol types.
 */
namespace GALLEZA.Service.Client
{
    public interface IServiceAgentClient
    {
        string GetRTParameter();
        string GetSymbolTypes();
    }
}
