/*
 * Gives the main camera's transform to every ParallaxFollower in Start. Each LateUpdate, after all
 * Update movement in the frame, it calls Following and then MovePosition on each follower.
 * ResetPosition passes a reset to all followers.
 */
using UnityEngine;

namespace GameScripts
{
    public class ParallaxController : MonoBehaviour
    {
        private Transform followTransform;
        public ParallaxFollower[] followers;

        void Start()
        {
            followTransform = Camera.main.transform;
            //Init followers
            for (int i = 0; i < followers.Length; i++)
            {
                followers[i].Init(followTransform);
            }
        }

        public void ResetPosition()
        {
            for (int i = 0; i < followers.Length; i++)
            {
                followers[i].ResetPos();
            }
        }

        void LateUpdate()
        {
            // Does nothing until Start has cached the camera.
            if (!followTransform)
                return;

            for (int i = 0; i < followers.Length; i++)
            {
                followers[i].Following();
                followers[i].MovePosition();
            }
        }
    }
}
