using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The puck behaviour monoBehavior is applied to the puck game objects which sit
/// within the scene
/// </summary>
public class Puck : MonoBehaviour 
{
	/// <summary>
	/// Disc moved by momentum with friction, hit-tested each physics step by three rays along its
	/// path.
	/// </summary>
	public float power = 7;
	public float friction;
	private Vector3 momentum;
	private GameObject held;
	public bool checking;

	/// <summary>
	/// The targets the puck has entered and completed the impact process on
	/// </summary>
	public List<Collider> targets = new List<Collider>();

	/// <summary>
	/// The colliders the puck is in contact with 
	/// </summary>
	public List<Collider> inContactWith = new List<Collider>();
	
	/// <summary>
	/// The holder for the underlying OT sprite
	/// </summary>
	public OTSprite sprite;
	
	/// <summary>
	/// The point the puck is heading towards
	/// </summary>
	public Vector3 nextPoint;
	public Vector3 startScale;
	public float z;
	private Vector3 lastPosition = Vector3.zero;
	
	/// <summary>
	/// Called when the puck is created
	/// </summary>
	public void Awake()
	{
		sprite = GetComponent<OTSprite>();
		startScale = transform.localScale;
		z = transform.position.z;
	}

	/// <summary>
	/// The speed of the puck is the absolute of the x + y momentum
	/// </summary>
	/// <value>The speed.</value>
	public float Speed { get { return Mathf.Abs(momentum.x) + Mathf.Abs(momentum.y); } }

	/// <summary>
	/// Stops the puck moving
	/// </summary>
	public void Stop()
    {
        momentum = Vector3.zero;
    }

	/// <summary>
	/// Is the puck being held? This probably needs to be more a state than a computed
	/// value
	/// </summary>
	/// <value><c>true</c> if held; otherwise, <c>false</c>.</value>
	public bool Held { get { return held != null; } }

    /// <summary>
    /// Determines whether the puck is within bounds of the visible play area 
    /// </summary>
    /// <value><c>true</c> if in bounds; otherwise, <c>false</c>.</value>
    public bool InBounds { get { return transform.position.x >= 0 && transform.position.y >= 0 && transform.position.y <= 760 && transform.position.x <= 600; } }

	/// <summary>
	/// Sets the held state of the puck (includes reference to the puck parent)
	/// </summary>
	/// <param name="held">Held.</param>
	public void SetHeld(GameObject held)
    {
        if (held == null)
            gameObject.GetComponent<OTSprite>().depth = 5;

        this.held = held;
    }

    /// <summary>
    /// Called when the raycaster enters the specified collider    
    /// </summary>
    /// <param name="other">Other.</param>
    public void OnRayEnter(Collider other)
    {
        
        // Any new contact cancels a pending end-of-shot check.
        StopCoroutine("CheckEnd");
        
        // held - don't bother checking no sound
        if (Held)
            return;

        // we've already touched this thing 
        if (targets.Contains(other))
            return;

        WorldTarget worldTarget = other.gameObject.GetComponent<WorldTarget>();
        Target npcTarget = other.gameObject.GetComponent<Target>();

        // a collider should carry only one kind of target
        if ( worldTarget!= null && npcTarget != null)
        {
            Debug.LogWarning("World colliders should not be both a World and NPC target");    
        }

        if ( npcTarget != null )
        {
            // can't walk on this thing
            if (!npcTarget.solid)
            {
                targets.Add(other);
            }
            SetHeld(held);
 
            HandlePuckImpact(npcTarget);
        }
        else if (worldTarget != null )
        {
            // can't walk on this thing
            if (!worldTarget.solid)
            {
                targets.Add(other);
                
            }
            if ( worldTarget.puckBehavior != null )
            {
                SetHeld(held);
                
                StartCoroutine(ProcessImpact(worldTarget.puckBehavior));
            }
        }


    }

