/*
 * Moves this object toward a fixed offset from a target each frame, with optional SmoothDamp
 * easing. When the target is null, it eases back to where it started.
 */
using UnityEngine;

public class Beside : MonoBehaviour
{
    public Transform target;  // 追随的目标
    public Vector3 relativePos = new Vector3(0, 5, 5);  // 与目标的相对位置
    public bool isReferScale;
    public float smoothTime = 0.3f;  // 动态追随时的平滑时间参数
    private Vector3 velocity = Vector3.zero;  // 平滑时间所需的变量
    /// <summary>
    /// Start replaces this value with the object's position in the scene.
    /// </summary>
    private Vector3 originalPos = new Vector3(0, 13, 3);

    void Start()
    {
        originalPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (target!=null)
        {
            Vector3 position;
            if (isReferScale)
            {
                // The offset is scaled by the target's Y scale, so a target twice as tall is
                // followed from twice as far away.
                position = target.transform.position + relativePos* target.transform.localScale.y;
            }
            else
            {
                position = target.transform.position + relativePos;
            }
            if (smoothTime > 0f)
            {
                transform.position = Vector3.SmoothDamp(transform.position, position, ref velocity, smoothTime);
            }
            else
            {
                // A smoothTime of zero or less snaps straight to the target position.
                transform.position = position;
            }
        }
        else
        {
            // With no target and no smoothing, the object stays where it is.
            if (smoothTime > 0f)
            {
                transform.position = Vector3.SmoothDamp(transform.position, originalPos, ref velocity, smoothTime);
            }
        }
    }
}
