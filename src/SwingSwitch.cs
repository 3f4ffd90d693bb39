using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Cutthroat always ends on swing 3. Other scenes pick 1 or 2 at random with equal odds.
/// </summary>
public class SwingSwitch : StateMachineBehaviour
{
    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == LevelManager.CUTTHROAT )//will be last animation from cutthroat...
        {
           animator.SetInteger("SwingSwitch", 3);
        }
        else if (Random.value > 0.5f)
        {
            animator.SetInteger("SwingSwitch",1);
        }
        else
        {
            animator.SetInteger("SwingSwitch",2);
        }
    }
}
