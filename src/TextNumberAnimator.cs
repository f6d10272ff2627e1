using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts its Text up to a number over duration seconds.
/// </summary>
[RequireComponent(typeof(Text))]
public class TextNumberAnimator : MonoBehaviour
{
	public float duration = 1;

	float number;
	int target;
	bool animating;

	public void Animate(int value)
	{
		number = 0;
		target = value;
		animating = true;
	}

	void Update()
	{
		if (!animating)
		{
			return;
		}

		number = Mathf.Min(target, number + target * Time.deltaTime / duration);
		GetComponent<Text>().text = string.Empty + Mathf.RoundToInt(number);
		animating = number < target;
	}
}
