/*
 * Base for resettable actors: subclasses implement Reset and SetCentre, which fills the centre
 * read through TargetCentre, and ActionRunning is just the complete flag.
 */
using UnityEngine;

public abstract class ResetableActor : MonoBehaviour
{
	protected bool complete = false;
    protected Vector3 centre;
    public OTAnimatingSprite animationController;

    public abstract void Reset();
    public abstract void SetCentre();


    public bool ActionRunning { get { return complete; } set { complete = value; } }
	
	/// <summary>
	/// Gets the target's centre 
	/// </summary>
	/// <value>The target centre.</value>
	public Vector3 TargetCentre { get { return centre; } set { centre = value; } }
}