    private void OverTarget(Target npcTarget)
    {
        transform.GetComponent<OTSprite>().depth = -100;
    }

	/// <summary>
	/// Determine whether the power conditin is true for the specified behavior
	/// </summary>
	/// <returns><c>true</c>, if threshold was powered, <c>false</c> otherwise.</returns>
	/// <param name="e">The conditional behavior.</param>
    private bool PowerThreshold(ConditionalBehavior e )
    {
        // these have been set and we are failing the constraint ( if zero they were not set )
        if (Speed < e.condition.power.min && e.condition.power.min > 0)
            return false;
            
        // these have been set and we are failing the constraint ( if zero they were not set )
        if (Speed > e.condition.power.max && e.condition.power.max > 0 )
            return false;
        
        // no angle - so impact is defined by power condition alone
        if (e.condition.angle.min == 0 && e.condition.angle.max == 0)
            return true;

        return true;
    }

	/// <summary>
	/// Determine whether the specified behavior conditions have been met.  Used to evaluate whether
	/// a behavior should be run
	/// </summary>
	/// <returns><c>true</c> if will apply the specified e; otherwise, <c>false</c>.</returns>
	/// <param name="e">The conditional behavior being evaluated.</param>
    private bool WillHappen(ConditionalBehavior e)
    {
        // Converts heading to compass degrees with north at 0, e.g. momentum (1, 0) gives 90.
        float rad = Mathf.Atan2(momentum.y,momentum.x);
        float angle = 180.0f / Mathf.PI * rad;

        float signed = 90 - angle;
        //  0 degrees is North
        //  90 degrees is East
        // 180 degrees is South
        // 270 degrees is West

        bool threshold = PowerThreshold(e);

        // power threshold met and an angle constraint is set - the angle decides
        if ( threshold && (e.condition.angle.min != 0 || e.condition.angle.max != 0 ))
        {
            return signed.IsAngleBetween(e.condition.angle.min, e.condition.angle.max);
        }

        return threshold;
    } 

    private IEnumerator LerpPuckPositionX(float newPosition, float posTime, string easing)
    {
        float startTime = Time.time;
        float start = transform.position.x;
        while (Time.time - startTime < posTime)
        {
            // u runs 0 to 1 over posTime; the final assignment below snaps exactly to the target,
            // since the loop may stop short.
            float u = (Time.time - startTime) / posTime;
            float t = 0.0f;

            switch (easing)
            {
                case "easeIn":
                    // easeIn uses the first half of the smoothstep curve, doubled, so it starts
                    // slowly and ends at full speed with t reaching 1.
                    u *= 0.5f;
                    t = 3.0f * u * u - 2.0f * u * u * u;
                    t *= 2.0f;
                    break;

                case "easeInOut":
                    t = 3.0f * u * u - 2.0f * u * u * u;
                    break;

                case "linear":
                default:
                    t = u;
                    break;
            }

            // position lerp - quadratic in and out
            var p = transform.position;
            p.x = Mathf.Lerp(start, newPosition, t);
            transform.position = p;
            
            yield return null;
        } // while

        // make sure we're at the target location 
        var v = transform.position;
        v.x = newPosition;
        transform.position = v;
    }

    private IEnumerator LerpPuckPositionY(float newPosition, float posTime, string easing)
    {
        float startTime = Time.time;
        float start = transform.position.y;
        while (Time.time - startTime < posTime)
        {
            float u = (Time.time - startTime) / posTime;
            float t = 0.0f;

            switch (easing)
            {
                case "easeIn":
                    u *= 0.5f;
                    t = 3.0f * u * u - 2.0f * u * u * u;
                    t *= 2.0f;
                    break;

                case "easeInOut":
                    t = 3.0f * u * u - 2.0f * u * u * u;
                    break;

                case "linear":
                default:
                    t = u;
                    break;
            }

            // position lerp - quadratic in and out
            var p = transform.position;
            p.y = Mathf.Lerp(start, newPosition, t);
            transform.position = p;

            yield return null;
        } // while

        // make sure we're at the target location 
        var v = transform.position;
        v.y = newPosition;
        transform.position = v;
    }

