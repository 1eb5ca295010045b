using UnityEngine;

/// <summary>
/// Animator state behaviour that sets the object's BasicMoving InAction flag while this state
/// plays. On exit it clears InAction and sets the IsAttacking parameter to false.
/// </summary>
public class SlashState : StateMachineBehaviour
{
	public BasicMoving charMove;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		charMove = animator.gameObject.GetComponent<BasicMoving>();
		charMove.InAction = true;
	}
	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("IsAttacking", false);
		charMove.InAction = false;
	}

	override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	override public void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}
}
