// Stand-in for namespaces of the Rewired input asset that the game's files name in `using` lines but take nothing from: plain; not Rewired's code.
namespace Rewired.ControllerExtensions
{
	internal static class Empty { }
}

namespace Rewired.Data.Mapping
{
	internal static class Empty { }
}
