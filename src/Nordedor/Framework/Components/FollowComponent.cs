/*
 * Keeps this transform on a followed transform plus an offset. FixedUpdate retargets whenever the
 * followed x or y changes. With FolowingTime above zero it restarts a DOTween move to the new
 * target; otherwise it snaps there. SetObjectToFollow must supply the target before FixedUpdate
 * runs.
 */
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace Nordedor.Framework.Components
{
public class FollowComponent : MonoBehaviour
{
    [SerializeField] private Transform ObjectToFollow;
    public float FolowingTime = 0;
    public bool _ResetOnEnable = false;
    private bool _following = false;
    private Tween _followingTween;
    private Vector3 _target;
    private Vector3 _offset;
    private void OnEnable()
    {
        // Snapping also updates _target, so the next FixedUpdate sees no change and starts no
        // tween.
        if (_ResetOnEnable)
        {
            transform.position = ObjectToFollow.transform.position + _offset;
            _target = ObjectToFollow.transform.position + _offset;
        }
    }

    public void SetObjectToFollow(Transform obj, Vector3 offset = new Vector3())
    {
        ObjectToFollow = obj;
        _offset = offset;
    }

    private void Folow()
    {
        if (_followingTween != null)
        {
            // The running tween is killed first, so only one move is active and it heads for the
            // newest target.
            _followingTween.Kill();
        }
        _followingTween = transform.DOMove(_target, FolowingTime);

    }
    
    void FixedUpdate()
    {
        // Only x and y are compared, with the offset applied to the followed position before
        // comparing it to the target.
        if (ObjectToFollow.position.x + _offset.x != _target.x || ObjectToFollow.position.y + _offset.y != _target.y)
        {
            // The offset's z is applied too, yet z-only movement of the followed object never
            // triggers a retarget.
            _target = ObjectToFollow.position + _offset;

            if (FolowingTime > 0)
            {
                Folow();
            }
            else
            {
                transform.position = _target;
            }
        }
    }
}
}
