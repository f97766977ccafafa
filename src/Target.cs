using UnityEngine;

/// <summary>
/// The object to knock down. Touching the ground wins the level.
/// </summary>
public class Target : MonoBehaviour 
{
	[Tooltip("The target's rigidbody. GameplayManager reads its velocity.")]
	public Rigidbody myRigidbody;
	private bool touchedGround = false;

	//the first time it touches the ground while the level is not won, the level is won
	private void OnCollisionEnter(Collision collision)
	{
		if (!touchedGround && collision.gameObject.CompareTag("Ground") && !GameplayManager.singleton.gameWon)
		{
			touchedGround = true;
			GameplayManager.singleton.GameWon();
		}
	}
}
