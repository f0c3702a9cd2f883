/*
 * An empty contract and an empty class that implements it.
 */
namespace GALLEZA.Core.Help
{
    public interface IHelpProvider
    {
    }

    public class HelpProvider : IHelpProvider
    {
    }
}
