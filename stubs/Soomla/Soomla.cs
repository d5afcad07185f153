// Stand-in for the Soomla store: the root namespace, which the game imports but takes no types from.
namespace Soomla
{
}