    private IEnumerator ProcessImpact(PuckImpactBehavior pib)
    {

        if (pib.vanish)
        {
            gameObject.GetComponent<Renderer>().enabled = false;
            gameObject.GetComponent<Collider>().enabled = false;
            momentum = Vector3.zero;
        }
        else
        {
            // momentum factor
            if (pib.delay > 0)
            {
                Vector3 oldDir = momentum;

                // stop for a moment
                momentum = Vector3.zero;

                // Delay is given in milliseconds.
                yield return new WaitForSeconds(pib.delay / 1000);


                // start again ( bit of a pause feel )
                momentum = oldDir;
            }

            // move puck destination lerp
            if (pib.hasLerpTarget)
            {
                // Level y is measured from the top; 600 minus y flips it to world y.
                Vector3 newPosition = new Vector3(pib.xPos, 600 - pib.yPos, 0);

                // no move time - just shift
                if (pib.posTime > 0)
                {
                    if (pib.hasLerpTargetX)
                    {
                        StartCoroutine(LerpPuckPositionX(newPosition.x, pib.posTime, pib.easing));
                    }

                    if (pib.hasLerpTargetY)
                    {
                        StartCoroutine(LerpPuckPositionY(newPosition.y, pib.posTime, pib.easing));
                    }
                }
                else
                {
                    // instant
                    var p = transform.position;
                    if (pib.hasLerpTargetX)
                    {
                        p.x = newPosition.x;
                    }

                    if (pib.hasLerpTargetY)
                    {
                        p.y = newPosition.y;
                    }

                    transform.position = p;
                }

                // lerping is completed regardless and needs to be removed
                SetHeld(null);
            }

            if (pib.hasImpactVector)
            {
                switch (pib.type)
                {
                    case ImpactModifier.percentile:
                        // Percentile scales each axis, e.g. x 50 halves the x momentum.
                        momentum = new Vector3(momentum.x * (pib.x / 100), momentum.y * (pib.y / 100), 0);
                        break;

                    case ImpactModifier.absolute:
                        // Absolute replaces momentum; x is negated relative to the level data.
                        momentum = new Vector3(-pib.x, pib.y, 0);
                        break;
                }

            }
        } //  !vanish
    }

    /// <summary>
    /// Executes the conditional behavior defined within the target data
    /// </summary>
    /// <returns>The conditional behaviour.</returns>
    /// <param name="target">Target.</param>
    /// <param name="e">Condition setup.</param>
    private IEnumerator ExecuteConditionalBehaviour(Target target, ConditionalBehavior e )
    {
        // will this action based on condition occur?
        if (WillHappen(e))
        {
            Static.SoundBank.Play(e.sound);

            Static.ScoreBoard.UpdateScore(e);
            
            // momentum change
            if ( e.puckBehavior != null )
                yield return StartCoroutine(ProcessImpact(e.puckBehavior));
            
            // animation
            if ( e.animationCmds.Count > 0)
                StartCoroutine(target.animatedActor.ActionRoutine(e.animationCmds));
        }
        else
        {
            // hit contact but whatever - just look like it's passing by 
            if (target.under)
                GetComponent<OTSprite>().depth = -500;
        }

        yield break;
    }

    /// <summary>
    /// This is the function which does general target impact processing and 
    /// delegates according to conditions and constraints to processing methods
    /// which occur conditionally dependant of defined setup within the level
    /// JSON.  
    /// </summary>
    /// <param name="target">Target.</param>
    public void HandlePuckImpact(Target target)
    {
        // iterate the conditional behaviours - some or all of these actions 
        // may occur depending on the defined criteria
        foreach ( var cb in target.behaviors)
        {
            // Each behaviour runs as its own coroutine, so several can fire from a single hit.
            StartCoroutine(ExecuteConditionalBehaviour(target, cb));
        }
    }
	
