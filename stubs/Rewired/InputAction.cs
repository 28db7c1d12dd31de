// Stand-in for Rewired's InputAction: an action known only by its id, which is also its name.
namespace Rewired
{
    public class InputAction
    {
        public readonly int id;
        public string name => id.ToString();

        internal InputAction(int id) => this.id = id;
    }
}
