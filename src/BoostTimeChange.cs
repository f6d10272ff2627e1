/*
 * On pickup, raises or lowers the shared BoostHelper.time counter by one.
 */
using UnityEngine;

public class BoostTimeChange : Boost
{
	public bool moreTimeSpeed;

	protected override void OnBoost()
	{
		BoostHelper.time += moreTimeSpeed ? 1 : -1;
	}
}
