using System.Collections;
using UnityEngine;

/// <summary>
/// Player launcher: dragging scales the arm for power and rotates for aim; releasing fires the puck
/// after a delay.
/// </summary>
public class Control : ResetableActor
{
    /// <summary>
    /// HUD item - targeter arm
    /// </summary>
	public Transform targeterArm;

    /// <summary>
    /// HUD item targeter arm start position 
    /// </summary>
	private Vector3 targeterStartPosition;
    
	/// <summary>
	/// HUD item targeter arm scale
	/// </summary>
	/// <returns>The start scale.</returns>
	private Vector3 targeterStartScale;
    
	/// <summary>
	/// HUD item targeter arm rotation 
	/// </summary>
	private Quaternion targeterBaseStartRotation;

	/// <summary>
	/// Power scale factor
	/// </summary>
	/// <returns>The per unit.</returns>
	public float powerPerUnit;

	/// <summary>
	/// Power vector scale factor (upper bound)
	/// </summary>
	/// <returns>The power.</returns>
	public float maxPower;

	/// <summary>
	/// Reference to the puck being propelled which is currently held in Player controlled
	/// area of screen 
	/// </summary>
	/// <returns>The puck.</returns>
	public Puck puck;

	/// <summary>
	/// Launch point 
	/// </summary>
	/// <returns>The point.</returns>
	public Transform launchPoint;

	/// <summary>
	/// The control rectangle representing area within or out of which launch control
	/// can occur 
	/// </summary>
	private Rect noactionrect;

	private float power;
	
	private float check;
	private bool hitActionFrame;
	
	/// <summary>
	/// Has the shot been used
	/// </summary>
	public bool shotused;

	/// <summary>
	/// The angle constraint - the angle controlling the launcher may not freely rotate this many degrees
	/// to either side  
	/// </summary>
	public float angleConstraint;

	/// <summary>
	/// Start flag
	/// </summary>
	private bool started;
	
	// Last mouse position 
	private Vector3 lastpos = Vector3.zero;
	
	// slow down rotation speed of heading arrow
	private float speed = 10f;
	
	/// <summary>
	/// Shot Delay 
	/// </summary>
	private const float delay = 0.4f;
    


	/// <summary>
	/// Registers the launcher with the scene and holds the puck
	/// </summary>
	public void Awake()
	{
        // Registers for resets and holds the puck until the shot, hiding the launcher until the
        // first press.
        Static.SceneCtrl.RegisterActor(this);
        puck.SetHeld(gameObject);

        SetVisible(false);

	}

	/// <summary>
	/// Shows or hides all renderers of this launcher and its children.
	/// </summary>
	/// <param name="viz">Whether the renderers are enabled.</param>
	public void SetVisible(bool viz)
	{
		Renderer[] allComponents = GetComponentsInChildren<Renderer>();

		// iterate and disable all child renderers - hide the control buttons, launcher etc
		System.Collections.Generic.List<Renderer> components = new System.Collections.Generic.List<Renderer>(allComponents);
		components.ForEach(r => r.enabled = viz);
	}

    public override void SetCentre()
    {
        centre = launchPoint.position;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    public void Start()
    {
        targeterStartScale = targeterArm.localScale;
        targeterStartPosition = puck.transform.position;
        targeterBaseStartRotation = this.transform.rotation;

        // don't permit user actions yet
        ActionRunning = false;
    }

    /// <summary>
    /// Shoot this instance - apply impulse to the puck 
    /// </summary>
    public void Shoot()
    {
        Static.SoundBank.Play("shot");

        // determine power based on vector and distance from centre of launcher
        float power = this.power * 20;
        Vector3 forward = launchPoint.forward.normalized;

        float rad = Mathf.Atan2(forward.y, forward.x);

        // Cotangent of the heading turns the fixed y power into an x component, e.g. 45 degrees
        // gives x equal to y.
        float slope = 1 / Mathf.Tan(rad);

        // minimum power
        if (power < 1)
            power = 2f;

        puck.Shoot(new Vector3(power * slope, power));

        puck.SetHeld(null);
    }

    public IEnumerator DelayedShot(float delay)
    {
        
        
        yield return new WaitForSeconds(delay);

        // shotused, set on release, stops further input until Reset.
        shotused = true;
        Shoot();
        
    }

    /// <summary>
    /// Update this instance.  Player launcher control logic 
    /// </summary>
    public void Update()
    {
        if ( !started && animationController != null)
        {
            started = true;
            SetAnimSpeed("stateRest");
            animationController.PlayLoop("stateRest");
        }

        // Clamp rotation to defined angle 
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Extensions.ClampAngleNearTo(transform.localEulerAngles.z, 0, angleConstraint));
        
        if (shotused)
        {
            return;
        }
        
        Vector3 newpos = Input.mousePosition;
        
        // Flips the mouse y so it grows downward like screen coordinates.
        newpos.y = Screen.height - newpos.y;

        // flag set when intro lockerroom screen has been clicked
        
        if (Static.SceneCtrl.clickedback)
            return;
        
        // player 2 card cannot shoot until popup acknowledged 
        if (!Static.SceneCtrl.PlayerReady)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            lastpos = newpos;
            SetVisible(true);
        }
        
        if (Input.GetMouseButton(0) && !ActionRunning)
        {
            Vector2 difference = newpos - lastpos;

            // clamp
            check = targeterArm.localScale.y + difference.y;
            
			// Arm length is held between 129 and 258; a drag that would cross a limit is ignored
			// for that frame.
			if (check <= 258 && check >= 129)
				targeterArm.localScale += new Vector3(0, difference.y, 0);

            transform.Rotate(0f, 0f, speed * Time.deltaTime * difference.x);
        }

        if (Input.GetMouseButtonUp(0) && !ActionRunning)
        {
            // Marks an action as running so dragging and release are ignored until the action clip
            // ends, and the shot as used, since the clip can end before the delayed shot fires.
            complete = true;
            shotused = true;
            DoAction();
        }
        lastpos = newpos;
        
        // Maps arm length to power linearly: 129 gives 0, 258 gives 1.
        power = Mathf.Max(System.Math.Abs(1f - 0.007751938f * (129f - (targeterArm.localScale.y - 129f))), 0f);
    }

    /// <summary>
    /// Reset this instance.  Used at the start of a game
    /// </summary>
    public override void Reset()
    {
        targeterArm.localScale = targeterStartScale;
        transform.rotation = targeterBaseStartRotation;
        
        SetAnimSpeed("stateIdle");
        animationController.PlayLoop("stateIdle");
        
        // Puck returns to the launch point and is held before its own state is reset.
        puck.transform.position = launchPoint.position;
        
        puck.SetHeld(gameObject);
        puck.Reset();

        

        hitActionFrame = false;
        SetVisible(false);
        shotused = false;
    }

    private void SetAnimSpeed(string name)
    {
        OTAnimatingSprite anim = animationController.GetComponent<OTAnimatingSprite>();
        int frames = anim._animation.GetFrameset(name).frameNames.Length;
        animationController.GetComponent<OTAnimatingSprite>().speed = 15f / frames;
    }

    private void DoAction()
    {
        // The shot fires 0.4 s into the action clip so the puck leaves mid-swing.
        StartCoroutine(DelayedShot(delay));

        SetAnimSpeed("stateAction");
        animationController.PlayOnce("stateAction", () =>
            {
                // back to base 
                SetAnimSpeed("stateRest");
                animationController.PlayLoop("stateRest");
                ActionRunning = false;
            }
        );

        Static.ScoreBoard.ConsumeShot();
    }
}
