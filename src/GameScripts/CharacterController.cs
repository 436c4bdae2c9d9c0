/*
 * Adds sounds to the state changes of BaseCharacterController: the base handling of a newly
 * entered state runs first, then a jump or double jump plays the jump sound, and entering Run
 * plays the landing sound followed by the run sound.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class CharacterController : BaseCharacterController
    {
        public PlayerSound playerSound;

        protected override void OnEnterState(CharacterState enterState)
        {
            base.OnEnterState(enterState);

            switch (enterState)
            {
                case CharacterState.Jump:
                    playerSound.PlayerJump();
                    break;
                case CharacterState.DoubleJump:
                    playerSound.PlayerJump();
                    break;

                case CharacterState.Run:
                    playerSound.PlayerGrounding();
                    playerSound.PlayerRun();
                    break;
            }
        }
    }
}
