/*
 * Opening the dialog only activates its own GameObject.
 */
using UnityEngine;

public class Dialog : MonoBehaviour
{
	public void Open()
	{
		gameObject.SetActive(true);
	}
}
