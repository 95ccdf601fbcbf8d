/*
 * Building subclass whose destroy hook is empty, so it keeps the base behaviour.
 */
using UnityEngine;

public class BuildingItem : Building
{
	protected override void BeforeDestroy()
	{
	}
}
