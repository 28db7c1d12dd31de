// Stands in for the namespace of Rewired's demo scripts, which the training manager's summary panel names in a
// using; nothing in it is used.
namespace Rewired.Demos
{
}
