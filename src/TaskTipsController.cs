/*
 * Animates mTarget in local space toward the offset point. It runs either as an endless iTween
 * ping-pong or, when mLoopMoveBack is set, as a one-way loop. In the loop, LoopMove starts a 0.8 s
 * move, and its completion calls MoveOver on this object, which snaps the target back to the local
 * origin and calls LoopMove again.
 */
using UnityEngine;

public class TaskTipsController : MonoBehaviour
{

    public GameObject mTarget;
    public float mOffsetX, mOffsetY, mOffsetZ;
    public bool mLoopMoveBack = false;


    // Use this for initialization
    void Start()
    {
        if (mTarget != null)
        {
            if (mLoopMoveBack)
            {
                SetTargetMove(new Vector3(mOffsetX, mOffsetY, mOffsetZ));
            }
            else
            {
                iTween.MoveTo(mTarget, iTween.Hash("position", new Vector3(mOffsetX, mOffsetY, mOffsetZ), "time", 0.5f,
                                                                 "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "islocal", true));
            }
        }
    }

    void Update()
    {

    }

    public void SetTargetMove(Vector3 position)
    {
        if (mTarget != null)
        {
            LoopMove(position);
        }
    }


    public void LoopMove(Vector3 position)
    {
        // Stops any running tween on the target so a repeated call does not run two moves at once.
        iTween.Stop(mTarget);
        iTween.MoveTo(mTarget, iTween.Hash("position", position, "time", 0.8f,
                                                    "EaseType", iTween.EaseType.linear, "islocal", true, "oncomplete", "MoveOver", "oncompleteparams", position, "oncompletetarget", gameObject));
    }

    private void MoveOver(Vector3 position)
    {
        mTarget.transform.localPosition = Vector3.zero;
        LoopMove(position);
    }



}
