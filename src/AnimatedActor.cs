/*
 * Drives a scene actor's sprite animations. It registers with the scene controller on wake, loops
 * the idle clip once scene loading ends, and plays animation command lists in order as coroutines.
 * ActionRunning stays true while a list plays, and Reset clears it through the shared complete
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AnimatedActor : ResetableActor
{
    public float delay;
    public Transform launchPoint;
    public List<GameObject> colliders = new List<GameObject>();

    public void Awake()
    {
        Static.SceneCtrl.RegisterActor(this);
    }

    /// <summary>
    /// Polls once per frame until loading ends, so Reset runs on a loaded scene.
    /// </summary>
    private IEnumerator Start()
    {
        while (Static.SceneLoader.Loading)
        {
            yield return 1;
        }

        Reset();
    }

    public IEnumerator ActionRoutine(List<AnimationCommand> cmds)
    {
        ActionRunning = true;
        for (int i = 0; i < cmds.Count; i++)
        {
            AnimationCommand ac = cmds[i];

            // Only the final command may loop; a loop flag on any earlier command is ignored so
            // the sequence can move on.
            bool loop = i == cmds.Count - 1 && ac.loop;
            yield return StartCoroutine(PlayAnimation(ac.name, loop));
        }

        ActionRunning = false;
    }

    public override void SetCentre()
    {
        if (colliders.Count >= 1)
        {
            centre = colliders[0].GetComponent<Target>().Centre;
        }
    }

    public override void Reset()
    {
        complete = false;
        colliders.ForEach(c => c.GetComponent<Collider>().enabled = true);
        if (animationController != null)
        {
            animationController.GetComponent<OTAnimatingSprite>().PlayLoop("stateIdle");
            SetAnimSpeed("stateIdle");
        }
    }

    public IEnumerator Embelish()
    {
        yield return new WaitForSeconds(1);
    }

    private void SetAnimSpeed(string animationName)
    {
        OTAnimatingSprite anim = animationController.GetComponent<OTAnimatingSprite>();
        // Speed scales inversely with the clip's frame count: a 10-frame clip gets 1.5, or 3 for
        // the two named actors.
        int frames = anim._animation.GetFrameset(animationName).frameNames.Length;

        if (this.name == "railing" || this.name == "insulation")
        {
            animationController.GetComponent<OTAnimatingSprite>().speed = 30f / frames;
        }
        else
        {
            animationController.GetComponent<OTAnimatingSprite>().speed = 15f / frames;
        }
    }

    protected IEnumerator PlayAnimation(string name, bool loop)
    {
        bool done = false;
        SetAnimSpeed(name);
        // Looping clips never finish, so the routine waits one second and returns while the loop
        // plays on; one-shot clips wait for PlayOnce's completion callback.
        if (loop)
        {
            animationController.GetComponent<OTAnimatingSprite>().PlayLoop(name);
            yield return new WaitForSeconds(1);
        }
        else
        {
            animationController.GetComponent<OTAnimatingSprite>().PlayOnce(name, () => { done = true; });
            while (!done)
            {
                yield return null;
            }
        }
    }
}
