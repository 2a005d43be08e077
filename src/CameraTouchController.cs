/*
 * Moves the camera in a straight line to an object plus an offset over moveTime seconds, then
 * calls the given callback once. Update does the moving each frame, and MoveToObj restarts from
 * wherever the camera stands.
 */
using System;
using UnityEngine;

public class CameraTouchController : MonoBehaviour
{
    public static CameraTouchController inst;
    public float viewScale = 1;
    public float moveTime = 0.5f;   // seconds that a move to an object takes

    Vector3 moveFrom;
    Vector3 moveTo;
    float moveTimer;
    Action onArrived;

    void Awake()
    {
        inst = this;
    }

    public void MoveToObj(GameObject obj, Vector3 offset, Action onArrived)
    {
        moveFrom = transform.position;
        moveTo = obj.transform.position + offset;
        moveTimer = 0;
        this.onArrived = onArrived;
    }

    public float GetViewScale()
    {
        return viewScale;
    }

    void Update()
    {
        // A null callback means no move is in progress, so MoveToObj with a null callback moves
        // nothing.
        if (onArrived == null)
        {
            return;
        }
        moveTimer += Time.deltaTime;
        transform.position = moveFrom + (moveTo - moveFrom) * Math.Min(moveTimer / moveTime, 1);
        if (moveTimer >= moveTime)
        {
            Action arrived = onArrived;
            // Cleared before the call, so a callback that starts another move keeps that new
            // callback.
            onArrived = null;
            arrived();
        }
    }
}
