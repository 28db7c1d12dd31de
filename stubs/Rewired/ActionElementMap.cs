// Stand-in for Rewired's ActionElementMap: one controller element bound to one action.
namespace Rewired
{
    public class ActionElementMap
    {
        public readonly int elementIdentifierId;
        public readonly int actionId;

        public ActionElementMap(int elementIdentifierId, int actionId)
        {
            this.elementIdentifierId = elementIdentifierId;
            this.actionId = actionId;
        }
    }
}
