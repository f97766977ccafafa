using UnityEngine;

/// <summary>
/// What the player shoots. GameplayManager instantiates it and applies the launch force.
/// </summary>
public class Projectile : MonoBehaviour 
{
	private Rigidbody myRigidbody;

	private void Awake()
	{
		myRigidbody = GetComponent<Rigidbody>();
	}

	public void ApplyForce(Vector3 force, ForceMode forceMode)
	{
		myRigidbody.AddForce(force, forceMode);
	}
}
