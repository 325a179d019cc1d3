/*
 * Moves the camera with followGroup's captain during the lockstep visual pass. The first pass with
 * a captain fixes a height offset from the camera's current position. The camera then jumps to the
 * target once and smooths toward it afterwards.
 */
using Lockstep;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 摄像机跟随被控制组的队长
    /// </summary>
    public class LSCameraFollow : BehaviourHelper
    {
        [System.NonSerialized] public GroupCtrl followGroup;
        public float smoothTime = 0.15f;
        Vector3 _offset;
        bool _hasOffset;
        bool _snap = true;
        Vector3 _velocity;

        public void ResetSmoothTime()
        {
            // Makes the next visual pass jump straight to the target and clears the damping
            // velocity, so smoothing starts from rest.
            _snap = true;
            _velocity = Vector3.zero;
        }

        protected override void OnVisualize()
        {
            if (followGroup == null || !followGroup.captain)
                return;
            if (!_hasOffset)
            {
                _offset = transform.position - followGroup.captain.transform.position;
                // Only the y part of the offset is kept, so the camera sits straight over the
                // captain in x and z.
                _offset = new Vector3(0, _offset.y, 0);
                _hasOffset = true;
            }
            var target = followGroup.captain.transform.position + _offset;
            if (_snap)
            {
                transform.position = target;
                _snap = false;
            }
            else
            {
                transform.position = Vector3.SmoothDamp(transform.position, target, ref _velocity, smoothTime);
            }
        }
    }
}
