/*
 * Base for all stimuli. It stores the type, the observer, and a detection time in seconds since
 * level load; the time is set at construction and again by Refresh. Subclasses supply Source. By
 * default, sources match by reference, a stimulus is never forgotten, and YAngleDiff is 0.
 */
using UnityEngine;
using Perception.Awareness;

namespace Perception.Stimulus
{
    public abstract class StimulusBase
    {
        public enum Type
        {
            Sight,
            Traffic_Signal,
            Traffic_Vehicle,
            Traffic_Road,
            Traffic_Node,
            BusStop,
            Radar
        }

        public Type type;
        public float detectedTimeStamp;
        public IAwareness awareBy;

	    protected float CurrentTime { get { return Time.timeSinceLevelLoad; } }

	    public abstract object Source { get; }

	    public virtual void Update()
	    {
	    }

	    public virtual float YAngleDiff()
	    {
		    return 0;
	    }

	    public virtual bool ShouldBeForgotten()
	    {
		    return false;
	    }

	    protected StimulusBase()
	    {
		    detectedTimeStamp = CurrentTime;
	    }

	    protected StimulusBase(Type type, IAwareness awareBy) : this()
	    {
		    this.type = type;
		    this.awareBy = awareBy;
	    }

	    public virtual bool IsSameSource(object other)
	    {
		    // Both operands are typed object, so == compares references.
		    return Source == other;
	    }

	    public virtual void Refresh(StimulusBase stimulus)
	    {
		    // Only the timestamp changes here; subclasses copy any other data themselves.
		    detectedTimeStamp = CurrentTime;
	    }
    }
}