	    /// <summary>
    /// Shoot the puck with a specified momentum 
    /// </summary>
    /// <param name="newMomentum">Momentum.</param>
    public void Shoot(Vector3 newMomentum)
    {
        momentum = newMomentum;
    }

	/// <summary>
	/// The usual suspect Update function used to keep everything moving
	/// </summary>
	public void FixedUpdate()
	{
		// Translation and friction are scaled by frame time; the 30 and 60 factors set per-second
		// rates.
		transform.Translate(momentum * Time.deltaTime * 30);
		momentum -= (momentum * friction) * (60 * Time.deltaTime);
		
		if (!checking)
		{
			// The end check starts once the free puck nearly stops or leaves the area; the
			// checking flag stops duplicate checks.
			if ((!Held && Extensions.AbsSum2d(momentum) < 0.2f) || !InBounds)
			{
				checking = true;
				StartCoroutine(CheckEnd());
			}
		}

        // Update puck scale based on position 
        var lp = transform.localPosition;
        // Scale shrinks toward the top for depth, e.g. y 300 gives 0.5, clamped to 0.2 to 1.
        float scaleFactor = Mathf.Abs(0.0016666667f * (600 - lp.y)); 

        transform.localScale = new Vector3(startScale.x * Mathf.Clamp(scaleFactor, 0.2f, 1), startScale.y * Mathf.Clamp(scaleFactor, 0.2f, 1), 1);
        
        // did we hit anything ( extend line to next known position for target ) 
        Vector3 v = transform.position - lastPosition;
   
        // Side rays offset a third of the scale width catch targets grazed by the puck's edges.
        Vector3 perp = Vector3.Cross(v.normalized, -Vector3.forward);
        
        Ray r = new Ray(lastPosition, v);
        List<RaycastHit> hits = Physics.RaycastAll(r, v.magnitude).ToList<RaycastHit>();
        
        // do another crossing to either extreme of the puck 
        r = new Ray(lastPosition - perp * transform.localScale.x / 3, v);
        hits.AddRange(Physics.RaycastAll(r, v.magnitude).ToList<RaycastHit>());
        
            // do another crossing to either extreme of the puck 
        r = new Ray(lastPosition + perp * transform.localScale.x / 3, v);
        hits.AddRange(Physics.RaycastAll(r, v.magnitude).ToList<RaycastHit>());
        
        // Nearest hits are processed first so contacts fire in path order.
        hits.Sort((x, y) => x.distance.CompareTo(y.distance));

        List<Collider> colliders = hits.Select(x => x.collider).ToList<Collider>();

        foreach (Collider collider in colliders)
        {
            if (!inContactWith.Contains(collider))
            {
                OnRayEnter(collider);
                inContactWith.Add(collider);
            }
        }
        
        // Colliders no longer crossed are dropped so they can trigger again later unless already
        // in targets.
        inContactWith.RemoveAll(x => !colliders.Contains(x));
        
        lastPosition = transform.position;
    }

    public void Reset()
    {
        transform.GetComponent<OTSprite>().depth = 5;
        momentum = Vector3.zero;
        GetComponent<Collider>().enabled = true;
        GetComponent<MeshRenderer>().enabled = true;
        targets.Clear();
        inContactWith.Clear();
       
    }

    public IEnumerator CheckEnd()
    {
        // puck naturally stopped or flown off screen 
        Debug.Log("check end");
        yield return new WaitForSeconds(1f);

        // Conditions are rechecked after a second; if the puck moved on, the scene is not reset.
        if ((!Held && Extensions.AbsSum2d(momentum) < 0.2f) || !InBounds)
            yield return Static.SceneCtrl.StartCoroutine(Static.SceneCtrl.Reset());

        // No more endcheck process until next shot
        checking = false;
       
        yield break;
    }
}
