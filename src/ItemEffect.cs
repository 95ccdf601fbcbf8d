/*
 * Keeps the default sounds but shows no particles on breaking.
 */
using UnityEngine;

public class ItemEffect : FloorBreakEffect
{
	public override void BrokenEffect()
	{
	}
}
