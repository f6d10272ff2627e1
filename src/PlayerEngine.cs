/*
 * Plain tuning values for the player's movement; the class has no methods.
 */
using UnityEngine;

public class PlayerEngine : MonoBehaviour
{
	public float power;
	public float speed;
	public float xSmoothGoing;
	public float xSmoothStopping;
	public float ySmoothFlying;
	public float ySmoothFalling;
}
